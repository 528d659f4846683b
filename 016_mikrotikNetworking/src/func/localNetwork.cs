/*
 * Reads and saves local network records in two ways. One way is through a remote web service:
 * api.getData issues GETs, and api.putData sends the record as JSON by POST or PUT, each with an
 * auth string in the URL. The other way is directly in the database, where add, modify and load
 * each open their own new model context. The two ways share no state, and each call builds its
 * own HttpClient or context, so calls can come in any order. Web reads return null on any failure,
 * while web writes and database calls let exceptions reach the caller.
 */
using Microsoft.EntityFrameworkCore;
using mikrotikNetworking.db;
using Newtonsoft.Json;
using pLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace mikrotikNetworking.func
{
    public class localNetwork
    {
        public class api
        {
            public class getData
            {
                public static async Task<mikrotikNetworking.db.localNetwork> byId(long id, string authString)
                {
                    // The id and authString are joined by a comma into one path segment, so id 42
                    // gives ".../localNetwork/byId/42,<authString>". authString goes in unescaped,
                    // so characters such as '/' or '?' in it would change the path.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetwork/byId/{id},{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        // GetAsync completes for any HTTP status, so the body of an error response
                        // also reaches the deserializer below.
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                // An empty body deserializes to null. A body that is not valid
                                // JSON throws, and the catch turns that into a null result.
                                return JsonConvert.DeserializeObject<mikrotikNetworking.db.localNetwork>(data);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Network, timeout and parse failures all end here. The exception is only
                        // written to the console and the method falls through to return null, so a
                        // null result covers both "no record" and "failed call".
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;

                }

                public static async Task<List<mikrotikNetworking.db.localNetwork>> all(string authString)
                {
                    // The all route carries only the auth string as its final segment, with no
                    // comma.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetwork/all/{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                // Error handling matches byId: on any failure the result is null
                                // rather than an empty list.
                                return JsonConvert.DeserializeObject<List<mikrotikNetworking.db.localNetwork>>(data);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;

                }

                public static async Task<List<mikrotikNetworking.db.localNetwork>> byClientId(long id, string authString)
                {
                    // Uses the same id-comma-auth segment as byId, but the reply is read as a list
                    // of local networks.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetwork/byClientId/{id},{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<mikrotikNetworking.db.localNetwork>>(data);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;

                }
            }

            public class putData
            {
                /// <summary>
                /// There is no try/catch here, unlike getData, so request and parse exceptions
                /// propagate to the caller.
                /// </summary>
                public static async Task<mikrotikNetworking.db.localNetwork> putNewAsync(mikrotikNetworking.db.localNetwork inc, string authString)
                {
                    var client = new HttpClient();

                    // inc appears in the path through its ToString() result, and it is also sent
                    // as the JSON body.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetwork/new/{inc},{authString}";

                    // System.Text.Json writes the body while Newtonsoft.Json reads the reply
                    // below, so attributes for one serializer do not affect the other.
                    var response = await client.PostAsJsonAsync(path, inc);

                    using HttpContent content = response.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        // Returns the record as the service sends it back, as a newly built
                        // object; inc itself is not updated.
                        return JsonConvert.DeserializeObject<mikrotikNetworking.db.localNetwork>(data);
                    }
                    return null;
                }

                /// <summary>
                /// Follows the same flow as putNewAsync, but sends a PUT to the modify route.
                /// </summary>
                public static async Task<mikrotikNetworking.db.localNetwork> putModifyAsync(mikrotikNetworking.db.localNetwork inc, string authString)
                {
                    var client = new HttpClient();

                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetwork/modify/{inc},{authString}";

                    var response = await client.PutAsJsonAsync(path, inc);

                    using HttpContent content = response.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<mikrotikNetworking.db.localNetwork>(data);
                    }
                    return null;
                }
            }
        }

        public class add
        {
            public static mikrotikNetworking.db.localNetwork init(mikrotikNetworking.db.localNetwork inc)
            {
                // The collection initializer calls Add on the context's localNetworks set, so inc
                // and any untracked entities reachable from it are marked Added.
                var ctx = new model
                {
                    localNetworks = { inc }
                };
                // Inserts the added rows and writes any store-generated values back onto inc,
                // which is why inc itself is returned.
                ctx.SaveChanges();

                return inc;
            }

            public static async Task<db.localNetwork> initAsync(mikrotikNetworking.db.localNetwork inc)
            {
                var ctx = new model
                {
                    localNetworks = { inc }
                };
                // Async twin of init, with the same insert and write-back onto inc.
                await ctx.SaveChangesAsync();

                return inc;
            }
        }

        public class modify
        {
            public static void init(db.localNetwork Inc)
            {
                var ctx = new model();
                if (ctx == null) { return; }
                // Only Inc is attached, and it is marked Modified, so SaveChanges issues an UPDATE
                // of all its columns matched by its key. Related entities are not attached, and if
                // no row has that key EF Core throws DbUpdateConcurrencyException.
                ctx.Entry(Inc).State = EntityState.Modified;
                ctx.SaveChanges();
            }
        }

        public class load
        {
            public static db.localNetwork byId(long incId)
            {
                var ctx = new model();

                // FirstOrDefault yields null when no row has this Id.
                var rec = ctx.localNetworks
                            .Where(w => w.Id == incId)
                            .FirstOrDefault();

                return rec;
            }
            public static async Task<db.localNetwork> byIdAsync(long inc)
            {
                // Runs the synchronous query on a thread-pool thread, with no way to cancel it.
                return await Task.Run(() => { return byId(inc); });
            }
            public static List<mikrotikNetworking.db.localNetwork> all()
            {
                var ctx = new model();

                var rec = ctx.localNetworks.ToList();

                return rec;
            }
            public static List<mikrotikNetworking.db.localNetwork> all(long clientId)
            {
                var ctx = new model();

                // Compares against clientId, so the argument is a client id; an unknown id gives
                // an empty list.
                var rec = ctx.localNetworks
                            .Where(w => w.clientId == clientId)
                            .ToList();

                return rec;
            }
            public static async Task<List<mikrotikNetworking.db.localNetwork>> allAsync(long clientId)
            {
                // The value is passed to all(long), which compares it with clientId.
                return await Task.Run(() => { return all(clientId); });
            }
            public static async Task<List<mikrotikNetworking.db.localNetwork>> allAsync()
            {
                // Runs the unfiltered all() on a thread-pool thread.
                return await Task.Run(() => { return all(); });
            }
        }
    }
}
