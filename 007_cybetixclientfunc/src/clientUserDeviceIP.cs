/*
 * Wraps `clientUserDeviceIP` records, each pairing an IP address with a client user device, behind
 * two access paths. One path is the `api` classes, which call the remote web API over a single
 * shared `HttpClient`. The other is the nested `exists`, `add`, `del`, `modify` and `load`
 * classes, which work on a fresh `clientModel` Entity Framework context per call. `func.initNew`
 * joins the two paths: it asks the API for an existing device/IP pair and posts a new one only
 * when none comes back. Every remote call first resolves the server base address through
 * `pLib.globalConst.apiSrvCurrent(true)`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

using cybetix.client.db;
using System.Net.Http.Json;

namespace cybetix.client.func
{
    public class clientUserDeviceIP
    {
        public class api
        {
            /// <summary>
            /// One client is reused by every request in `api`, so concurrent callers share its
            /// connection pool and default settings.
            /// </summary>
            private static readonly HttpClient sharedHttpClient = new HttpClient();
            public class getData
            {
                /// <summary>
                /// Like the other `getData` methods, this puts every argument, the auth string
                /// included, into the last path segment, separated by commas. The status code is
                /// never checked, so an error body is handed to the JSON parser as it is. Any
                /// exception, whether from the network or from parsing, is written to the console
                /// and turns into a `null` result.
                /// </summary>
                public static async Task<db.clientUserDeviceIP> byId(long id, string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserDeviceIP/byId/{id},{authString}";
                    try
                    {
                        using HttpResponseMessage response = await sharedHttpClient.GetAsync(url); using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<db.clientUserDeviceIP>(result);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                public static async Task<db.clientUserDeviceIP> byCUDIdandIP(long cudId, string ip, string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    // The `ip` text is placed into the path as given, with no escaping, so it must
                    // already be valid in a URL segment.
                    string url = $"{srv}/api/clientUserDeviceIP/byCUDIdandIP/{cudId},{ip},{authString}";
                    try
                    {
                        using HttpResponseMessage response = await sharedHttpClient.GetAsync(url); using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<db.clientUserDeviceIP>(result);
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
                /// Asks for the full set of records. The only thing separating this from `take100`
                /// is the server route.
                /// </summary>
                public static async Task<List<db.clientUserDeviceIP>> all(string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserDeviceIP/all/{authString}";
                    try
                    {
                        using HttpResponseMessage response = await sharedHttpClient.GetAsync(url); using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<List<db.clientUserDeviceIP>>(result);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                public static async Task<List<db.clientUserDeviceIP>> take100(string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserDeviceIP/take100/{authString}";
                    try
                    {
                        using HttpResponseMessage response = await sharedHttpClient.GetAsync(url); using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<List<db.clientUserDeviceIP>>(result);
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
                /// The route sits under `all/`, and the client user id travels as `value` ahead of
                /// the auth string.
                /// </summary>
                public static async Task<List<db.clientUserDeviceIP>> byClientUser(long value, string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserDeviceIP/all/byClientUser/{value},{authString}";
                    try
                    {
                        using HttpResponseMessage response = await sharedHttpClient.GetAsync(url); using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<List<db.clientUserDeviceIP>>(result);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                public static async Task<List<db.clientUserDeviceIP>> byDevice(long value, string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserDeviceIP/all/byDevice/{value},{authString}";
                    try
                    {
                        using HttpResponseMessage response = await sharedHttpClient.GetAsync(url); using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<List<db.clientUserDeviceIP>>(result);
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
                /// Unlike `getData`, this has no `try`/`catch`, so network failures reach the
                /// caller. The body is serialized by `System.Text.Json` through `PostAsJsonAsync`,
                /// but the reply is parsed with Newtonsoft. The record's `ToString()` output is
                /// also embedded in the URL. When `inc` is `null`, that segment is empty.
                /// </summary>
                public static async Task<db.clientUserDeviceIP?> putNewAsync(db.clientUserDeviceIP inc, string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    var url = $"{srv}/api/clientUserDeviceIP/new/{inc?.ToString()},{authString}";
                    var response = await sharedHttpClient.PostAsJsonAsync(url, inc);
                    using HttpContent content = response.Content;
                    string result = await content.ReadAsStringAsync();
                    if (result != null)
                    {
                        return JsonConvert.DeserializeObject<db.clientUserDeviceIP>(result);
                    }
                    return null;
                }
                /// <summary>
                /// Sends the whole record with PUT to the `modify` route. It returns the server's
                /// version of the record, or `null` if the reply holds no object.
                /// </summary>
                public static async Task<db.clientUserDeviceIP?> putModifyAsync(db.clientUserDeviceIP inc, string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    var url = $"{srv}/api/clientUserDeviceIP/modify/{inc?.ToString()},{authString}";
                    var response = await sharedHttpClient.PutAsJsonAsync(url, inc);
                    using HttpContent content = response.Content;
                    string result = await content.ReadAsStringAsync();
                    if (result != null)
                    {
                        return JsonConvert.DeserializeObject<db.clientUserDeviceIP>(result);
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Issues an HTTP DELETE for the record whose key is `inc`. The response body is
                /// parsed as a record, and failures are logged and give `null`.
                /// </summary>
                public static async Task<db.clientUserDeviceIP> init(long inc, string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserDeviceIP/delete/byId/{inc},{authString}";
                    try
                    {
                        using var response = await sharedHttpClient.DeleteAsync(url); using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<db.clientUserDeviceIP>(result);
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
        public class func
        {
            /// <summary>
            /// Gets or creates the record for one device/IP pair. If the lookup returns `null`
            /// (nothing found, or a failure that was logged), a blank object with `Id` 0 stands in.
            /// That makes the code below post a new record stamped with the local time. A lookup
            /// that fails therefore leads to a create attempt. The result is whatever `putNewAsync`
            /// returns, which may itself be `null`.
            /// </summary>
            public static async Task<db.clientUserDeviceIP> initNew(long incCUDId, string IP, string authString)
            {
                db.clientUserDeviceIP existingCUDIP = await clientUserDeviceIP.api.getData.byCUDIdandIP(incCUDId, IP, authString);
                existingCUDIP ??= new db.clientUserDeviceIP();
                // A record that came back from the server carries a non-zero key, so it is
                // returned unchanged and no duplicate is posted.
                if (existingCUDIP.Id == 0)
                {
                    existingCUDIP.clientUserDeviceId = incCUDId;
                    existingCUDIP.dtAdded = DateTime.Now;
                    existingCUDIP.ip = IP;

                    return await clientUserDeviceIP.api.putData.putNewAsync(existingCUDIP, authString);
                }
                else
                {
                    return existingCUDIP;
                }
            }
        }
        public class exists
        {
            /// <summary>
            /// Queries the local database directly, not the API. It returns `true` when at least
            /// one row has both this IP and this device id. All matching rows are loaded before
            /// they are counted.
            /// </summary>
            public static Boolean byGUID(string incIP, long incCUDID)
            {
                clientModel db = new clientModel();
                if ((db.clientUserDeviceIPs.Where(w => w.ip == incIP && w.clientUserDeviceId == incCUDID).ToList()).Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        public class add
        {
            public static async Task<db.clientUserDeviceIP> initAsync(db.clientUserDeviceIP inc)
            {
                clientModel db = new clientModel();

                // Clearing the navigation property means `Add` on this fresh context cannot mark
                // the referenced device as a new entity and try to insert it. The
                // `clientUserDeviceId` value is left in place.
                inc.clientUserDevice = null;
                db.clientUserDeviceIPs.Add(inc);
                await db.SaveChangesAsync();
                // Returns the same instance that was passed in, with any store-generated key
                // written back by Entity Framework during the save.
                return inc;
            }
            public static db.clientUserDeviceIP init(db.clientUserDeviceIP inc)
            {
                // The collection initializer calls `Add` on the `DbSet`. Unlike `initAsync`, this
                // keeps the `clientUserDevice` navigation, so a device object attached to `inc` is
                // added together with it.
                clientModel db = new clientModel()
                {
                    clientUserDeviceIPs = { inc }
                };
                db.SaveChanges();
                return inc;
            }
        }
        public class del
        {
            /// <summary>
            /// The context is new and does not track `Inc`. `Remove` therefore attaches it in the
            /// Deleted state, and the delete is matched on its key alone.
            /// </summary>
            public static async Task initAsync(db.clientUserDeviceIP Inc)
            {
                clientModel db = new clientModel();
                db.clientUserDeviceIPs.Remove(Inc);
                await db.SaveChangesAsync();
            }
            public static void init(db.clientUserDeviceIP Inc)
            {
                clientModel db = new clientModel();
                db.clientUserDeviceIPs.Remove(Inc);
                db.SaveChanges();
            }
        }
        public class modify
        {
            public static void init(db.clientUserDeviceIP Inc)
            {
                clientModel db = new clientModel();
                if (db == null) { return; }
                // Marking an untracked entity as Modified attaches it and flags every property, so
                // the save writes all columns from `Inc` to the row with its key.
                db.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                db.SaveChanges();
            }
            public static db.clientUserDeviceIP? initD(db.clientUserDeviceIP Inc)
            {
                clientModel db = new clientModel();
                if (db == null) { return null; }
                db.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                db.SaveChanges();
                return Inc;
            }
        }
        public class load
        {
            public static List<db.clientUserDeviceIP> all()
            {
                clientModel db = new clientModel();
                return db.clientUserDeviceIPs.ToList();
            }
            public static async Task<List<db.clientUserDeviceIP>> allAsync(long incClientUserDeviceId)
            {
                // Runs the private `long` overload of `all` on the thread pool. It returns only
                // the rows for the given device.
                return await Task.Run(() => { return all(incClientUserDeviceId); });
            }
            private static List<db.clientUserDeviceIP> all(long incClientUserDeviceId)
            {
                clientModel db = new clientModel();
                return db.clientUserDeviceIPs.Where(w => w.clientUserDeviceId == incClientUserDeviceId).ToList();
            }
            public static db.clientUserDeviceIP? byId(long incId)
            {
                clientModel db = new clientModel();
                return db.clientUserDeviceIPs.Where(w => w.Id == incId).FirstOrDefault();
            }
            /// <summary>
            /// Same match as `exists.byGUID` (IP and device id), but returns the first matching
            /// row, or `null` when there is none.
            /// </summary>
            public static db.clientUserDeviceIP? byGUID(string incIP, long incCUDID)
            {
                clientModel db = new clientModel();
                return db.clientUserDeviceIPs.Where(w => w.ip == incIP && w.clientUserDeviceId == incCUDID).FirstOrDefault();
            }
            public static async Task<db.clientUserDeviceIP?> byGUIDAsync(string incIP, long incCUDID)
            {
                return await Task.Run(() => { return byGUID(incIP, incCUDID); });
            }
        }
        public class dataGridView
        {
            /// <summary>
            /// Row shape for a grid: the key and a name, with column captions set through
            /// `DisplayName`.
            /// </summary>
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
