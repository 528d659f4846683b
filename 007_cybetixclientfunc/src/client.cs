/*
 * Gives two routes to client records: direct database access through clientModel (add a record,
 * load one by Id or name, or load all) and HTTP calls to the API server, whose base address comes
 * from pLib.globalConst.apiSrvCurrent. The API reads share one HttpClient and deserialize the JSON
 * body with Newtonsoft.Json. When an exception occurs they log it to the console and return null.
 * comboBoxs builds on the API list read to produce a name-sorted, de-duplicated item list with a
 * blank first entry. The synchronous database loaders are exposed through Task.Run wrappers that
 * run their queries on the thread pool.
 */
using cybetix.client.db;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System;
using pLib;
using System.Net.Http.Json;
using cybetix.tools;
using Microsoft.EntityFrameworkCore;
using cybetix.tools.cB;

namespace cybetix.client.func {
    public class client
    {
        #region add
        /// <summary>
        /// Добавить клиента
        /// </summary>
        public static async Task<db.client> add(db.client inc) {
            var db = new clientModel();
            db.clients.Add(inc);
            await db.SaveChangesAsync();

            return inc;
        }
        #endregion
        #region Classes
        #region Class api
        public class api
        {
            /// <summary>
            /// A single HttpClient kept for the process and reused by every getData request; putNew
            /// creates its own instead.
            /// </summary>
            private static readonly HttpClient sharedHttp = new();
            #region Class getData
            public class getData
            {
                #region method
                /// <summary>
                /// Выдача списка клиентов из API сервера
                /// </summary>
                public static async Task<List<db.client>> all(string authString) {
                    // The URL is the current API base, a fixed path and the auth string as the
                    // last segment; apiSrvCurrent is awaited outside the try, so its failures
                    // reach the caller instead of being logged.
                    string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/all/" + authString;
                    try {
                        using HttpResponseMessage res = await sharedHttp.GetAsync(url);
                        // Every getData call waits a fixed 300 ms after the response arrives,
                        // before reading the body.
                        await Task.Delay(300);
                        using HttpContent content = res.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null) {
                            // The body is deserialized whatever the status code; the caller must
                            // handle a null result here as well as the null returned after an
                            // exception.
                            var post = Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.client>>(data);
                            return post;
                        }

                    } catch (Exception ex) {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Выдача клиента по имени из API сервера
                /// </summary>
                public static async Task<db.client> byName(string name, string authString) {
                    string url;
                    // The name and the auth string share one path segment, split by a comma, so
                    // the name is escaped with Uri.EscapeDataString; for example "A, B" becomes
                    // "A%2C%20B", and its own comma cannot be mistaken for the separator. The auth
                    // string is appended unescaped.
                    url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/byName/" + Uri.EscapeDataString(name) + "," + authString;
                    try {
                        using HttpResponseMessage res = await sharedHttp.GetAsync(url);
                        await Task.Delay(300);
                        using HttpContent content = res.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null) {
                            var post = Newtonsoft.Json.JsonConvert.DeserializeObject<db.client>(data);
                            return post;
                        }

                    } catch (Exception ex) {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }

                /// <summary>
                /// Вывод клиента по ID из API
                /// </summary>
                public static async Task<db.client> getClient(long Id, string authString) {
                    string url;
                    // Same pattern as byName with the numeric Id in place of the name, giving
                    // ".../api/client/42,<auth>" for Id 42.
                    url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/" + Id.ToString() + "," + authString;
                    try {
                        using HttpResponseMessage res = await sharedHttp.GetAsync(url);
                        await Task.Delay(300);
                        using HttpContent content = res.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null) {
                            var post = Newtonsoft.Json.JsonConvert.DeserializeObject<db.client>(data);
                            return post;
                        }

                    } catch (Exception ex) {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                #endregion
            }
            #endregion
            #region Class putData
            public class putData
            {
                #region method
                /// <summary>
                /// Добавление сведений о новом клиенте API
                /// </summary>
                public static async void putNew(db.client inc, string authString) {
                    // The method is declared async void, so callers cannot await it or see its
                    // outcome; every failure, including a non-success status raised by
                    // EnsureSuccessStatusCode, ends in the catch and is only written to the
                    // console.
                    HttpClient client = new();
                    string url;
                    try {
                        // The ToString() text of inc forms a path segment, and a null inc gives an
                        // empty segment; the same object is also sent as the JSON body.
                        url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/" + inc?.ToString() + "," + authString;
                        using HttpResponseMessage res = await client.PostAsJsonAsync(url, inc);
                        res.EnsureSuccessStatusCode();
                    } catch (Exception ex) {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                }
                #endregion
            }
            #endregion
        }
        #endregion
        #region Class load
        public class load
        {
            #region private
            /// <summary>
            /// Загрузка клиента по ID
            /// </summary>
            /// <param name="inc"> ID клиента</param>
            /// <returns> Данные о клиенте</returns>
            private static db.client byId(long inc) {
                // Queries with a new context and returns the first row whose Id matches, or null
                // when none does.
                clientModel db = new clientModel();
                var d = from w in db.clients where w.Id == inc select w;
                return d.FirstOrDefault();
            }

            /// <summary>
            /// Загрузка клиента по ID
            /// </summary>
            /// <param name="inc"> ID клиента</param>
            /// <returns> Данные о клиенте</returns>
            public static async Task<db.client> byIdAsync(long inc) {
                // Runs the synchronous query on a thread-pool thread so the caller's thread is not
                // blocked; the other public async loaders use the same wrapper.
                return await Task.Run(() => {
                    return byId(inc);
                });

            }
            #endregion
            #region private
            /// <summary>
            /// Загрузка клиента по имени
            /// </summary>
            /// <param name="incName"> Имя клиента</param>
            /// <returns> Данные о клиенте</returns>
            private static db.client byName(string incName) {
                clientModel db = new clientModel();
                // Uses an exact equality match as the database compares strings and takes only the
                // first match, so duplicate names yield just one record.
                var d = from w in db.clients where w.name == incName select w;
                return d.FirstOrDefault();
            }

            /// <summary>
            /// Загрузка клиента по имени
            /// </summary>
            /// <param name="incName"> Имя клиента</param>
            /// <returns> Данные о клиенте</returns>
            public static async Task<db.client> byNameAsync(string incName) {
                return await Task.Run(() => {
                    return byName(incName);
                });

            }
            #endregion
            #region private
            /// <summary>
            /// Загрузка всех клиентов 
            /// <br>
            /// </br>
            /// </summary>
            /// <returns> Данные о клиентах </returns>
            private static List<db.client> all() {
                clientModel db = new clientModel();
                // Loads the entire clients table into one list.
                return db.clients.ToList();
            }

            /// <summary>
            /// Загрузка всех клиентов 
            /// <br>
            /// </br>
            /// </summary>
            /// <returns> Данные о клиентах </returns>
            public static async Task<List<db.client>> allAsync() {
                return await Task.Run(() => {
                    return all();
                });

            }
            #endregion
        }
        #endregion
        #region Class comboBoxs
        public class comboBoxs
        {
            /// <summary>
            /// Turns the API client list into combo box items: one per distinct name, sorted by
            /// name, with a blank item of ID "0" placed first.
            /// </summary>
            public static async Task<List<ComboboxItem>> all(string authString) {
                try {
                    List<ComboboxItem> inc = new List<ComboboxItem>();
                    // A null list from the API makes this foreach throw, and the catch below turns
                    // that into a null result.
                    foreach (var c in await api.getData.all(authString)) {
                        // Keeps the first client seen for each name, along with its Id; with input
                        // {5,"B"},{3,"A"},{7,"B"} the list holds {5,"B"},{3,"A"}.
                        if (inc.Where(w => w.Value == c.name).Count() == 0) {
                            ComboboxItem a = new ComboboxItem();
                            a.ID = c.Id;
                            a.Value = c.name;
                            inc.Add(a);
                        }
                    }
                    // Sorting after de-duplication turns the example into {3,"A"},{5,"B"}.
                    var sortedlist = inc.OrderBy(O => O.Value);
                    inc = sortedlist.Select(s => s).ToList();


                    ComboboxItem n = new ComboboxItem();
                    n.ID = "0";
                    n.Value = "";
                    // The blank entry is inserted after sorting so it stays at index 0, giving "",
                    // "A", "B" for the example.
                    inc.Insert(0, n);

                    return inc;
                } catch (Exception) {

                    return null;
                }
            }
        }
        #endregion
        #endregion
    }
}
