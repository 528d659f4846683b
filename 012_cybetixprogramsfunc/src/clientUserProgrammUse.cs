/*
 * Reads and writes clientUserProgrammUse records in two ways. The nested api classes send HTTP
 * requests to whichever host apiSrvCurrent picks, while del, add and load work directly on the
 * database through a new model context per call. Every api method asks apiSrvCurrent for the base
 * address first, so each request is preceded by one or two health-check requests. The getData
 * methods build a URL whose last path segment is the id or filter value and the auth string joined
 * by a comma, and parse the reply with Newtonsoft.Json. On any exception they write it to the
 * console and return null.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.programs.db;
using static cybetix.programs.func.globalConst;
using System.Net.Http.Json;

namespace cybetix.programs.func
{
    public class clientUserProgrammUse
    {
        /// <summary>
        /// Remote access; every method resolves the server anew, so a switch between the two hosts
        /// takes effect on the next call.
        /// </summary>
        public class api
        {
            public class getData
            {
                public static async Task<cybetix.programs.db.clientUserProgrammUse> byId(long id, string authString)
                {
                    string apiLink = "";
                    // For id 42 the path ends in byId/42, then a comma and the auth string;
                    // apiSrvCurrent is awaited outside the try, so an exception thrown by it
                    // reaches the caller instead of being logged.
                    apiLink = await apiSrvCurrent() + "/api/programm/clientUserProgrammUse/byId/" + id + "," + authString;


                    // Failures while sending, reading or parsing all land in the catch below, so
                    // the caller only sees null and the details go to the console.
                    try
                    {
                        using var client = new HttpClient();
                        using (HttpResponseMessage response = await client.GetAsync(apiLink))
                        {
                            response.EnsureSuccessStatusCode();
                            using (HttpContent content = response.Content)
                            {
                                string result = await content.ReadAsStringAsync();
                                if (result is not null)
                                {
                                    // A body holding the JSON literal null deserializes to null,
                                    // so a null result can mean either no record or a failed call.
                                    return JsonConvert.DeserializeObject<cybetix.programs.db.clientUserProgrammUse>(result);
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
                /// Returns whatever list the service sends for this auth string; how many come back
                /// is decided by the service, not by load.all's cap of 60.
                /// </summary>
                public static async Task<List<cybetix.programs.db.clientUserProgrammUse>?> all(string authString)
                {
                    string apiLink = "";
                    apiLink = await apiSrvCurrent() + "/api/programm/clientUserProgrammUse/all/" + authString;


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
                                    List<cybetix.programs.db.clientUserProgrammUse> tempList = JsonConvert.DeserializeObject<List<cybetix.programs.db.clientUserProgrammUse>>(result);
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
                /// <summary>
                /// Same request pattern as all, with the programmToClient id placed before the
                /// comma in the final segment.
                /// </summary>
                public static async Task<List<cybetix.programs.db.clientUserProgrammUse>?> byProgToClientId(long value,string authString)
                {
                    string apiLink = "";
                    apiLink = await apiSrvCurrent() + "/api/programm/clientUserProgrammUse/all/byProgToClientId/" + value + "," + authString;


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
                                    List<cybetix.programs.db.clientUserProgrammUse> tempList = JsonConvert.DeserializeObject<List<cybetix.programs.db.clientUserProgrammUse>>(result);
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
                /// <summary>
                /// As byProgToClientId, but filtered by client user id.
                /// </summary>
                public static async Task<List<cybetix.programs.db.clientUserProgrammUse>?> byClientUserId(long value, string authString)
                {
                    string apiLink = "";
                    apiLink = await apiSrvCurrent() + "/api/programm/clientUserProgrammUse/all/byClientUserId/" + value + "," + authString;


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
                                    List<cybetix.programs.db.clientUserProgrammUse> tempList = JsonConvert.DeserializeObject<List<cybetix.programs.db.clientUserProgrammUse>>(result);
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
                /// Posts the record as JSON and returns the service's reply parsed as a record;
                /// there is no try/catch here, so network and parse errors propagate to the caller,
                /// unlike in the getData methods.
                /// </summary>
                public static async Task<cybetix.programs.db.clientUserProgrammUse?> putNewAsync(cybetix.programs.db.clientUserProgrammUse inc,string authString)
                {
                    using var client = new HttpClient();
                    string link = await apiSrvCurrent();
                    // The body is written by System.Text.Json through PostAsJsonAsync, while the
                    // reply is read with Newtonsoft.Json, so naming attributes for one library do
                    // not affect the other.
                    var response = await client.PostAsJsonAsync(link + "/api/programm/clientUserProgrammUse/new/" + inc + "," + authString, inc);

                    using (HttpContent content = response.Content)
                    {
                        string str = await content.ReadAsStringAsync();
                        if (str is not null)
                        {
                            cybetix.programs.db.clientUserProgrammUse temp = JsonConvert.DeserializeObject<cybetix.programs.db.clientUserProgrammUse>(str);
                            return temp;
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Sends the changed record with PUT to the modify path and returns the reply
                /// parsed as a record; errors propagate as in putNewAsync.
                /// </summary>
                public static async Task<cybetix.programs.db.clientUserProgrammUse?> putModifyAsync(cybetix.programs.db.clientUserProgrammUse inc,string authString)
                {
                    using var client = new HttpClient();
                    string apiLink = "";
                    apiLink = await apiSrvCurrent() + "/api/programm/clientUserProgrammUse/modify/" + inc + "," + authString;
                    var response = await client.PutAsJsonAsync(apiLink, inc);
                    using (HttpContent content = response.Content)
                    {
                        string str = await content.ReadAsStringAsync();
                        if (str is not null)
                        {
                            cybetix.programs.db.clientUserProgrammUse temp = JsonConvert.DeserializeObject<cybetix.programs.db.clientUserProgrammUse>(str);
                            return temp;
                        }
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Direct database deletes; each call opens its own model context, so the passed record is
        /// not tracked by that context beforehand.
        /// </summary>
        public class del
        {
            public static async Task initAsync(cybetix.programs.db.clientUserProgrammUse Inc)
            {
                model UserDataBaseManager = new model();
                // Remove attaches the untracked record in the Deleted state, so only its key
                // decides which row is removed; if no row has that key, the save throws
                // DbUpdateConcurrencyException.
                UserDataBaseManager.clientUserProgrammUses.Remove(Inc);
                await UserDataBaseManager.SaveChangesAsync();
            }
            /// <summary>
            /// Blocking counterpart of initAsync with the same behavior.
            /// </summary>
            public static void init(cybetix.programs.db.clientUserProgrammUse Inc)
            {
                model UserDataBaseManager = new model();
                UserDataBaseManager.clientUserProgrammUses.Remove(Inc);
                UserDataBaseManager.SaveChanges();
            }
        }
        public class add
        {
            public static async Task initAsync(cybetix.programs.db.clientUserProgrammUse inc)
            {
                // The collection initializer calls Add on the context's clientUserProgrammUses
                // set, marking inc as Added, and the following save inserts it.
                model userManager = new model() { clientUserProgrammUses = { inc } };
                await userManager.SaveChangesAsync();
            }
        }
        public class load
        {
            /// <summary>
            /// Find looks up by primary key and returns null when no row has that key.
            /// </summary>
            private static cybetix.programs.db.clientUserProgrammUse byId(long inc)
            {
                model UserDataBaseManager = new model();
                return UserDataBaseManager.clientUserProgrammUses.Find(inc);
            }
            /// <summary>
            /// Runs the blocking lookup on a thread-pool thread so the caller can await it.
            /// </summary>
            public static async Task<cybetix.programs.db.clientUserProgrammUse> byIdAsync(long incId)
            {
                return await Task.Run(()=>byId(incId));
            }
            
            /// <summary>
            /// Returns at most the 60 records with the highest Id, in descending order: with Ids 1
            /// to 100 stored, the list holds 100 down to 41.
            /// </summary>
            private static List<cybetix.programs.db.clientUserProgrammUse> all()
            {
                model userManager = new model();
                if (userManager == null)
                {
                    return null;
                }
                return userManager.clientUserProgrammUses
                    .OrderByDescending(OBD=>OBD.Id)
                    .Take(60)
                    .ToList();
            }
            public static async Task<List<cybetix.programs.db.clientUserProgrammUse>?> allAsync()
            {
                return await Task.Run(() => all());
            }

            /// <summary>
            /// Filters on clientUserId alone; no program id takes part in the query.
            /// </summary>
            private static List<cybetix.programs.db.clientUserProgrammUse>? allByClientUserId(long incCUID)
            {
                model userManager = new model();
                if (userManager == null)
                {
                    return null;
                }
                return userManager.clientUserProgrammUses.Where(w => w.clientUserId == incCUID).ToList();

            }
            /// <summary>
            /// Returns every record whose programmToClientId equals the argument, without ordering
            /// and without the 60-row cap of all.
            /// </summary>
            private static List<cybetix.programs.db.clientUserProgrammUse>? allByProgToClientId(long incPTCID)
            {
                model userManager = new model();
                if (userManager == null)
                {
                    return null;
                }
                return userManager.clientUserProgrammUses.Where(w => w.programmToClientId == incPTCID).ToList();

            }
            public static async Task<List<cybetix.programs.db.clientUserProgrammUse>?> allByProgToClientIdAsync(long incPTCID)
            {
                return await Task.Run(() => allByProgToClientId(incPTCID));
            }
            /// <summary>
            /// Unlike the other loaders, this queries asynchronously with ToListAsync instead of
            /// wrapping a blocking call in Task.Run.
            /// </summary>
            public static async Task<List<cybetix.programs.db.clientUserProgrammUse>?> allByClientUserIdAsync(long incCUID)
            {
                model userManager = new model();
                if (userManager == null)
                {
                    return null;
                }
                return await userManager.clientUserProgrammUses.Where(w => w.clientUserId == incCUID).ToListAsync();

            }
        }
    }
}
