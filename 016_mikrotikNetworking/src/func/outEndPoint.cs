/*
 * Reads and saves outbound endpoint records, either through the remote web service or directly in
 * the database. api.getData fetches lists (all records, or those for a device id or a client id)
 * and returns null on any failure. api.putData posts new records or puts changes, and lets
 * exceptions reach the caller. add, modify and load each open a new model context, so nothing
 * tracked in one call is seen by the next. Unlike the other record types here, the web service
 * side has no single-record lookup; only load.byId reads one endpoint, and it reads it from the
 * database.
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
    public class outEndPoint
    {
        public class api
        {
            public class getData
            {

                public static async Task<List<db.outEndPoint>> all(string authString)
                {
                    // The auth string alone forms the final path segment.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/outEndPoint/all/{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        // GetAsync completes for any HTTP status, so the body of an error response
                        // also goes to the deserializer.
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                // An empty body yields null. Invalid JSON throws and is caught
                                // below, which also yields null.
                                return JsonConvert.DeserializeObject<List<db.outEndPoint>>(data);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures are only written to the console, and null is then returned in
                        // place of a list.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;

                }
                public static async Task<List<db.outEndPoint>> byDeviceId(long id, string authString)
                {
                    // Device id and auth string share one comma-joined segment, so id 5 gives
                    // ".../byDeviceId/5,<authString>". authString is not escaped.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/outEndPoint/byDeviceId/{id},{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.outEndPoint>>(data);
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
                public static async Task<List<db.outEndPoint>> byClientId(long id, string authString)
                {
                    // Same shape as byDeviceId, but keyed by client id.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/outEndPoint/byClientId/{id},{authString}";

                    try
                    {
                        var client = new System.Net.Http.HttpClient();
                        using (HttpResponseMessage res = await client.GetAsync(path))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.outEndPoint>>(data);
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
                /// There is no try/catch here, so network and parse exceptions propagate to the
                /// caller.
                /// </summary>
                public static async Task<db.outEndPoint> putNewAsync(db.outEndPoint inc, string authString)
                {
                    var client = new HttpClient();

                    // inc enters the path through its ToString() result, and it is also the JSON
                    // body.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/outEndPoint/new/{inc},{authString}";

                    // System.Text.Json writes the body and Newtonsoft.Json reads the reply, so
                    // each serializer's attributes apply only to its own side.
                    var response = await client.PostAsJsonAsync(path, inc);

                    using HttpContent content = response.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        // The service's reply is returned as a new object; inc is not changed.
                        return JsonConvert.DeserializeObject<db.outEndPoint>(data);
                    }
                    return null;
                }

                public static async Task<db.outEndPoint> putModifyAsync(db.outEndPoint inc, string authString)
                {
                    var client = new HttpClient();

                    // Follows the same flow as putNewAsync, but sends a PUT to the modify route.
                    string path = $"{await globalConst.apiSrvCurrent()}/api/mikrotik/device/outEndPoint/modify/{inc},{authString}";

                    var response = await client.PutAsJsonAsync(path, inc);

                    using HttpContent content = response.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<db.outEndPoint>(data);
                    }
                    return null;
                }
            }
        }

        public class add
        {
            public static db.outEndPoint init(db.outEndPoint inc)
            {
                // The collection initializer adds inc to outEndPoints, marking it and any
                // untracked reachable entities as Added.
                var ctx = new model
                {
                    outEndPoints = { inc }
                };
                // Inserts the added rows and copies store-generated values back onto inc, so the
                // returned inc carries them.
                ctx.SaveChanges();

                return inc;
            }

            public static async Task<db.outEndPoint> initAsync(db.outEndPoint inc)
            {
                var ctx = new model
                {
                    outEndPoints = { inc }
                };
                // Async twin of init, with the same insert and write-back.
                await ctx.SaveChangesAsync();

                return inc;
            }
        }

        public class modify
        {
            public static void init(db.outEndPoint Inc)
            {
                var ctx = new model();
                if (ctx == null) { return; }
                // Setting the state to Modified attaches only Inc and makes SaveChanges update all
                // its columns by key. If no row has that key, EF Core throws
                // DbUpdateConcurrencyException.
                ctx.Entry(Inc).State = EntityState.Modified;
                ctx.SaveChanges();
            }
        }

        public class load
        {
            public static db.outEndPoint byId(long incId)
            {
                var ctx = new model();

                // FirstOrDefault gives null when no endpoint has this Id.
                var rec = ctx.outEndPoints
                            .Where(w => w.Id == incId)
                            .FirstOrDefault();

                return rec;
            }
            public static async Task<db.outEndPoint> byIdAsync(long inc)
            {
                // Runs byId on a thread-pool thread, with no way to cancel it.
                return await Task.Run(() => { return byId(inc); });
            }
            public static List<db.outEndPoint> all()
            {
                var ctx = new model();

                var rec = ctx.outEndPoints.ToList();

                return rec;
            }
            public static List<db.outEndPoint> allByDev(long deviceId)
            {
                var ctx = new model();

                // Returns endpoints matched by deviceId; an unknown device gives an empty list.
                var rec = ctx.outEndPoints
                            .Where(w => w.deviceId == deviceId)
                            .ToList();

                return rec;
            }
            public static async Task<List<db.outEndPoint>> allByDevAsync(long deviceId)
            {
                // Moves allByDev onto a thread-pool thread; the result is the same list it
                // returns.
                return await Task.Run(() => { return allByDev(deviceId); });
            }
            public static List<db.outEndPoint> allByClient(long clientId)
            {
                var ctx = new model();

                // Returns endpoints matched by clientId, and an empty list when there are none.
                var rec = ctx.outEndPoints
                            .Where(w => w.clientId == clientId)
                            .ToList();

                return rec;
            }
            public static async Task<List<db.outEndPoint>> allByClientAsync(long clientId)
            {
                return await Task.Run(() => { return allByClient(clientId); });
            }

            public static async Task<List<db.outEndPoint>> allAsync()
            {
                // Wraps the unfiltered all() in Task.Run.
                return await Task.Run(() => { return all(); });
            }
        }
    }
}
