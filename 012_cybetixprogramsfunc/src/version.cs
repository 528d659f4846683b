/*
 * Handles version records of programs along two paths: directly against the local database through
 * the `model` context, and through the remote web service whose base address comes from
 * globalConst.apiSrvCurrent(). Each local helper creates its own `model`, so no tracked entities
 * are shared between calls, and an entity passed to `del` gets attached to a fresh context. Each
 * remote helper builds a URL from the base address, a route, an id and the authorization string
 * joined by a comma, sends one request and deserializes the response body with Newtonsoft.Json.
 * The getData and delete helpers return null after a caught exception, while putData lets
 * exceptions reach the caller. No call order is required between the helpers.
 */
using System;
using System.Linq;
 using System.Collections.Generic;
 using System.Linq.Expressions ;
 using System.Net.Http;
 using System.Net.Http.Json;
 using System.Threading.Tasks ;
using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore;


namespace cybetix.programs.func
 {
    public class version
    {
        public class add
        {
            public static async  Task<cybetix.programs.db.version> initNew(cybetix.programs.db.version inc)
            {
                using model mmod = new model();
                // Clearing the navigation means Add tracks only the version row itself, so the
                // link to its program rests on whatever programmId value inc already carries.
                inc.programm = null ;

                mmod.versions.Add(inc);
                // Any store-generated values are copied back into inc on save, which is why
                // returning inc gives the caller the saved record.
                await mmod.SaveChangesAsync();
                return inc ;
            }    
        }
        
        /// <summary>
        /// Each nested class here talks only to the web service and never touches the local
        /// `model`.
        /// </summary>
        public class api
        {
            public class getData
            {
                public static async    Task<List<cybetix.programs.db.version>> byProgId(long Id, string authString)
                {
                    using var client = new HttpClient();
                    // For example, with Id 7 and authString "k" the URL ends in
                    // "/api/version/byProgId/7,k"; the authorization string is appended as-is
                    // after the comma.
                    string uri = await globalConst.apiSrvCurrent() + "/api/version/byProgId/" + Id.ToString() + "," + authString;

                    try
                    {
                        // The status code is not checked, so an error body is still read and
                        // handed to the deserializer; if that text is not JSON of the expected
                        // shape, the exception is caught below.
                        using (HttpResponseMessage response = await client.GetAsync(uri))
                        using (HttpContent content = response.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            // Deserializing the text "null" also yields null, so a null result can
                            // mean either a failed call or an empty answer from the server.
                            if (data != null)
                                return JsonConvert.DeserializeObject<List<cybetix.programs.db.version>>(data);
                        }
                    }
                    catch (Exception x)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(x);
                    }
                    // Reached only when the try block threw, after the exception has been written
                    // to the console.
                    return null;
                }
                public static async    Task<cybetix.programs.db.version> byProgIdLast(long Id, string authString)
                {
                    using var client = new HttpClient();
                    // Same request pattern as byProgId, but the body is read as a single version
                    // object rather than a list.
                    string uri = await globalConst.apiSrvCurrent() + "/api/version/byProgIdLast/" + Id.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage response = await client.GetAsync(uri))
                        using (HttpContent content = response.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                                return JsonConvert.DeserializeObject<cybetix.programs.db.version>(data);
                        }
                    }
                    catch (Exception x)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(x);
                    }
                    return null;
                }
                public static async    Task<List<cybetix.programs.db.version>> byProgIdTake25(long Id, string authString)
                {
                    using var client = new HttpClient();
                    // Which 25 records come back is decided by the server; the local
                    // byProgIdAllVersionsTake25Async picks the highest Ids.
                    string uri = await globalConst.apiSrvCurrent() + "/api/version/byProgId/take25/" + Id.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage response = await client.GetAsync(uri))
                        using (HttpContent content = response.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                                return JsonConvert.DeserializeObject<List<cybetix.programs.db.version>>(data);
                        }
                    }
                    catch (Exception x)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(x);
                    }
                    return null;
                }
                public static async Task<cybetix.programs.db.version> byId(long Id, string authString)
                {
                    using var client = new HttpClient();
                    // This route has no name segment, so the id directly follows "/api/version/".
                    string uri = await globalConst.apiSrvCurrent() + "/api/version/" + Id.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage response = await client.GetAsync(uri))
                        using (HttpContent content = response.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                                return JsonConvert.DeserializeObject<cybetix.programs.db.version>(data);
                        }
                    }
                    catch (Exception x)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(x);
                    }
                    return null;
                }
            }
            public class putData
            {
                public static async Task<cybetix.programs.db.version> putNewAsync(cybetix.programs.db.version inc, string authString)
                {
                    using HttpClient client = new HttpClient();

                    // convert json body of single object 
                    var url = (await globalConst.apiSrvCurrent() + "/api/version/" + inc?.ToString() + "," + authString);

                    // PostAsJsonAsync serializes with System.Text.Json while the reply is read
                    // with Newtonsoft.Json, so the two may treat attributes and property names
                    // differently.
                    HttpResponseMessage response = await client.PostAsJsonAsync(url, inc);

                    // There is no try/catch here, so network failures and deserialization errors
                    // propagate to the caller instead of producing null.
                    using (HttpContent content = response.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                            return JsonConvert.DeserializeObject<cybetix.programs.db.version>(data);
                    }
                    return null;
                }

                public static async Task<cybetix.programs.db.version> putModifyAsync(cybetix.programs.db.version inc, string authString)
                {

                    using HttpClient client = new HttpClient();

                    // convert json body of single object 
                    var url = await globalConst.apiSrvCurrent() + "/api/version/modify/" + inc?.ToString() + "," + authString;

                    // Same flow as putNewAsync but sent as PUT to the modify route; exceptions
                    // also propagate.
                    HttpResponseMessage response = await client.PutAsJsonAsync(url, inc);

                    using (HttpContent content = response.Content)
                    {
                        var data = await content.ReadAsStringAsync();

                        if (data != null)
                            return JsonConvert.DeserializeObject<cybetix.programs.db.version>(data);
                    }

                    return null;
                }

            }
            public class delete
            {
                /// <summary>
                /// inc is the id of the record to delete, and the response body is read as the
                /// deleted version.
                /// </summary>
                public static async Task<cybetix.programs.db.version> init(long inc, string authString)
                {
                    // Create HttpCient 
                    using HttpClient client = new HttpClient();
                    // Create DELETE endpoint uri 
                    var uri = await globalConst.apiSrvCurrent() + "/api/version/delete/byId/" + inc.ToString() + "," + authString;
                    // Call API delete 
                    try
                    {
                        using (HttpResponseMessage response = await client.DeleteAsync(uri))
                        using (HttpContent content = response.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                                return JsonConvert.DeserializeObject<cybetix.programs.db.version>(data);
                        }
                    }
                    catch (Exception x)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(x);
                    }
                    return null;
                }
            }
        }

        public class del
        {
            /// <summary>
            /// Remove attaches Inc to a new context and marks it Deleted, so the delete is issued
            /// by key; if no row matches, EF Core throws DbUpdateConcurrencyException from
            /// SaveChangesAsync.
            /// </summary>
            public static async Task initAsync(cybetix.programs.db.version Inc)
            {
                using model mmod = new model();
                mmod.versions.Remove(Inc);
                await mmod.SaveChangesAsync();
            }
        }

        public class load
        {
            private static cybetix.programs.db.version byId(long inc)
            {
                // First throws InvalidOperationException when no version has this Id.
                using model mmod = new model();
                return mmod.versions.Where(f => f.Id == inc).First();
            }
            public static async Task<cybetix.programs.db.version> byIdAsync(long inc)
            {
                // Task.Run moves the synchronous query onto the thread pool, and an exception from
                // First surfaces only when the returned task is awaited.
                return await Task.Run(() => { return byId(inc); });
            }

            private static List<cybetix.programs.db.version> allVersionsByProgId(long incId)
            {
                using model mmod = new model();
                // Returns an empty list when the program has no versions.
                return mmod.versions.Where(w => w.programmId == incId).ToList();
            }
            public static async Task<List<cybetix.programs.db.version>> byProgIdAllVersionsAsync(long inc)
            {
                return await Task.Run(() => { return allVersionsByProgId(inc); });
            }
            public static async Task<List<cybetix.programs.db.version>> byProgIdAllVersionsTake25Async(long inc)
            {
                // Sorting by Id descending before Take keeps at most 25 records, highest Id first;
                // fewer are returned when fewer exist.
                using model mmod = new model();
                return await
                (mmod.versions
                    .Where(w => w.programmId == inc)
                    .OrderByDescending(ob => ob.Id)
                    .Take(25))
                    .ToListAsync();
            }
            public static async Task<cybetix.programs.db.version> byProgIdLast(long inc)
            {
                // Every version of the program is loaded, and the highest Id is then picked in
                // memory. MaxBy returns null for an empty list, so a program with no versions
                // gives null here, not an exception.
                using model mmod = new model();
                return 
                    (   await
                        (mmod.versions
                        .Where(w => w.programmId == inc)
                        ).ToListAsync()
                    )
                    .MaxBy(M => M.Id);
            }
        }

    }
 }
