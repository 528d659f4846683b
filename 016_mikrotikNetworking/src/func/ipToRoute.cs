/*
 * Reads and writes IP routing entries, each with a value, a list name and a key, either through
 * the remote web API or directly through the EF Core context model. API calls build URLs from the
 * awaited base address of globalConst.apiSrvCurrent() and join every argument and authString in
 * the last path segment with commas. Replies are parsed with Newtonsoft.Json. The getData and
 * delete calls turn exceptions into a console message and null, while putData lets them propagate.
 * Direct calls each open a new model context, and lookups go by key, by list, or by a value within
 * a list.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using pLib;
using cybetix.tools;
using mikrotikNetworking.db;
using cybetix.mikrotik.func;
using Newtonsoft.Json;

namespace mikrotikNetworking.func;

public class ipToRoute
{
    /// <summary>
    /// Remote access; each call creates its own HttpClient and shares no state with the others.
    /// </summary>
    public class api
    {
        public class getData
        {
            /// <summary>
            /// Fetches one entry by id; for id 12 the path ends in /ipToRoute/byId/12,{authString}.
            /// The body is parsed whatever the status code. A failed request and an unparseable
            /// body both end in a logged exception and a null result.
            /// </summary>
            public static async Task<db.ipToRoute> byId(long id, string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/ipToRoute/byId/{id},{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            db.ipToRoute? ret = JsonConvert.DeserializeObject<db.ipToRoute>(data);
                            return ret;
                        }
                    }

                    return null;
                }
                catch (Exception ev)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(ev);
                }
                return null;
            }

            /// <summary>
            /// Returns a list rather than a single entry for the given byTGUserId key, with the
            /// matching done by the server. Null signals a failure, distinct from an empty list.
            /// </summary>
            public static async Task<List<db.ipToRoute>?> byTGUserId(long value, string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/ipToRoute/byTGUserId/{value},{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            List<db.ipToRoute>? ret = JsonConvert.DeserializeObject<List<db.ipToRoute>?>(data);
                            return ret;
                        }
                    }

                    return null;
                }
                catch (Exception ev)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(ev);
                }
                return null;
            }

            /// <summary>
            /// The path ends in value,list,authString, so the server separates the three only by
            /// comma position, and a comma inside value shifts them. The local counterpart,
            /// load.byValueAndList, matches the first argument against the value column and the
            /// second against list.
            /// </summary>
            public static async Task<db.ipToRoute?> byValueAndList(string value,string list, string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/ipToRoute/byValueAndList/{value},{list},{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            db.ipToRoute? ret = JsonConvert.DeserializeObject<db.ipToRoute>(data);
                            return ret;
                        }
                    }

                    return null;
                }
                catch (Exception ev)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(ev);
                }
                return null;
            }

            /// <summary>
            /// Returns every entry in the named list as the server reports it. A list name
            /// containing '/' or ',' is not escaped and changes the route.
            /// </summary>
            public static async Task<List<db.ipToRoute>?> byList(string value, string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/ipToRoute/byList/{value},{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            List<db.ipToRoute>? ret = JsonConvert.DeserializeObject<List<db.ipToRoute>?>(data);
                            return ret;
                        }
                    }

                    return null;
                }
                catch (Exception ev)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(ev);
                }
                return null;
            }

            /// <summary>
            /// All entries; a failure is logged and yields null.
            /// </summary>
            public static async Task<List<db.ipToRoute>?> all(string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/ipToRoute/all/{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            List<db.ipToRoute>? ret = JsonConvert.DeserializeObject<List<db.ipToRoute>>(data);
                            return ret;
                        }
                    }

                    return null;
                }
                catch (Exception ev)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(ev);
                }
                return null;
            }
        }
        public class putData
        {
            /// <summary>
            /// Posts inc as JSON through PostAsJsonAsync, which uses System.Text.Json, and parses
            /// the reply with Newtonsoft.Json into a new object. The URL also carries
            /// inc.ToString() before the comma. Exceptions are not caught here and reach the
            /// caller.
            /// </summary>
            public static async Task<db.ipToRoute?> putNewAsync(db.ipToRoute inc, string authString)
            {
                HttpClient client = new HttpClient();

                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/ipToRoute/new/{inc},{authString}";

                HttpResponseMessage response = await client.PostAsJsonAsync(url, inc);
                using (HttpContent content = response.Content)
                {
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        db.ipToRoute? ret = JsonConvert.DeserializeObject<db.ipToRoute>(data);
                        return ret;
                    }
                }

                return null;
            }
            /// <summary>
            /// Sent with HTTP PUT to the modify route; body and reply handling are the same as
            /// putNewAsync.
            /// </summary>
            public static async Task<db.ipToRoute?> putModifyAsync(db.ipToRoute inc, string authString)
            {
                HttpClient client = new HttpClient();

                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/ipToRoute/modify/{inc},{authString}";

                HttpResponseMessage response = await client.PutAsJsonAsync(url, inc);
                using (HttpContent content = response.Content)
                {
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        db.ipToRoute? ret = JsonConvert.DeserializeObject<db.ipToRoute>(data);
                        return ret;
                    }
                }

                return null;
            }
        }
        public class delete
        {
            /// <summary>
            /// Sends DELETE by id and parses the reply as the removed entry. Unlike the gray-list
            /// delete, the full exception is written to the console before null is returned.
            /// </summary>
            public static async Task<db.ipToRoute?> init(long inc, string authString)
            {
                HttpClient client = new HttpClient();

                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/ipToRoute/delete/byId/{inc},{authString}";

                try
                {
                    using (HttpResponseMessage res = await client.DeleteAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            db.ipToRoute? ret = JsonConvert.DeserializeObject<db.ipToRoute>(data);
                            return ret;
                        }
                    }
                }
                catch (Exception ev)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(ev);
                }
                return null;
            }
        }
    }
    public class add
    {
        /// <summary>
        /// Adding through the collection initializer marks inc Added in a fresh context, and
        /// SaveChanges inserts it. The same instance is returned, carrying any key EF Core
        /// generated on save.
        /// </summary>
        public static db.ipToRoute init(db.ipToRoute inc)
        {
            var db = new model() { ipToRoutes = { inc } };
            db.SaveChanges();
            return inc;
        }
        /// <summary>
        /// Same insert, awaited with SaveChangesAsync.
        /// </summary>
        public static async Task<db.ipToRoute> initAsync(db.ipToRoute inc)
        {
            var db = new model() { ipToRoutes = { inc } };
            await db.SaveChangesAsync();
            return inc;
        }
    }
    public class modify
    {
        /// <summary>
        /// Attaches Inc as Modified, so the UPDATE writes all mapped columns for the row with Inc's
        /// key. Callers changing only some fields must still pass current values for the rest. If
        /// no row has that key, SaveChanges throws DbUpdateConcurrencyException.
        /// </summary>
        public static void init(db.ipToRoute Inc)
        {
            var db = new model();
            if (db == null) return;
            db.Entry(Inc).State = EntityState.Modified;
            db.SaveChanges();
        }
    }
    public class load
    {
        public static async Task<mikrotikNetworking.db.ipToRoute?> byValueAndList(string value, string list)
        {
            model db = new model();
            return await db.ipToRoutes.Where(w => w.value == value && w.list == list).FirstOrDefaultAsync();
        }
        /// <summary>
        /// All entries whose list column equals value, filtered in the database; an unknown list
        /// gives an empty list, not null.
        /// </summary>
        public static async Task<List<db.ipToRoute>?> byList(string value)
        {
            model db = new model();

            return await db.ipToRoutes.Where(w => w.list == value).ToListAsync();
        }
        /// <summary>
        /// Synchronous lookup by primary key; null when no row has that Id.
        /// </summary>
        public static mikrotikNetworking.db.ipToRoute? byId(long incId)
        {
            var c = new model();
            return
            c.ipToRoutes.Where(w => w.Id == incId).FirstOrDefault();
        }
        /// <summary>
        /// Runs byId on a thread-pool thread; the query itself stays synchronous.
        /// </summary>
        public static async Task<db.ipToRoute?> byIdAsync(long inc)
        {
            return await Task.Run(new Func<db.ipToRoute?>(() =>
            {
                return byId(inc);
            }));
        }
        /// <summary>
        /// Loads the entire table into memory in one query.
        /// </summary>
        public static List<mikrotikNetworking.db.ipToRoute> all()
        {
            model db = new model();

            return db.ipToRoutes.ToList();
        }
        /// <summary>
        /// Thread-pool wrapper around all; the list is never null, since all ends in ToList.
        /// </summary>
        public static async Task<List<db.ipToRoute>> allAsync()
        {
            return await Task.Run(new Func<List<db.ipToRoute>?>(() =>
            {
                return all();
            }));
        }
    }
}
