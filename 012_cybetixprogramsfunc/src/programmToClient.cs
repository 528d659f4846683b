/*
 * Manages the records that assign a program to a client, again through both the web API and the EF
 * Core context model. Reads go to api.getData, which returns null when a request or parse throws.
 * Writes go to api.putData and api.delete, or to the add, del and Modify methods, each of which
 * works on a fresh model. The load class queries the context directly: by key, by program and
 * client pair, or by client and admin flag. Records passed in for update or delete are detached
 * objects that the new context attaches by their key.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.programs.db;
using System.Net.Http.Json;

namespace cybetix.programs.func
{
    public class programmToClient
    {
        /// <summary>
        /// Setting State to Modified attaches Inc and marks every scalar property as changed, so
        /// SaveChangesAsync updates all columns of the row with Inc's key, including ones the
        /// caller did not touch. Related objects reachable from Inc are not updated by this. If no
        /// row has that key, EF Core throws DbUpdateConcurrencyException.
        /// </summary>
        public static async Task Modify(db.programmToClient Inc)
        {
            model? db = new model();
            if (db == null)
            {
                return;
            }
            db.Entry(Inc).State = EntityState.Modified;
            await db.SaveChangesAsync();
        }
        /// <summary>
        /// The collection initializer adds inc to the programmToClients set, and the save inserts
        /// it. The programm navigation is cleared first, so a linked program is not inserted again.
        /// </summary>
        public static async Task Add(db.programmToClient inc)
        {
            inc.programm = null;
            model db = new model()
            {
                programmToClients = { inc }
            };
            await db.SaveChangesAsync();
        }
        public class api
        {
            public class getData
            {
                /// <summary>
                /// Fetches every assignment from the all endpoint. An empty array gives an empty
                /// list, while a thrown exception or an empty body gives null.
                /// </summary>
                public static async Task<List<db.programmToClient>?> all(string authString)
                {
                    var apiSrv = await globalConst.apiSrvCurrent();
                    var uri = $"{apiSrv}/api/programmToClient/all/{authString}";
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    // Malformed JSON throws here and is caught below, so it ends
                                    // as null like a network failure.
                                    return JsonConvert.DeserializeObject<List<db.programmToClient>>(data);
                                }
                                else
                                {
                                    return null;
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
                /// Looks up the assignment for one program and client pair. Both ids and the auth
                /// string sit comma separated in the path, so progId 4, clientId 12 and auth "a"
                /// give .../byProgIdAndClientId/4,12,a.
                /// </summary>
                public static async Task<db.programmToClient?> byProgIdAndClientId(long progId, long clientId, string authString)
                {
                    string apiSrv = await globalConst.apiSrvCurrent();
                    var uri = $"{apiSrv}/api/programmToClient/byProgIdAndClientId/{progId},{clientId},{authString}";
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<db.programmToClient>(data);
                                }
                                else
                                {
                                    return null;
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
                /// onlyadmin is written with bool's ToString, so the path carries True or False.
                /// For example, clientId 12 with false gives .../byClientId/12,False,a.
                /// </summary>
                public static async Task<List<db.programmToClient>?> byClientId(long clientId, bool onlyadmin, string authString)
                {
                    var apiSrv = await globalConst.apiSrvCurrent();
                    var uri = $"{apiSrv}/api/programmToClient/byClientId/{clientId},{onlyadmin},{authString}";
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<List<db.programmToClient>>(data);
                                }
                                else
                                {
                                    return null;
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
                /// Requests one assignment by its own key. The result is null on failure or an
                /// empty body.
                /// </summary>
                public static async Task<db.programmToClient?> byId(long Id, string authString)
                {
                    var apiSrv = await globalConst.apiSrvCurrent();
                    var uri = $"{apiSrv}/api/programmToClient/{Id},{authString}";
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<db.programmToClient>(data);
                                }
                                else
                                {
                                    return null;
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
                /// Posts inc to the new endpoint and returns the record parsed from the response
                /// body rather than inc itself. There is no catch, so request failures reach the
                /// caller as exceptions.
                /// </summary>
                public static async Task<db.programmToClient?> putNewAsync(db.programmToClient inc, string authString)
                {
                    using HttpClient client = new HttpClient();
                    string apiSrv = await globalConst.apiSrvCurrent();
                    var uri = $"{apiSrv}/api/programmToClient/new/{inc},{authString}";
                    var res = await client.PostAsJsonAsync(uri, inc);
                    using (HttpContent content = res.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.programmToClient>(data);
                        }
                    }
                    return null;
                }
                public static async void putNew(db.programmToClient incOrderConsists, string authString)
                {
                    try
                    {
                        using HttpClient client = new HttpClient();
                        string apiSrv = await globalConst.apiSrvCurrent();
                        string myHttpWebRequest = $"{apiSrv}/api/programmToClient/{incOrderConsists},{authString}";
                        using var r = await client.PostAsJsonAsync(myHttpWebRequest, incOrderConsists);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                }
                /// <summary>
                /// Sends inc with PUT to the modify endpoint and returns the parsed response, or
                /// null for an empty body. Exceptions are not caught here.
                /// </summary>
                public static async Task<db.programmToClient?> putModifyAsync(db.programmToClient inc, string authString)
                {
                    using HttpClient client = new HttpClient();
                    string apiSrv = await globalConst.apiSrvCurrent();
                    string myHttpWebRequest = $"{apiSrv}/api/programmToClient/modify/{inc},{authString}";
                    var res = await client.PutAsJsonAsync(myHttpWebRequest, inc);

                    using (HttpContent content = res.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.programmToClient>(data);
                        }
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Deletes an assignment by key with HTTP DELETE and returns the record parsed from
                /// the response body. Exceptions from the request or parsing are logged and give
                /// null.
                /// </summary>
                public static async Task<db.programmToClient?> init(long inc, string authString)
                {
                    using HttpClient client = new HttpClient();
                    string apiSrv = await globalConst.apiSrvCurrent();
                    string myHttpWebRequest = $"{apiSrv}/api/programmToClient/delete/byId/{inc},{authString}";
                    try
                    {
                        using (HttpResponseMessage res = await client.DeleteAsync(myHttpWebRequest))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<db.programmToClient>(data);
                                }
                                else
                                {
                                    return null;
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
        public class add
        {
            /// <summary>
            /// The programm navigation is cleared first, as in initAsync below, so a program
            /// object linked from inc is not inserted again.
            /// </summary>
            public static async Task<db.programmToClient?> initNew(db.programmToClient inc)
            {
                inc.programm = null;
                model db = new model()
                {
                    programmToClients = { inc }
                };
                await db.SaveChangesAsync();
                return inc;
            }
            /// <summary>
            /// Clearing the programm navigation before Add keeps EF Core from tracking a linked
            /// program object as new and trying to insert it, so only this row is written and the
            /// link rests on programmId alone. The returned inc keeps the navigation as null.
            /// </summary>
            public static async Task<db.programmToClient?> initAsync(db.programmToClient inc)
            {
                model db = new model();
                inc.programm = null;
                db.programmToClients.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }
        }
        public class del
        {
            /// <summary>
            /// Remove attaches the detached Inc and marks it Deleted, so only its key decides which
            /// row goes. A key with no matching row makes the save throw
            /// DbUpdateConcurrencyException.
            /// </summary>
            public static async Task initAsync(db.programmToClient Inc)
            {
                model db = new model();
                db.programmToClients.Remove(Inc);
                await db.SaveChangesAsync();
            }
            /// <summary>
            /// This is the blocking counterpart of initAsync and follows the same rules.
            /// </summary>
            public static void init(db.programmToClient Inc)
            {
                model db = new model();
                db.programmToClients.Remove(Inc);
                db.SaveChanges();
            }
        }
        public class load
        {
            /// <summary>
            /// First throws InvalidOperationException when no row has this Id, and byIdAsync
            /// surfaces that exception when awaited.
            /// </summary>
            private static db.programmToClient byId(long inc)
            {
                model db = new model();
                return db.programmToClients.Where(w => w.Id == inc).First();
            }
            public static async Task<db.programmToClient> byIdAsync(long inc)
            {
                return await Task.Run(() => { return byId(inc); });
            }
            /// <summary>
            /// FirstOrDefault returns null for a missing pair instead of throwing. If several rows
            /// share the pair, which one is returned is not fixed, since no order is given.
            /// </summary>
            private static db.programmToClient? byProgrammIdAndClientId(long incProgramm, long incClient)
            {
                model db = new model();
                return db.programmToClients.Where(w => w.programmId == incProgramm && w.clientId == incClient).FirstOrDefault();
            }
            public static async Task<db.programmToClient?> byProgrammIdAndClientIdAsync(long incProgramm, long incClient)
            {
                return await Task.Run(() => { return byProgrammIdAndClientId(incProgramm, incClient); });
            }
            /// <summary>
            /// Matches onlyAdmin exactly, so passing false returns only the client's rows whose
            /// onlyAdmin is false, not all of its rows.
            /// </summary>
            private static List<db.programmToClient> byClientId(long incClient, bool incOnlyAdmin)
            {
                model db = new model();
                return db.programmToClients.Where(w => w.clientId == incClient && w.onlyAdmin == incOnlyAdmin).ToList();
            }
            public static async Task<List<db.programmToClient>> byClientIdAsync(long inc, bool incOnlyAdmin)
            {
                return await Task.Run(() => { return byClientId(inc, incOnlyAdmin); });
            }
            /// <summary>
            /// Queries with ToListAsync directly instead of going through Task.Run like the other
            /// loaders, and returns an empty list when the table is empty.
            /// </summary>
            public static async Task<List<db.programmToClient>> all()
            {
                model db = new model();
                return await db.programmToClients.ToListAsync();
            }
        }
    }
}
