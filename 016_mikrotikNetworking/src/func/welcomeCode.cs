/*
 * Reads and writes welcome code records in two ways: over HTTP through a web API whose base
 * address comes from globalConst.apiSrvCurrent, or directly through Entity Framework with a new
 * model context for each call. The api classes put the route, the id or value and the auth string,
 * joined by a comma, into the URL. They send the request and turn the response body into records
 * with Newtonsoft.Json. func.getWelcomeCode joins a password generator to the API lookup by value
 * so that it hands out only codes the API does not already know. Because add, modify and load each
 * open their own model, no tracked entity is shared between calls.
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
    public class welcomeCode
    {


        public class func
        {
            /// <summary>
            /// Generates a six-character candidate with pswdGen, using the four flags exactly as
            /// passed, and asks the API for a stored code with that value, using the key from
            /// pLib.globalConst.
            /// </summary>
            public static async Task<string> getWelcomeCode()
            {
                pswdGen pswdGen = new pswdGen();
                string toPromo = pswdGen.GeneratePassword(false, false, true, false, 6);
                // No record, or a returned record whose Id is 0, counts as no match. The
                // candidate is then free and is returned; any other Id means the code is taken.
                if(((await api.getData.byValue(toPromo, pLib.globalConst.apiKeyForDockerBot))?.Id ?? 0) == 0)
                {
                    return toPromo;
                }
                else
                {
                    // Each collision starts a fresh round with a new candidate. The method returns
                    // only once a round finds a free code, and the number of rounds has no fixed
                    // limit.
                    return await getWelcomeCode();
                }
            }
        }
        public class api
        {
            private static readonly HttpClient sharedClient = new HttpClient();
            public class getData
            {
                /// <summary>
                /// Fetches one code by its numeric id. For id 42 the path ends in
                /// "/welcomeCode/byId/42," followed by the auth string.
                /// </summary>
                public static async Task<db.welcomeCode> byId(long id, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/welcomeCode/byId/" + id + "," + authString;
                    try
                    {
                        // The status code is not inspected; whatever body the server sends is
                        // passed to the deserializer.
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                // A body of "null" or an empty body makes Newtonsoft return null,
                                // so the caller gets null in that case too.
                                return JsonConvert.DeserializeObject<db.welcomeCode>(data);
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
                /// Fetches every code whose connUser matches the given number, as a list
                /// deserialized from the response.
                /// </summary>
                public static async Task<List<db.welcomeCode>> byConnUser(long value, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/welcomeCode/byConnUser/" + value + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.welcomeCode>>(data);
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
                /// Looks a code up by its string value. getWelcomeCode relies on this call to
                /// decide whether a freshly generated code is still unused.
                /// </summary>
                public static async Task<db.welcomeCode> byValue(string value, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/welcomeCode/byValue/" + value + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.welcomeCode>(data);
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
                /// Fetches every welcome code. Only the auth string follows "/all/" in the path.
                /// </summary>
                public static async Task<List<db.welcomeCode>> all(string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/welcomeCode/all/" + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.welcomeCode>>(data);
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
                /// Sends the record as a JSON body with PostAsJsonAsync, which uses
                /// System.Text.Json, and reads the server's reply back with Newtonsoft.Json. There
                /// is no try/catch here, so network and parsing exceptions reach the caller.
                /// </summary>
                public static async Task<db.welcomeCode?> putNewAsync(db.welcomeCode inc, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/welcomeCode/new/" + inc + "," + authString;
                    HttpResponseMessage response = await sharedClient.PostAsJsonAsync<db.welcomeCode>(url, inc);
                    using (var content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.welcomeCode>(data);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Same shape as putNewAsync but sends an HTTP PUT to the modify route, and returns
                /// the record the server sends back.
                /// </summary>
                public static async Task<db.welcomeCode?> putModifyAsync(db.welcomeCode inc, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/welcomeCode/modify/" + inc + "," + authString;
                    HttpResponseMessage response = await sharedClient.PutAsJsonAsync<db.welcomeCode>(url, inc);
                    using (var content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.welcomeCode>(data);
                        }
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Asks the API to delete the code with the given id and returns whatever record
                /// the response body holds. Exceptions are logged and turned into null, as in
                /// getData.
                /// </summary>
                public static async Task<db.welcomeCode?> init(long inc, string authString)
                {
                    string url = (await globalConst.apiSrvCurrent()) + "/api/mikrotik/networking/welcomeCode/delete/byId/" + inc + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.DeleteAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.welcomeCode>(data);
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
            /// Inserts the record through a new context and returns the same instance that was
            /// passed in. Values the store generates during SaveChanges, such as the key, are
            /// written back onto that instance by Entity Framework.
            /// </summary>
            public static db.welcomeCode init(db.welcomeCode inc)
            {
                model md = new model();
                md.welcomeCodes.Add(inc);
                md.SaveChanges();
                return inc;
            }
            /// <summary>
            /// Asynchronous form of init; the record is saved once SaveChangesAsync completes.
            /// </summary>
            public static async Task<db.welcomeCode> initAsync(db.welcomeCode inc)
            {
                model md = new model();
                md.welcomeCodes.Add(inc);
                await md.SaveChangesAsync();
                return inc;
            }
        }
        public class modify
        {
            /// <summary>
            /// Updates an existing row from a detached record. Nothing is read first, so the row is
            /// matched only by the record's Id.
            /// </summary>
            public static void init(db.welcomeCode Inc)
            {
                model md = new model();
                if (md != null)
                {
                    // Setting the state to Modified attaches the entity and marks every mapped
                    // property as changed, so every mapped column is overwritten. If no row has
                    // that Id, SaveChanges throws a concurrency exception.
                    md.Entry(Inc).State = EntityState.Modified;
                    md.SaveChanges();
                }
            }
        }
        public class load
        {
            /// <summary>
            /// Returns all codes with the given connUser, or an empty list when none match.
            /// </summary>
            public static async Task<List<db.welcomeCode>> byConnUser(long value)
            {
                return await (new model()).welcomeCodes.Where(w => w.connUser == value).ToListAsync();
            }
            /// <summary>
            /// Returns the first code whose value matches, or null. The query has no ordering, so
            /// if the same value is stored twice, which row is returned is not fixed.
            /// </summary>
            public static async Task<db.welcomeCode?> byValue(string value)
            {
                return await (new model()).welcomeCodes.Where(w => w.value == value).FirstOrDefaultAsync();
            }
            /// <summary>
            /// Synchronous lookup by primary key that returns null when no row has that Id.
            /// </summary>
            public static db.welcomeCode byId(long incId)
            {
                return (new model()).welcomeCodes.Where(w => w.Id == incId).FirstOrDefault();
            }
            /// <summary>
            /// Runs the synchronous byId on the thread pool so that callers can await it.
            /// </summary>
            public static async Task<db.welcomeCode> byIdAsync(long inc)
            {
                return await Task.Run(() => { return byId(inc); });
            }
            /// <summary>
            /// Loads the whole table into memory in one query.
            /// </summary>
            public static List<db.welcomeCode?> all()
            {
                return (new model()).welcomeCodes.ToList();
            }
            public static async Task<List<db.welcomeCode?>> allAsync()
            {
                return await Task.Run(() => { return all(); });

            }
        }
        /// <summary>
        /// Row shapes for showing codes in a grid. The DisplayName attributes supply the column
        /// headers, so only the Id and the code string are displayed.
        /// </summary>
        public class dataGridView
        {
            public class main
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("Код")]
                public string value { get; set; }
            }
        }
    }
}
