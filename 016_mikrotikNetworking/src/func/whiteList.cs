/*
 * Reads and writes whitelist entries, either over HTTP through the web API at
 * globalConst.apiSrvCurrent or directly through Entity Framework with a fresh model context per
 * call. The api classes build a route URL that ends with the id or value and the auth string
 * joined by a comma. They send the request and parse the reply with Newtonsoft.Json. The getData
 * and delete calls log any exception to the console and return null, while the putData calls let
 * exceptions reach the caller. The add, modify and load classes work on the whiteLists set with no
 * state kept between calls.
 */
using cybetix.tools;
using cybetix.mikrotik.func;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore;
using pLib;
using System.Net.Http.Json;
using globalConst = cybetix.mikrotik.func.globalConst;

namespace mikrotikNetworking.func
{
    public class whiteList
    {


        public class api
        {
            private static readonly HttpClient sharedClient = new HttpClient();

            public class getData
            {
                /// <summary>
                /// Fetches one entry by numeric id. For id 7 the path ends in "/whiteList/byId/7,"
                /// followed by the auth string.
                /// </summary>
                public static async Task<db.whiteList?> byId(long id, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/whiteList/byId/" + id + "," + authString;
                    try
                    {
                        // The response status is not checked; the body is deserialized as it is,
                        // and a "null" or empty body gives null.
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.whiteList>(data);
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
                /// Looks an entry up by its string value. The value is escaped before it goes into
                /// the path.
                /// </summary>
                public static async Task<db.whiteList?> byValue(string value, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/whiteList/byValue/" + Uri.EscapeDataString(value) + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.whiteList>(data);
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
                /// Fetches every entry. Only the auth string follows "/all/" in the path, and null
                /// is returned after a caught exception.
                /// </summary>
                public static async Task<List<db.whiteList>?> all(string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/whiteList/all/" + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.whiteList>>(data);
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
                /// Posts the entry as a JSON body with PostAsJsonAsync, which uses
                /// System.Text.Json, and parses the reply with Newtonsoft.Json. Network and parsing
                /// exceptions are not caught here.
                /// </summary>
                public static async Task<db.whiteList?> putNewAsync(db.whiteList inc, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/whiteList/new/" + inc + "," + authString;
                    HttpResponseMessage response = await sharedClient.PostAsJsonAsync<db.whiteList>(url, inc);
                    using (var content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.whiteList>(data);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Sends the entry with an HTTP PUT to the modify route and returns the entry
                /// parsed from the reply.
                /// </summary>
                public static async Task<db.whiteList?> putModifyAsync(db.whiteList inc, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/whiteList/modify/" + inc + "," + authString;
                    HttpResponseMessage response = await sharedClient.PutAsJsonAsync<db.whiteList>(url, inc);
                    using (var content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.whiteList>(data);
                        }
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Asks the API to delete the entry with the given id and returns the record in the
                /// response body. It returns null if an exception was logged.
                /// </summary>
                public static async Task<db.whiteList?> init(long inc, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/whiteList/delete/byId/" + inc + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.DeleteAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.whiteList>(data);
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
        public class add
        {
            /// <summary>
            /// Inserts the entry through a new context and returns the same instance. Key values
            /// generated on save are written back onto it by Entity Framework.
            /// </summary>
            public static db.whiteList init(db.whiteList inc)
            {
                using model md = new model();
                md.whiteLists.Add(inc);
                md.SaveChanges();
                return inc;
            }
            /// <summary>
            /// Asynchronous form of init that completes once the row has been saved.
            /// </summary>
            public static async Task<db.whiteList> initAsync(db.whiteList inc)
            {
                using model md = new model();
                md.whiteLists.Add(inc);
                await md.SaveChangesAsync();
                return inc;
            }
        }
        public class modify
        {
            /// <summary>
            /// Overwrites an existing row by Id from a detached entry without reading it first.
            /// </summary>
            public static void init(db.whiteList Inc)
            {
                using model md = new model();
                if (md != null)
                {
                    // Marking the entity Modified attaches it and flags every mapped column for
                    // update. An Id with no matching row makes SaveChanges throw a concurrency
                    // exception.
                    md.Entry(Inc).State = EntityState.Modified;
                    md.SaveChanges();
                }
            }
        }
        public class load
        {
            /// <summary>
            /// Returns the first entry with exactly this value, or null. No ordering is applied, so
            /// if a value is stored twice the row returned is not fixed.
            /// </summary>
            public static db.whiteList byValue(string value)
            {
                using model md = new model();
                return md.whiteLists.Where(w => w.value == value).FirstOrDefault();
            }
            /// <summary>
            /// Runs the synchronous lookup on the thread pool; unlike the welcome code loader, the
            /// query itself is not asynchronous.
            /// </summary>
            public static async Task<db.whiteList> byValueAsync(string value)
            {
                return await Task.Run(() => { return byValue(value); });
            }
            /// <summary>
            /// Finds an entry by primary key, or returns null when none exists.
            /// </summary>
            public static db.whiteList byId(long incId)
            {
                using model md = new model();
                return md.whiteLists.Where(w => w.Id == incId).FirstOrDefault();
            }
            public static async Task<db.whiteList> byIdAsync(long inc)
            {
                return await Task.Run(() => { return byId(inc); });
            }
            /// <summary>
            /// Reads the entire whiteLists table into a list in one query.
            /// </summary>
            public static List<db.whiteList?> all()
            {
                using model md = new model();
                return md.whiteLists.ToList();
            }
            /// <summary>
            /// Thread-pool wrapper around all so that callers can await it.
            /// </summary>
            public static async Task<List<db.whiteList?>> allAsync()
            {
                return await Task.Run(() => { return all(); });

            }
        }
    }
}
