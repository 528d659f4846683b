/*
 * Wraps a remote web API and an Entity Framework context for the device records of client users.
 * The api classes send GET, POST, PUT and DELETE requests. Each route ends with comma-joined
 * arguments and the auth string, and each JSON reply is turned back into device objects with
 * Newtonsoft.Json. func builds on them: it identifies the machine by tools.pcguid.init.SimpleUid,
 * creates or updates its record with the last-online time and whether a tvnserver process runs,
 * then registers each local IPv4 address. The add, del, modify and load classes bypass the API and
 * use a fresh clientModel context per call, so no entity stays tracked between calls.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace cybetix.client.func
{
    /// <summary>
    /// Groups device operations into nested classes of static methods; nothing here holds state.
    /// </summary>
    public class clientUserDevice
    {
        /// <summary>
        /// Each request creates its own HttpClient and asks pLib.globalConst.apiSrvCurrent for the
        /// base address again, so calls share nothing and may run in any order.
        /// </summary>
        public class api
        {
            public class getData
            {
                /// <summary>
                /// Fetches one device by key. For id 42 and auth string "a", the route ends in
                /// "/byId/42,a". On any exception, including a body that is not valid JSON, the
                /// error is written to the console and null is returned.
                /// </summary>
                public static async Task<cybetix.client.db.clientUserDevice> byId(long id, string authString)
                {
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);
                    string requestUri = srvAdr + "/api/clientUserDevice/byId/" + id.ToString() + "," + authString;
                    try
                    {
                        using HttpClient client = new();
                        using (HttpResponseMessage res = await client.GetAsync(requestUri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                // The body is read whatever the status code, so the result depends
                                // only on what the server wrote; an empty body deserializes to
                                // null.
                                string tInc = await content.ReadAsStringAsync();
                                if (tInc != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.client.db.clientUserDevice>(tInc);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Looks up the device a client user registered under a given machine GUID. The
                /// callers in func treat a returned object with Id 0 as not yet registered, and
                /// null as a failed call.
                /// </summary>
                public static async Task<cybetix.client.db.clientUserDevice> byCUIdandGUID(long cuId, string guid, string authString)
                {
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);
                    string requestUri = srvAdr + "/api/clientUserDevice/byCUIdandGUID/" + cuId.ToString() + "," + guid + "," + authString;
                    try
                    {
                        using HttpClient client = new();
                        using (HttpResponseMessage res = await client.GetAsync(requestUri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                string tInc = await content.ReadAsStringAsync();
                                if (tInc != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.client.db.clientUserDevice>(tInc);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Same lookup with an IP string as a third route argument, sent to the
                /// byCUIdandGUIDIP route.
                /// </summary>
                public static async Task<cybetix.client.db.clientUserDevice> byCUIdandGUID2(long cuId, string guid, string ipstring, string authString)
                {
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);
                    string requestUri = srvAdr + "/api/clientUserDevice/byCUIdandGUIDIP/" + cuId.ToString() + "," + guid + "," + ipstring + "," + authString;
                    try
                    {
                        using HttpClient client = new();
                        using (HttpResponseMessage res = await client.GetAsync(requestUri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                string tInc = await content.ReadAsStringAsync();
                                if (tInc != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.client.db.clientUserDevice>(tInc);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Returns the list the server sends for the all route, or null if the request or
                /// the parse throws.
                /// </summary>
                public static async Task<List<db.clientUserDevice>> all(string authString)
                {
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);
                    string requestUri = srvAdr + "/api/clientUserDevice/all/" + authString;
                    try
                    {
                        using HttpClient client = new();
                        using (HttpResponseMessage res = await client.GetAsync(requestUri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                string tInc = await content.ReadAsStringAsync();
                                if (tInc != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<cybetix.client.db.clientUserDevice>>(tInc);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Requests the take100 route; parsing and error handling match all.
                /// </summary>
                public static async Task<List<db.clientUserDevice>> take100(string authString)
                {
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);
                    string requestUri = srvAdr + "/api/clientUserDevice/take100/" + authString;
                    try
                    {
                        using HttpClient client = new();
                        using (HttpResponseMessage res = await client.GetAsync(requestUri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                string tInc = await content.ReadAsStringAsync();
                                if (tInc != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<cybetix.client.db.clientUserDevice>>(tInc);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Requests the devices of one client user. The route sits under
                /// "all/byClientUser", and the user id and auth string are joined with a comma.
                /// </summary>
                public static async Task<List<db.clientUserDevice>> byClientUser(long value, string authString)
                {
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);
                    string requestUri = srvAdr + "/api/clientUserDevice/all/byClientUser/" + value.ToString() + "," + authString;
                    try
                    {
                        using HttpClient client = new();
                        using (HttpResponseMessage res = await client.GetAsync(requestUri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                string tInc = await content.ReadAsStringAsync();
                                if (tInc != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<cybetix.client.db.clientUserDevice>>(tInc);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
            }
            public class putData
            {
                /// <summary>
                /// Posts a new device as JSON and returns the object parsed from the reply, whose
                /// Id initNew then uses to attach IP records. There is no try/catch here, so
                /// network and parse exceptions reach the caller.
                /// </summary>
                public static async Task<cybetix.client.db.clientUserDevice> putNewAsync(cybetix.client.db.clientUserDevice inc, string authString)
                {
                    using HttpClient client = new();
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);

                    // The route embeds whatever inc.ToString() returns; for a null inc that
                    // segment is empty.
                    string requestURI = srvAdr + "/api/clientUserDevice/new/" + inc?.ToString() + "," + authString;
                    // PostAsJsonAsync serializes with System.Text.Json while the reply is parsed
                    // with Newtonsoft.Json, so the device's property names must map the same way
                    // under both.
                    using HttpResponseMessage result = await client.PostAsJsonAsync(requestURI, inc);

                    using (HttpContent content = result.Content)
                    {
                        string tInc = await content.ReadAsStringAsync();
                        if (tInc != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.client.db.clientUserDevice>(tInc);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Sends the whole device with PUT to the modify route and returns the parsed
                /// reply; as in putNewAsync, exceptions propagate to the caller.
                /// </summary>
                public static async Task<cybetix.client.db.clientUserDevice> putModifyAsync(cybetix.client.db.clientUserDevice inc, string authString)
                {
                    using HttpClient client = new();
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);

                    string requestURI = srvAdr + "/api/clientUserDevice/modify/" + inc?.ToString() + "," + authString;
                    using HttpResponseMessage result = await client.PutAsJsonAsync(requestURI, inc);

                    using (HttpContent content = result.Content)
                    {
                        string tInc = await content.ReadAsStringAsync();
                        if (tInc != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.client.db.clientUserDevice>(tInc);
                        }
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Deletes by key through the API and returns whatever device object the reply body
                /// holds, or null after a logged exception.
                /// </summary>
                public static async Task<cybetix.client.db.clientUserDevice> init(long inc, string authString)
                {
                    using HttpClient client = new();
                    string srvAdr = await pLib.globalConst.apiSrvCurrent(true);

                    // For key 7, the route ends in "/delete/byId/7," followed by the auth string.
                    string requestURI = srvAdr + "/api/clientUserDevice/delete/byId/" + inc.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage result = await client.DeleteAsync(requestURI))
                        {
                            using (HttpContent content = result.Content)
                            {
                                string tInc = await content.ReadAsStringAsync();
                                if (tInc != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.client.db.clientUserDevice>(tInc);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }

                    return null;
                }
            }
        }
        /// <summary>
        /// Higher-level steps for the running machine, always keyed by tools.pcguid.init.SimpleUid.
        /// </summary>
        public class func
        {
            /// <summary>
            /// Refreshes dtLastOnline on this machine's record and saves it with PUT. It returns
            /// only once the lookup yields a record with a non-zero Id. Each miss waits one
            /// second without blocking the thread and then repeats the lookup, so with no reachable
            /// server or no registered device it keeps retrying every second.
            /// </summary>
            public static async Task<cybetix.client.db.clientUserDevice> update(long incClientUserId, string authStr)
            {
                cybetix.client.db.clientUserDevice tItem = await clientUserDevice.api.getData.byCUIdandGUID(incClientUserId, tools.pcguid.init.SimpleUid, authStr);
                // null here means the request threw or the body was empty; an object with Id 0 is
                // handled the same way below.
                while (tItem == null || tItem.Id == 0)
                {
                    await Task.Delay(1000);
                    tItem = await clientUserDevice.api.getData.byCUIdandGUID(incClientUserId, tools.pcguid.init.SimpleUid, authStr);
                }

                // DateTime.Now is local time, not UTC.
                tItem.dtLastOnline = DateTime.Now;
                tItem = await clientUserDevice.api.putData.putModifyAsync(tItem, authStr);
                return tItem;
            }
            /// <summary>
            /// Registers or refreshes this machine's device record, then reports its IPv4
            /// addresses. A looked-up record with Id 0 is filled in and posted as new. Any other
            /// record gets the current VNC state and time and is sent with PUT. In both branches
            /// the IP step uses the Id from the server's reply, so it must run after the save.
            /// </summary>
            public static async Task<db.clientUserDevice> initNew(long incClientUserId, int vncPort, string authStr)
            {
                bool vncRunning = false;
                // vncRunning becomes true when at least one process named tvnserver exists; a
                // count of 2 also gives true.
                int processCount = Process.GetProcessesByName("tvnserver").Length;
                if (processCount == 0)
                {
                    vncRunning = false;
                }
                else
                {
                    vncRunning = true;
                }

                // Unlike update, this lookup is not retried; its result is used as returned.
                cybetix.client.db.clientUserDevice tItem = await clientUserDevice.api.getData.byCUIdandGUID(incClientUserId, tools.pcguid.init.SimpleUid, authStr);
                if (tItem == null)
                {
                    return null;
                }

                // Id 0 is taken as no record yet, so every field of a new device is set here
                // before posting.
                if (tItem.Id == 0)
                {
                    tItem.clientUserId = incClientUserId;
                    tItem.dtAdded = DateTime.Now;
                    tItem.GUID = tools.pcguid.init.SimpleUid;
                    tItem.vncPort = vncPort;
                    tItem.vncRunning = vncRunning;
                    tItem.dtLastOnline = DateTime.Now;
                    // The vpnWG fields start as empty strings rather than null.
                    tItem.vpnWGip = "";
                    tItem.vpnWGpubKey = "";
                    tItem.vpnWGprKey = "";

                    tItem = await clientUserDevice.api.putData.putNewAsync(tItem, authStr);
                    if (tItem == null)
                    {
                        return null;
                    }

                    // Every address of the local host name is listed, but only IPv4 ones are sent.
                    // A host with one IPv4 and one IPv6 address makes one
                    // clientUserDeviceIP.func.initNew call.
                    var addresses = Dns.GetHostAddresses(Dns.GetHostName());
                    foreach (var ip in addresses)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                        {
                            await clientUserDeviceIP.func.initNew(tItem.Id, ip.ToString(), authStr);
                        }
                    }

                    return tItem;
                }

                // An existing record keeps its port, GUID and vpnWG values; only vncRunning and
                // dtLastOnline change before the PUT. The vncPort argument is used only for new
                // records.
                tItem.vncRunning = vncRunning;
                tItem.dtLastOnline = DateTime.Now;

                tItem = await clientUserDevice.api.putData.putModifyAsync(tItem, authStr);
                if (tItem == null)
                {
                    return null;
                }

                // The same IPv4 registration runs on every call, so
                // clientUserDeviceIP.func.initNew also receives addresses that were sent before.
                var addresses2 = Dns.GetHostAddresses(Dns.GetHostName());
                foreach (var ip in addresses2)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        await clientUserDeviceIP.func.initNew(tItem.Id, ip.ToString(), authStr);
                    }
                }

                return tItem;
            }
        }
        /// <summary>
        /// Inserts through a new clientModel context, without going through the web API.
        /// </summary>
        public class add
        {
            /// <summary>
            /// clientUser is set to null before Add so the context does not also start tracking the
            /// related user object and insert it with the device. This clears the navigation on the
            /// caller's own instance.
            /// </summary>
            public static async Task<cybetix.client.db.clientUserDevice> initAsync(cybetix.client.db.clientUserDevice inc)
            {
                cybetix.client.clientModel db = new();
                inc.clientUser = null;
                db.clientUserDevices.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }
            /// <summary>
            /// Same insert with a synchronous save. The collection initializer calls Add on the
            /// DbSet, and clientUser is not cleared as it is in initAsync.
            /// </summary>
            public static cybetix.client.db.clientUserDevice init(cybetix.client.db.clientUserDevice inc)
            {
                cybetix.client.clientModel db = new()
                {
                    clientUserDevices = { inc }
                };

                db.SaveChanges();
                return inc;
            }
        }
        public class del
        {
            /// <summary>
            /// Remove on a fresh context attaches the detached entity in the Deleted state, so only
            /// its key matters to the delete. If no row has that key, EF Core raises a concurrency
            /// exception on save.
            /// </summary>
            public static async Task initAsync(cybetix.client.db.clientUserDevice Inc)
            {
                cybetix.client.clientModel db = new();
                db.clientUserDevices.Remove(Inc);
                await db.SaveChangesAsync();
            }
            public static void init(cybetix.client.db.clientUserDevice Inc)
            {
                cybetix.client.clientModel db = new();
                db.clientUserDevices.Remove(Inc);
                db.SaveChanges();
            }
        }
        public class modify
        {
            /// <summary>
            /// Setting the entry state to Modified attaches Inc and marks every property as
            /// changed, so the save writes all columns from Inc, not just the edited ones.
            /// </summary>
            public static void init(cybetix.client.db.clientUserDevice Inc)
            {
                var db = new cybetix.client.clientModel();
                if (db != null)
                {
                    db.Entry(Inc).State = EntityState.Modified;
                    db.SaveChanges();
                }
            }
            /// <summary>
            /// Same full-row update, returning the instance that was passed in.
            /// </summary>
            public static cybetix.client.db.clientUserDevice initD(cybetix.client.db.clientUserDevice Inc)
            {
                var db = new cybetix.client.clientModel();
                if (db != null)
                {
                    db.Entry(Inc).State = EntityState.Modified;
                    db.SaveChanges();
                    return Inc;
                }
                return null;
            }
        }
        /// <summary>
        /// Direct reads from the database, each through its own context that is dropped after the
        /// query.
        /// </summary>
        public class load
        {
            /// <summary>
            /// The synchronous overloads are private; outside callers use the Async methods, some
            /// of which run these on the thread pool.
            /// </summary>
            static List<cybetix.client.db.clientUserDevice> all()
            {
                return new cybetix.client.clientModel().clientUserDevices.ToList();
            }
            public static async Task<List<cybetix.client.db.clientUserDevice>> allAsync()
            {
                return await new cybetix.client.clientModel().clientUserDevices.ToListAsync();
            }
            public static async Task<List<cybetix.client.db.clientUserDevice>> allAsync(long incClientUserId)
            {
                return await new cybetix.client.clientModel().clientUserDevices.Where(w => w.clientUserId == incClientUserId).ToListAsync();
            }
            public static async Task<List<cybetix.client.db.clientUserDevice>> take100Async()
            {
                // Orders newest-first by Id, so the result holds the 100 highest Ids, or fewer if
                // the table has fewer rows.
                return await new cybetix.client.clientModel().clientUserDevices.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }
            static List<cybetix.client.db.clientUserDevice> all(long incClientUserId)
            {
                return new cybetix.client.clientModel().clientUserDevices.Where(w => w.clientUserId == incClientUserId).ToList();
            }
            static cybetix.client.db.clientUserDevice byId(long incId)
            {
                return new cybetix.client.clientModel().clientUserDevices.Where(w => w.Id == incId).FirstOrDefault();
            }
            public static async Task<cybetix.client.db.clientUserDevice> byIdAsync(long incId)
            {
                // Task.Run moves the synchronous query onto a thread-pool thread instead of using
                // EF's async API.
                return await Task.Run(() => byId(incId));
            }
            /// <summary>
            /// Returns the first device matching both GUID and client user, or null if none does.
            /// </summary>
            static cybetix.client.db.clientUserDevice byGUID(string incGUID, long CUID)
            {
                return new cybetix.client.clientModel().clientUserDevices.Where(w => w.GUID == incGUID && w.clientUserId == CUID).FirstOrDefault();
            }
            /// <summary>
            /// Also requires vpnWGip to match exactly.
            /// </summary>
            static cybetix.client.db.clientUserDevice byGUID(string incGUID, long CUID, string vpnWGip)
            {
                return new cybetix.client.clientModel().clientUserDevices.Where(w => w.GUID == incGUID && w.clientUserId == CUID && w.vpnWGip == vpnWGip).FirstOrDefault();
            }
            /// <summary>
            /// This public wrapper takes the client user id first and the GUID second, the reverse
            /// of the order byGUID expects.
            /// </summary>
            public static async Task<cybetix.client.db.clientUserDevice> byGUIDAsync(long CUID, string incGUID)
            {
                return await Task.Run(() => byGUID(incGUID, CUID));
            }
            public static async Task<cybetix.client.db.clientUserDevice> byGUIDAsync(long CUID, string incGUID, string vpnWGip)
            {
                return await Task.Run(() => byGUID(incGUID, CUID, vpnWGip));
            }
        }
        /// <summary>
        /// Row shape for showing devices in a grid; the DisplayName attributes supply the column
        /// headers that data binding shows.
        /// </summary>
        public class dataGridView
        {
            public class all
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Название")]
                public string name { get; set; }
            }
        }
    }
}
