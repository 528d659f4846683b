/*
 * Reads and saves the records that link a local network to a device and port, through the same two
 * routes as the other record types. api.getData and api.putData call the remote web service with
 * an auth string in the URL. add, modify and load work on the database through a fresh model
 * context per call. Lookups exist by record id, by local network id, by device id and by a pair of
 * values; in load.pyParams that pair is a local network id and a port id. Web reads swallow
 * failures and return null, web writes and database calls let exceptions through, and no state is
 * shared between calls.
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
    public class localNetworkToDevice
    {
        public class api
        {
            public class getData
            {
                public static async Task<db.localNetworkToDevice> byId(long id, string authString)
                {
                    // id and authString share one path segment joined by a comma, so id 7 gives
                    // ".../byId/7,<authString>". authString is inserted unescaped.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetworkToDevice/byId/{id},{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        // GetAsync completes for any HTTP status, so the body of an error response
                        // also reaches the deserializer.
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                // An empty body gives null. A body that is not valid JSON throws
                                // and is caught below.
                                return JsonConvert.DeserializeObject<db.localNetworkToDevice>(data);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Every failure lands here and is only written to the console. The method
                        // then returns null, so null covers both "no match" and "failed call".
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;

                }

                public static async Task<List<db.localNetworkToDevice>> all(string authString)
                {
                    // There is no id here; the auth string alone forms the last path segment.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetworkToDevice/all/{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.localNetworkToDevice>>(data);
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

                public static async Task<List<db.localNetworkToDevice>> byLocalNetworkId(long id, string authString)
                {
                    // Asks for every link that belongs to one local network, and the reply is read
                    // as a list.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetworkToDevice/byLocalNetworkId/{id},{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.localNetworkToDevice>>(data);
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

                public static async Task<db.localNetworkToDevice> byParams(long localNetworkId, long portId, string authString)
                {
                    // Joins three values with commas, so localNetworkId 3 and portId 9 give
                    // ".../byParams/3,9,<authString>". The reply is read as a single link, or
                    // null.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetworkToDevice/byParams/{localNetworkId},{portId},{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.localNetworkToDevice>(data);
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
                /// There is no try/catch here, so request and parse exceptions reach the caller.
                /// </summary>
                public static async Task<db.localNetworkToDevice> putNewAsync(db.localNetworkToDevice inc, string authString)
                {
                    var client = new HttpClient();

                    // inc appears in the path through its ToString() result, and again as the JSON
                    // body sent below.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetworkToDevice/new/{inc},{authString}";

                    // System.Text.Json writes the body while Newtonsoft.Json parses the reply, so
                    // serializer attributes on db.localNetworkToDevice apply only to the matching
                    // side.
                    var response = await client.PostAsJsonAsync(path, inc);

                    using HttpContent content = response.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        // The returned object is newly built from the reply; inc is left as it
                        // was.
                        return JsonConvert.DeserializeObject<db.localNetworkToDevice>(data);
                    }
                    return null;
                }

                public static async Task<db.localNetworkToDevice> putModifyAsync(db.localNetworkToDevice inc, string authString)
                {
                    var client = new HttpClient();

                    // Follows the same flow as putNewAsync, but sends a PUT to the modify route.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/localNetworkToDevice/modify/{inc},{authString}";

                    var response = await client.PutAsJsonAsync(path, inc);

                    using HttpContent content = response.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<db.localNetworkToDevice>(data);
                    }
                    return null;
                }
            }
        }

        public class add
        {
            public static db.localNetworkToDevice init(db.localNetworkToDevice inc)
            {
                // Adding through the collection initializer marks inc and every untracked entity
                // reachable from it as Added; a localNetwork set on inc that is already stored is
                // then marked Unchanged, so only the link is inserted.
                var ctx = new model
                {
                    localNetworkToDevices = { inc }
                };
                if (inc.localNetwork?.Id > 0) ctx.Entry(inc.localNetwork).State = EntityState.Unchanged;
                // Inserts every Added entity and copies store-generated values back onto inc
                // before it is returned.
                ctx.SaveChanges();

                return inc;
            }

            public static async Task<db.localNetworkToDevice> initAsync(db.localNetworkToDevice inc)
            {
                var ctx = new model();

                // Clearing the navigation first stops Add from marking the referenced local
                // network as Added and inserting it as a new row. The link still points at it
                // through localNetworkId, but the caller's object loses its localNetwork reference
                // as a side effect.
                inc.localNetwork = null;

                ctx.localNetworkToDevices.Add(inc);
                // After the save, store-generated values are written back to inc, which is then
                // returned without its localNetwork.
                await ctx.SaveChangesAsync();

                return inc;
            }
        }

        public class modify
        {
            public static void init(db.localNetworkToDevice Inc)
            {
                var ctx = new model();
                if (ctx == null) { return; }
                // Marks only Inc as Modified, so SaveChanges updates every column of the row with
                // its key. Related entities are not attached, and a missing row makes EF Core
                // throw DbUpdateConcurrencyException.
                ctx.Entry(Inc).State = EntityState.Modified;
                ctx.SaveChanges();
            }
        }

        public class load
        {
            public static db.localNetworkToDevice byId(long incId)
            {
                var ctx = new model();

                // FirstOrDefault returns null when no link has this Id.
                var rec = ctx.localNetworkToDevices
                            .Where(w => w.Id == incId)
                            .FirstOrDefault();

                return rec;
            }
            public static async Task<db.localNetworkToDevice> byIdAsync(long inc)
            {
                // Runs byId on a thread-pool thread; no cancellation token is taken.
                return await Task.Run(() => { return byId(inc); });
            }
            public static List<db.localNetworkToDevice> all()
            {
                var ctx = new model();

                var rec = ctx.localNetworkToDevices.ToList();

                return rec;
            }
            public static List<db.localNetworkToDevice> allLocalNetwork(long localNetworkId)
            {
                var ctx = new model();

                // Returns all links of one local network; an unknown id gives an empty list, not
                // null.
                var rec = ctx.localNetworkToDevices
                            .Where(w => w.localNetworkId == localNetworkId)
                            .ToList();

                return rec;
            }

            public static List<db.localNetworkToDevice> allDevice(long deviceId)
            {
                var ctx = new model();

                // Returns all links on one device, matched by deviceId, and an empty list when
                // there are none.
                var rec = ctx.localNetworkToDevices
                            .Where(w => w.deviceId == deviceId)
                            .ToList();

                return rec;
            }

            public static db.localNetworkToDevice pyParams(long localNetworkId, long portId)
            {
                var ctx = new model();

                // Finds the link for one local network on one port. The query has no ordering, so
                // if several rows match, which one comes back is up to the database; no match
                // gives null.
                var rec = ctx.localNetworkToDevices
                            .Where(
                            w => w.localNetworkId == localNetworkId &&
                            w.portId == portId
                            )
                            .FirstOrDefault();

                return rec;
            }

            public static async Task<List<db.localNetworkToDevice>> allLocalNetworkAsync(long localNetworkId)
            {
                // This wrapper and the ones below only move the matching synchronous query onto a
                // thread-pool thread.
                return await Task.Run(() => { return allLocalNetwork(localNetworkId); });
            }

            public static async Task<db.localNetworkToDevice> pyParamsAsync(long localNetworkId, long portId)
            {
                return await Task.Run(() => { return pyParams(localNetworkId,portId); });
            }

            public static async Task<List<db.localNetworkToDevice>> allDeviceAsync(long deviceId)
            {
                return await Task.Run(() => { return allDevice(deviceId); });
            }

            public static async Task<List<db.localNetworkToDevice>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }
        }
    }
}
