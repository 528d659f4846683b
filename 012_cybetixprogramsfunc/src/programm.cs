/*
 * Reads and writes program records in two ways: through HTTP calls to the web API whose base
 * address comes from globalConst.apiSrvCurrent, and directly through the EF Core context model.
 * The api.getData methods build a GET address from the key and auth string joined by a comma,
 * parse the JSON body with Newtonsoft.Json, and return null when anything throws. putData sends
 * the record as a JSON body. The add and load classes open a fresh model per call, and load wraps
 * synchronous queries in Task.Run. comboBoxs turns the API list into sorted selection entries.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.programs.db;
using cybetix.tools.cB;
using System.Net.Http.Json;

namespace cybetix.programs.func
{
    public class programm
    {
        /// <summary>
        /// The collection initializer calls Add on the programms set, which marks inc for insert,
        /// and SaveChangesAsync then writes it. Each call uses its own new context, so nothing
        /// tracked here is shared with other calls.
        /// </summary>
        public static async Task Add(db.programm inc)
        {
            model db = new model()
            {
                programms = { inc }
            };
            await db.SaveChangesAsync();
        }
        public class api
        {
            public class getData
            {
                /// <summary>
                /// Requests one program by key. The key and auth string share one path segment, so
                /// progId 7 with auth "x" gives {apiSrv}/api/programm/7,x. The result is null when
                /// the server answers with an error status, or the request or parsing throws.
                /// </summary>
                public static async Task<db.programm?> byId(long progId, string authString)
                {
                    string apiSrv = await globalConst.apiSrvCurrent();
                    string uri = $"{apiSrv}/api/programm/{progId},{authString}";
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (res.IsSuccessStatusCode && data != null)
                                {
                                    // An empty body makes DeserializeObject return null. A body
                                    // that is not valid JSON for db.programm throws and ends in
                                    // the catch below.
                                    return JsonConvert.DeserializeObject<db.programm>(data);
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
                        // Failures are only written to the console, so callers see them as a null
                        // result, the same as a missing record.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Looks up a program by name through the byName endpoint, with the auth string
                /// after a comma in the same path segment.
                /// </summary>
                public static async Task<db.programm?> byName(string name, string authString)
                {
                    string apiSrv = await globalConst.apiSrvCurrent();
                    string uri = $"{apiSrv}/api/programm/byName/{Uri.EscapeDataString(name)},{authString}";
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
                                    return JsonConvert.DeserializeObject<db.programm>(data);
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
                /// Performs the same lookup as the overload above but with no auth segment in the
                /// path.
                /// </summary>
                public static async Task<db.programm?> byName(string name)
                {
                    string apiSrv = await globalConst.apiSrvCurrent();
                    string uri = $"{apiSrv}/api/programm/byName/{Uri.EscapeDataString(name)}";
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
                                    var tData = JsonConvert.DeserializeObject<db.programm>(data);
                                    await Task.Delay(200);
                                    return tData;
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
                /// Lists every program. An empty JSON array gives an empty list rather than null,
                /// so callers can tell no records apart from a failed call.
                /// </summary>
                public static async Task<List<db.programm>?> all(string authString)
                {
                    var apiSrv = await globalConst.apiSrvCurrent();
                    var uri = $"{apiSrv}/api/programm/{authString}";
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
                                    return JsonConvert.DeserializeObject<List<db.programm>>(data);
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
            /// <summary>
            /// Sends records to the API as JSON bodies serialized by System.Net.Http.Json, while
            /// responses are parsed with Newtonsoft.Json.
            /// </summary>
            public class putData
            {
                public static async Task putNew(db.programm inc, string authString)
                {
                    try
                    {
                        using HttpClient client = new HttpClient();
                        string apiSrv = await globalConst.apiSrvCurrent();
                        string uri = $"{apiSrv}/api/programm/{inc},{authString}";
                        using var r = await client.PostAsJsonAsync(uri, inc);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                }
                /// <summary>
                /// Sends inc with PUT to the modify endpoint and returns the record parsed from the
                /// response body, or null when that body is empty. There is no catch here, so a
                /// failed request reaches the caller as an exception.
                /// </summary>
                public static async Task<db.programm?> putModifyAsync(db.programm inc, string authString)
                {
                    using HttpClient client = new HttpClient();
                    string apiSrv = await globalConst.apiSrvCurrent();
                    string uri = $"{apiSrv}/api/programm/modify/{inc},{authString}";
                    var res = await client.PutAsJsonAsync(uri, inc);

                    using (HttpContent content = res.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.programm>(data);
                        }
                    }
                    return null;
                }
            }
        }
        public class add
        {
            /// <summary>
            /// Inserts inc in a fresh context and returns the same instance, so any values EF Core
            /// sets on it while saving are visible to the caller.
            /// </summary>
            public static async Task<db.programm?> initNew(db.programm inc)
            {
                model db = new model()
                {
                    programms = { inc }
                };
                await db.SaveChangesAsync();
                return inc;
            }
        }
        public class load
        {
            /// <summary>
            /// First throws InvalidOperationException when no row has this Id, and byIdAsync passes
            /// that exception out when awaited.
            /// </summary>
            private static db.programm byId(long inc)
            {
                model db = new model();
                return db.programms.Where(w => w.Id == inc).First();
            }
            /// <summary>
            /// Runs the synchronous query on a thread-pool thread so the caller does not block
            /// while it executes.
            /// </summary>
            public static async Task<db.programm> byIdAsync(long inc)
            {
                return await Task.Run(() => { return byId(inc); });
            }
            /// <summary>
            /// Matches the name exactly and returns the first match. With duplicate names, which
            /// row comes first is up to the database, since no order is given. It throws when no
            /// row matches.
            /// </summary>
            private static db.programm byName(string inc)
            {
                model db = new model();
                return db.programms.Where(w => w.name == inc).First();
            }
            public static async Task<db.programm> byNameAsync(string inc)
            {
                return await Task.Run(() => { return byName(inc); });
            }
            /// <summary>
            /// Loads the whole table with no filter or order.
            /// </summary>
            private static List<db.programm> all()
            {
                model db = new model();
                return db.programms.ToList();
            }
            public static async Task<List<db.programm>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }
        }
        public class comboBoxs
        {
            /// <summary>
            /// Builds selection entries from the API program list: one entry per distinct name,
            /// keeping the Id of the first record with that name, sorted by name, with a blank
            /// entry of ID "0" placed first. For example, Beta (Id 3), Alpha (Id 5), Beta (Id 9)
            /// give "" (0), Alpha (5), Beta (3).
            /// </summary>
            public static async Task<List<ComboboxItem>?> all(string auth)
            {
                try
                {
                    List<ComboboxItem> ReturnItems = new List<ComboboxItem>();
                    List<db.programm> progs = await api.getData.all(auth);

                    foreach (var prog in progs)
                    {
                        // This scans the entries built so far for each program, so a later record
                        // with a name already seen is dropped.
                        if (ReturnItems.Where(w => w.Value == prog.name).Count() == 0)
                        {
                            var Item = new ComboboxItem();
                            Item.ID = prog.Id;
                            Item.Value = prog.name;
                            ReturnItems.Add(Item);
                        }
                    }
                    // OrderBy is a stable sort and compares the names with the default string
                    // comparer.
                    var SortedList = ReturnItems.OrderBy(O => O.Value).ToList();
                    ReturnItems = (from s in SortedList select s).ToList();
                    var SelectItem = new ComboboxItem();
                    SelectItem.ID = "0";
                    SelectItem.Value = "";
                    // The blank entry is inserted after sorting so it always stays at index 0.
                    ReturnItems.Insert(0, SelectItem);
                    return ReturnItems;
                }
                catch (Exception e)
                {
                    // Any exception ends here and yields null, including the one raised when
                    // api.getData.all returns null and the foreach walks that null list.
                    return null;
                }
            }
        }
    }
}
