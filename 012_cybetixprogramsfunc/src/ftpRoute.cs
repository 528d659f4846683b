/*
 * Handles ftpRoute records the same two ways. The api classes send HTTP requests to the host
 * chosen by apiSrvCurrent and parse replies with Newtonsoft.Json. The add and load classes and the
 * static Add use a fresh model context per call to write to or query the database directly. The
 * read methods log exceptions to the console and return null, while the write methods do not
 * catch. No state is shared between calls except the server choice, which is made anew each time.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.programs.db;
using static cybetix.programs.func.globalConst;
using System.Net.Http.Json;
using System.Text.Json.Nodes;

namespace cybetix.programs.func
{
    public class ftpRoute
    { 
        public class api
        {
            public class getData
            {
                /// <summary>
                /// id and the auth string form the last path segment, joined by a comma; errors
                /// are logged and give null.
                /// </summary>
                public static async Task<cybetix.programs.db.ftpRoute?> byId(long id, string authString)
                {
                    string apiLink = "";
                    apiLink = await apiSrvCurrent() + "/api/ftpRoute/byId/" + id + "," + authString;


                    try
                    {
                        using var client = new HttpClient();
                        using (HttpResponseMessage response = await client.GetAsync(apiLink))
                        {
                            using (HttpContent content = response.Content)
                            {
                                string result = await content.ReadAsStringAsync();
                                if (result is not null)
                                {
                                    return JsonConvert.DeserializeObject<cybetix.programs.db.ftpRoute>(result);
                                }
                            }
                        }
                    }
                    catch (Exception Exc)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(Exc);
                    }

                    return null;
                }
                /// <summary>
                /// The list is requested from the ftpRoute base path with the auth string as its
                /// only extra segment, with no all segment as in the clientUserProgrammUse routes.
                /// </summary>
                public static async Task<List<cybetix.programs.db.ftpRoute>?> all(string authString)
                {
                    string apiLink = "";
                    apiLink = await apiSrvCurrent() + "/api/ftpRoute/" + authString;


                    try
                    {
                        var client = new HttpClient();
                        using (HttpResponseMessage response = await client.GetAsync(apiLink))
                        {
                            using (HttpContent content = response.Content)
                            {
                                string result = await content.ReadAsStringAsync();
                                if (result is not null)
                                {
                                    List<cybetix.programs.db.ftpRoute> tempList = JsonConvert.DeserializeObject<List<cybetix.programs.db.ftpRoute>>(result);
                                    return tempList;
                                }
                            }
                        }
                    }
                    catch (Exception Exc)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(Exc);
                    }

                    return null;
                }
            }
            public class putData
            {
                /// <summary>
                /// Callers get no reply, status or exception from the post, only its completion; a
                /// failure is only written to the console.
                /// </summary>
                public static async Task putNew(cybetix.programs.db.ftpRoute inc,string authString)
                {
                    try
                    {
                        using var client = new HttpClient();
                        string link = await apiSrvCurrent();
                        using var response = await client.PostAsJsonAsync(link + "/api/ftpRoute/" + inc + "," + authString, inc);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                }
                /// <summary>
                /// Sends the route with PUT to the modify path and returns the reply parsed as a
                /// route; network and parse exceptions reach the caller.
                /// </summary>
                public static async Task<cybetix.programs.db.ftpRoute?> putModifyAsync(cybetix.programs.db.ftpRoute inc, string authString)
                {
                    using var client = new HttpClient();
                    string apiLink = "";
                    apiLink = await apiSrvCurrent() + "/api/ftpRoute/modify/" + inc + "," + authString;
                    var response = await client.PutAsJsonAsync(apiLink, inc);
                    using (HttpContent content = response.Content)
                    {
                        string str = await content.ReadAsStringAsync();
                        if (str is not null)
                        {
                            cybetix.programs.db.ftpRoute temp = JsonConvert.DeserializeObject<cybetix.programs.db.ftpRoute>(str);
                            return temp;
                        }
                    }
                    return null;
                }
            }
        }
        public class add
        {
            /// <summary>
            /// The collection initializer adds inc to ftpRoutes as Added, and the save inserts it;
            /// the same instance that was passed in is returned after the save.
            /// </summary>
            public static async Task<cybetix.programs.db.ftpRoute> initNew(cybetix.programs.db.ftpRoute inc)
            {
                using model userManager = new model() { ftpRoutes = { inc } };
                await userManager.SaveChangesAsync();
                return inc;
            }
        }
        public class load
        {
            private static cybetix.programs.db.ftpRoute byId(long inc)
            {
                // First throws InvalidOperationException when no route has this Id, whereas the
                // clientUserProgrammUse loader uses Find, which returns null.
                using var userManager = new model();
                return userManager.ftpRoutes.Where(w => w.Id == inc).First();
            }
            public static async Task<cybetix.programs.db.ftpRoute> byIdAsync(long inc)
            {
                return await Task.Run(() => byId(inc));
            }

            /// <summary>
            /// Loads every route with no ordering or limit.
            /// </summary>
            private static List<cybetix.programs.db.ftpRoute> all()
            {
                model userManager = new model();
                return userManager.ftpRoutes.ToList();
            }
            public static async Task<List<cybetix.programs.db.ftpRoute>?> allAsync()
            {
                return await Task.Run(() => all());
            }
        }
        /// <summary>
        /// Inserts in the same way as add.initNew but returns nothing.
        /// </summary>
        public static async Task Add(cybetix.programs.db.ftpRoute inc)
        {
            using model userManager = new model() { ftpRoutes = { inc } };
            await userManager.SaveChangesAsync();
        }
    }
}
