/*
 * Reads and writes gray-list entries in two ways: through the remote web API under api, or
 * directly through the EF Core context model in add, modify and load. Every API call awaits a base
 * address from globalConst.apiSrvCurrent() and builds the URL from it. The last path segment joins
 * the key and authString with a comma, and the reply body is parsed with Newtonsoft.Json. Each
 * direct database call creates its own model context. An entity returned by load therefore belongs
 * to a context the caller never sees, which is why modify attaches the passed entity to a fresh
 * one.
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

public class grayList
{
    /// <summary>
    /// Each method here creates its own HttpClient and needs nothing set up beforehand.
    /// </summary>
    public class api
    {
        public class getData
        {
            /// <summary>
            /// Fetches one entry by key. For id 7 and authString "abc", the request goes to
            /// {base}/api/mikrotik/networking/grayList/byId/7,abc. Any exception from the request
            /// or from parsing is written to the console and becomes a null result.
            /// </summary>
            public static async Task<db.grayList> byId(long id, string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/grayList/byId/{id},{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                    using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            // The response status code is not examined, so whatever body comes
                            // back is handed to the parser. Its property names must match
                            // db.grayList as Newtonsoft.Json reads them, or the parse throws into
                            // the catch below.
                            db.grayList? ret = JsonConvert.DeserializeObject<db.grayList>(data);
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
            /// Works like byId, but value is placed into the path without escaping. A value
            /// containing '/', ',' or '?' therefore changes the route or the comma split the server
            /// sees.
            /// </summary>
            public static async Task<db.grayList> byValue(string value, string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/grayList/byValue/{value},{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            db.grayList? ret = JsonConvert.DeserializeObject<db.grayList>(data);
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
            /// Returns the entries the server reports as active. Null means a failure, so callers
            /// must tell it apart from an empty list.
            /// </summary>
            public static async Task<List<db.grayList>?> allActive(string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/grayList/allActive/{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                    using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            List<db.grayList>? ret = JsonConvert.DeserializeObject<List<db.grayList>>(data);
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
            /// Returns every entry, active or not, with the same failure handling as allActive.
            /// </summary>
            public static async Task<List<db.grayList>?> all(string authString)
            {
                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/grayList/all/{authString}";

                try
                {
                    HttpClient client = new HttpClient();

                    using (HttpResponseMessage res = await client.GetAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            List<db.grayList>? ret = JsonConvert.DeserializeObject<List<db.grayList>>(data);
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
            /// Posts the entry as a JSON body and returns the server's reply parsed as a new
            /// object, not inc itself, or null when the server answers with an error status. Unlike
            /// the getData methods there is no try/catch, so network and parse errors reach the
            /// caller. The {inc} in the URL is inc.ToString().
            /// </summary>
            public static async Task<db.grayList?> putNewAsync(db.grayList inc, string authString)
            {
                HttpClient client = new HttpClient();

                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/grayList/new/{inc},{authString}";

                // PostAsJsonAsync serializes with System.Text.Json, while the reply is read with
                // Newtonsoft.Json. Property naming must therefore agree under both serializers.
                HttpResponseMessage response = await client.PostAsJsonAsync(url, inc);
                using (HttpContent content = response.Content)
                {
                    string data = await content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode && data != null)
                    {
                        db.grayList? ret = JsonConvert.DeserializeObject<db.grayList>(data);
                        return ret;
                    }
                }

                return null;
            }
            /// <summary>
            /// Same flow as putNewAsync, but sent with HTTP PUT to the modify route.
            /// </summary>
            public static async Task<db.grayList?> putModifyAsync(db.grayList inc, string authString)
            {
                HttpClient client = new HttpClient();

                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/grayList/modify/{inc},{authString}";

                HttpResponseMessage response = await client.PutAsJsonAsync(url, inc);
                using (HttpContent content = response.Content)
                {
                    string data = await content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode && data != null)
                    {
                        db.grayList? ret = JsonConvert.DeserializeObject<db.grayList>(data);
                        return ret;
                    }
                }

                return null;
            }
        }
        public class delete
        {
            /// <summary>
            /// Sends DELETE for the id and returns the body parsed as the removed entry. On an
            /// exception only the id is written to the console, the exception itself is dropped,
            /// and null is returned.
            /// </summary>
            public static async Task<db.grayList?> init(long inc, string authString)
            {
                HttpClient client = new HttpClient();

                string url = $"{await pLib.globalConst.apiSrvCurrent()}/api/mikrotik/networking/grayList/delete/byId/{inc},{authString}";

                try
                {
                    using (HttpResponseMessage res = await client.DeleteAsync(url))
                        using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            db.grayList? ret = JsonConvert.DeserializeObject<db.grayList>(data);
                            return ret;
                        }
                    }
                }
                catch (Exception ev)
                {
                    Console.WriteLine("Exception Hit------------ cant delete " + inc.ToString());
                }
                return null;
            }
        }
    }
    public class add
    {
        /// <summary>
        /// The collection initializer adds inc to grayLists in a new context, marking it Added, and
        /// SaveChanges inserts it. The same instance is returned, so key values EF Core writes back
        /// on save appear on it.
        /// </summary>
        public static db.grayList init(db.grayList inc)
        {
            var db = new model() { grayLists = { inc } };
            db.SaveChanges();
            return inc;
        }
        /// <summary>
        /// Same insert, awaited with SaveChangesAsync instead of blocking.
        /// </summary>
        public static async Task<db.grayList> initAsync(db.grayList inc)
        {
            var db = new model() { grayLists = { inc } };
            await db.SaveChangesAsync();
            return inc;
        }
    }
    public class modify
    {
        /// <summary>
        /// Marks the whole entity Modified in a fresh context, so SaveChanges updates every mapped
        /// column of the row with Inc's key, including columns the caller did not change. If no row
        /// has that key, EF Core throws DbUpdateConcurrencyException.
        /// </summary>
        public static void init(db.grayList Inc)
        {
            var db = new model();
            if (db == null) return;
            db.Entry(Inc).State = EntityState.Modified;
            db.SaveChanges();
        }
    }
    public class load
    {
        /// <summary>
        /// Returns the first row whose value equals the argument, or null. No ordering is applied,
        /// so with duplicate values which row comes back is not fixed.
        /// </summary>
        public static mikrotikNetworking.db.grayList? byValue(string value)
        {
            var c = new model();
            return
            c.grayLists.Where(w => w.value == value).FirstOrDefault();
        }
        /// <summary>
        /// Runs byValue on a thread-pool thread; the query itself stays synchronous.
        /// </summary>
        public static async Task<db.grayList?> byValueAsync(string value)
        {
            return await Task.Run(new Func<db.grayList?>(() =>
            {
                return byValue(value);
            }));
        }
        /// <summary>
        /// Lookup by primary key; null when no row has that Id.
        /// </summary>
        public static mikrotikNetworking.db.grayList? byId(long incId)
        {
            var c = new model();
            return
            c.grayLists.Where(w => w.Id == incId).FirstOrDefault();
        }
        public static async Task<db.grayList?> byIdAsync(long inc)
        {
            return await Task.Run(new Func<db.grayList?>(() =>
            {
                return byId(inc);
            }));
        }
        /// <summary>
        /// Loads the whole table, disabled entries included, into memory.
        /// </summary>
        public static List<mikrotikNetworking.db.grayList> all()
        {
            model db = new model();

            return db.grayLists.ToList();
        }
        /// <summary>
        /// Filters on disabled == false inside the database query and awaits EF Core's own async
        /// execution rather than a thread-pool wrapper.
        /// </summary>
        public static async Task<List<db.grayList>?> allActive()
        {
            model db = new model();

            return await db.grayLists.Where(w => w.disabled == false).ToListAsync();
        }
        /// <summary>
        /// Thread-pool wrapper around all; the list is never null, since all ends in ToList.
        /// </summary>
        public static async Task<List<db.grayList>> allAsync()
        {
            return await Task.Run(new Func<List<db.grayList>?>(() =>
            {
                return all();
            }));
        }
    }
}
