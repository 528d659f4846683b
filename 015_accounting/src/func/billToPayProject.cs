/*
 * Reads and writes bill-payment project records in two ways. The nested api classes call the web
 * service over HTTP, building each URL from globalConst.apiSrvCurrent() with the arguments and the
 * auth string joined by commas in the last path segment. The load and add classes instead query
 * the database through a new model context on every call. The read and delete calls catch
 * exceptions, write them to the console and return null, while the put calls let exceptions reach
 * the caller. comboBox builds drop-down lists on top of the api readers, optionally limited by a
 * user's entries from billToPayProjectSecSet and by client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

using Microsoft.EntityFrameworkCore;

using Newtonsoft.Json;

using cybetix.client.db;

using cybetix.tools.reply;

using cybetix.client.func;

using System.ComponentModel;

using cybetix.tools.cB;


namespace accounting.func
{
    public class billToPayProject
    {


        public class api
        {
            private static readonly HttpClient sharedHttpClient = new HttpClient();

            public class getData
            {
                /// <summary>
                /// Sends a GET to .../byId/{id},{authString}, so id 42 gives a last segment of
                /// "42," followed by the auth string, and turns the JSON body into a project. A
                /// body of JSON null gives null. A failed request or a body that makes
                /// deserialisation throw also gives null, after the exception is written to the
                /// console.
                /// </summary>
                public async static Task<accounting.db.billToPayProject> byId(long id, string authString)
                {

                    String st_apiQuery = "";
                    st_apiQuery = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProject/byId/" + id.ToString() + "," + authString;

                    try
                    {
                        // The body is read whatever the HTTP status, so an error page goes
                        // straight into the deserialiser and ends in the catch below.
                        using var response = await sharedHttpClient.GetAsync(st_apiQuery);
                        using HttpContent content = response.Content;
                        var res = await content.ReadAsStringAsync();
                        if (res != null)
                        {
                            var oDB = JsonConvert.DeserializeObject<accounting.db.billToPayProject>(res);
                            return oDB;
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
                /// The name goes into the URL escaped, so the last segment reads
                /// name,clientId,authString.
                /// </summary>
                public async static Task<accounting.db.billToPayProject> byName(string name, long clientId, string authString)
                {

                    String st_apiQuery = "";
                    st_apiQuery = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProject/byName/" + Uri.EscapeDataString(name ?? "") + "," + clientId.ToString() +"," + authString;

                    try
                    {
                        using var response = await sharedHttpClient.GetAsync(st_apiQuery);
                        using HttpContent content = response.Content;
                        var res = await content.ReadAsStringAsync();
                        if (res != null)
                        {
                            var oDB = JsonConvert.DeserializeObject<accounting.db.billToPayProject>(res);
                            return oDB;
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
                /// Fetches every project as a list. When anything fails it returns null rather than
                /// an empty list, and callers such as comboBox.allProjects(string) rely on their
                /// own catch for that case.
                /// </summary>
                public async static Task<List<accounting.db.billToPayProject>> all(string authString)
                {

                    String st_apiQuery = "";
                    st_apiQuery = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProject/all/" + authString;

                    try
                    {
                        using var response = await sharedHttpClient.GetAsync(st_apiQuery);
                        using HttpContent content = response.Content;
                        var res = await content.ReadAsStringAsync();
                        if (res != null)
                        {
                            var oDB = JsonConvert.DeserializeObject<List<accounting.db.billToPayProject>>(res);
                            return oDB;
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
                /// Same as take with a fixed count. The service decides which 100 rows come back.
                /// </summary>
                public async static Task<List<accounting.db.billToPayProject>> take100(string authString)
                {
                    String st_apiQuery = "";
                    st_apiQuery = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProject/take100/" + authString;

                    try
                    {
                        using var response = await sharedHttpClient.GetAsync(st_apiQuery);
                        using HttpContent content = response.Content;
                        var res = await content.ReadAsStringAsync();
                        if (res != null)
                        {
                            var oDB = JsonConvert.DeserializeObject<List<accounting.db.billToPayProject>>(res);
                            return oDB;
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
                /// takeCount is sent as the first comma-separated value of the last segment, before
                /// the auth string.
                /// </summary>
                public async static Task<List<accounting.db.billToPayProject>> take(int takeCount, string authString)
                {
                    String st_apiQuery = "";
                    st_apiQuery = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProject/take/" + takeCount.ToString() + "," + authString;

                    try
                    {
                        using var response = await sharedHttpClient.GetAsync(st_apiQuery);
                        using HttpContent content = response.Content;
                        var res = await content.ReadAsStringAsync();
                        if (res != null)
                        {
                            var oDB = JsonConvert.DeserializeObject<List<accounting.db.billToPayProject>>(res);
                            return oDB;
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
                /// Posts the project as JSON and returns the project the service sends back. There
                /// is no try/catch here, so network and JSON errors propagate to the caller. The
                /// URL also carries inc's ToString text, which is empty when inc is null.
                /// </summary>
                public async static Task<accounting.db.billToPayProject> putNewAsync(accounting.db.billToPayProject inc, string authString)
                {

                    var apiQuery = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProject/new/" + inc?.ToString() + "," + authString;
                    var response = await sharedHttpClient.PostAsJsonAsync(apiQuery, inc);
                    using HttpContent content = response.Content;
                    var res = await content.ReadAsStringAsync();
                    if (res != null)
                    {
                        var oDB = JsonConvert.DeserializeObject<accounting.db.billToPayProject>(res);
                        return oDB;
                    }


                    return null;
                }
                /// <summary>
                /// Sends the edited project with PUT, using the same URL scheme and the same error
                /// behaviour as putNewAsync.
                /// </summary>
                public async static Task<accounting.db.billToPayProject> putModifyAsync(accounting.db.billToPayProject inc, string authString)
                {

                    var apiQuery = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProject/modify/" + inc?.ToString() + "," + authString;
                    var response = await sharedHttpClient.PutAsJsonAsync(apiQuery, inc);
                    using HttpContent content = response.Content;
                    var res = await content.ReadAsStringAsync();
                    if (res != null)
                    {
                        var oDB = JsonConvert.DeserializeObject<accounting.db.billToPayProject>(res);
                        return oDB;
                    }


                    return null;
                }
            }
            public class delete
            {

                /// <summary>
                /// Deletes by id with an HTTP DELETE and deserialises whatever project the service
                /// returns in the body. Exceptions are logged and give null.
                /// </summary>
                public async static Task<accounting.db.billToPayProject> init(long inc, string authString)
                {
                    var apiQuery = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProject/delete/byId/" + inc.ToString() + "," + authString;
                    try
                    {
                        using var response = await sharedHttpClient.DeleteAsync(apiQuery);
                        using HttpContent content = response.Content;
                        var res = await content.ReadAsStringAsync();
                        if (res != null)
                        {
                            var oDB = JsonConvert.DeserializeObject<accounting.db.billToPayProject>(res);
                            return oDB;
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
            /// Inserts the entity through a fresh model context and saves at once. It returns the
            /// same instance it was passed, so any values the save writes back to the tracked
            /// entity are visible to the caller.
            /// </summary>
            public async static Task<accounting.db.billToPayProject> initAsync(accounting.db.billToPayProject inc)
            {
                using model db = new model();
                db.billToPayProjects.Add(inc);
                await db.SaveChangesAsync();
                return inc;

            }
        }

        public class load
        {

            /// <summary>
            /// Private synchronous read of the whole table. allAsync is its only caller.
            /// </summary>
            static List<accounting.db.billToPayProject> all()
            {
                using var db = new model();
                return db.billToPayProjects.ToList();
            }
            public async static Task<List<accounting.db.billToPayProject>> allAsync()
            {
                // Runs the blocking query on a thread-pool thread, so an awaiting UI thread is not
                // held up while the table loads.
                return await Task.Run(() =>
                {
                    return all();
                });


            }
            /// <summary>
            /// Sorting by Id descending before Take returns the 100 rows with the highest Ids,
            /// highest first. With fewer rows, the whole table comes back.
            /// </summary>
            public async static Task<List<accounting.db.billToPayProject>> take100Async()
            {
                using var db = new model();
                var res = await
                    db.billToPayProjects
                    .OrderByDescending(ob => ob.Id)
                    .Take(100)
                    .ToListAsync();
                return res;
            }
            /// <summary>
            /// Works like take100Async with a count the caller chooses. For example, takeCount 5
            /// over Ids 1 to 8 returns 8, 7, 6, 5, 4.
            /// </summary>
            public async static Task<List<accounting.db.billToPayProject>> take(int takeCount)
            {
                using var db = new model();
                var res = await
                    db.billToPayProjects
                    .OrderByDescending(ob => ob.Id)
                    .Take(takeCount)
                    .ToListAsync();
                return res;
            }

                /// <summary>
                /// Synchronous lookup by primary key that yields null when no row matches.
                /// byIdAsync wraps it.
                /// </summary>
                public static accounting.db.billToPayProject byId(long incId)
                {
                    accounting.db.billToPayProject ret = null;
                    using var db = new model();
                    var t = db.billToPayProjects.Where(w => w.Id == incId).FirstOrDefault();
                    if (t != null)
                    {
                        ret = t;

                    }
                    return ret;
                }
            /// <summary>
            /// Matches the name exactly across all clients. With several matches, FirstOrDefault
            /// without an ordering leaves the choice of row to the database.
            /// </summary>
            public async static Task<accounting.db.billToPayProject> byName(string inc)
            {
                    accounting.db.billToPayProject ret = null;
                    using var db = new model();
                    var t = await db.billToPayProjects.Where(w => w.name == inc).FirstOrDefaultAsync();
                    if (t != null)
                    {
                        ret = t;

                    }
                return ret;
            }
            /// <summary>
            /// Same as byName(string), but clientId must also match, so the same name under another
            /// client is not returned.
            /// </summary>
            public async static Task<accounting.db.billToPayProject> byName(string inc, long clientId)
            {
                accounting.db.billToPayProject ret = null;
                using var db = new model();
                var t = await db.billToPayProjects.Where(w => w.name == inc && w.clientId== clientId).FirstOrDefaultAsync();
                if (t != null)
                {
                    ret = t;

                }
                return ret;
            }
            public async static Task<accounting.db.billToPayProject> byIdAsync(long incId)
                {
                    // Moves the synchronous byId onto the thread pool.
                    return await Task.Run(() =>
                    {
                        return byId(incId);
                    });


                }

            }
        
        public class dataGridView
        {
            /// <summary>
            /// Row shape for a grid. Each DisplayName becomes the column header text when a list of
            /// these is bound.
            /// </summary>
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Фирма")]
                public string client { get; set; }
                [DisplayName("Проект")]
                public string project { get; set; }
                [DisplayName("Номер")]
                public string billNumber { get; set; }
                [DisplayName("Сумма")]
                public double billtotalCost { get; set; }
                [DisplayName("Контрагент")]
                public string billContragent { get; set; }
                [DisplayName("Комментарий")]
                public string customComment { get; set; }
                [DisplayName("Добавлен")]
                public DateTime dtadded { get; set; }
            }
            /// <summary>
            /// A second row shape with its own set of headers. Nothing in this class fills it.
            /// </summary>
            public class report
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Тип фото")]
                public string type { get; set; }
                [DisplayName("Заказ")]
                public string manOrder { get; set; }
                [DisplayName("Конграгент")]
                public string contragent { get; set; }
                [DisplayName("Дата загрузки фото")]
                public DateTime dt { get; set; }
            }
        }
    /// <summary>
    /// Every overload drops repeated names and keeps the first entry seen. It then sorts the items
    /// by name and puts a blank item with ID "0" at index 0, so the control can show no choice.
    /// </summary>
    public class comboBox
    {
        /// <summary>
        /// Walks the user's entries from billToPayProjectSecSet and fetches each project from the
        /// service, one awaited request at a time. It keeps only projects whose clientId equals
        /// clientId. Any exception, including a lookup that returns null and then fails on
        /// tP.clientId, makes the whole result null instead of a partial list.
        /// </summary>
        public async static Task<List<ComboboxItem>> allProjects(long clientUserId, long clientId, string authString)
        {
            try
            {
                var ret = new List<ComboboxItem>();
                var billToPayProjectSecSet = await accounting.func.billToPayProjectSecSet.api.getData.byClientUser(clientUserId, authString);
                foreach(var w in billToPayProjectSecSet)
                {
                    var tP = await billToPayProject.api.getData.byId(w.billToPayProjectId, authString);
                    if (tP.clientId == clientId)
                    {
                        // Removes repeats by name: if two entries point at projects named "A",
                        // only the first becomes an item.
                        if (ret.Where(w => w.Value == tP.name).Count() == 0)
                        {
                            var t = new ComboboxItem();
                            t.ID = tP.Id;
                            t.Value = tP.name;
                            ret.Add(t);
                        }
                    }
                }
                // Worked case: kept names B and A become A, B here, and the insert below then
                // yields "", A, B.
                ret = ret.OrderBy(O => O.Value).Select(s => s).ToList();
                var tt = new ComboboxItem();
                tt.ID = "0";
                tt.Value = "";
                ret.Insert(0, tt);
    
                return ret;
            }
            catch (Exception ex) { return null; }
        }
        /// <summary>
        /// Same as the overload above but without the client filter, so the user's projects from
        /// every client appear.
        /// </summary>
        public async static Task<List<ComboboxItem>> allProjects(long clientUserId, string authString)
        {
            try
            {
                var ret = new List<ComboboxItem>();
                var billToPayProjectSecSet = await accounting.func.billToPayProjectSecSet.api.getData.byClientUser(clientUserId, authString);
                foreach (var w in billToPayProjectSecSet)
                {
                    var tP = await billToPayProject.api.getData.byId(w.billToPayProjectId, authString);

                    if (ret.Where(w => w.Value == tP.name).Count() == 0)
                    {
                        var t = new ComboboxItem();
                        t.ID = tP.Id;
                        t.Value = tP.name;
                        ret.Add(t);
                    }
                    
                }
                ret = ret.OrderBy(O => O.Value).Select(s => s).ToList();
                var tt = new ComboboxItem();
                tt.ID = "0";
                tt.Value = "";
                ret.Insert(0, tt);

                return ret;
            }
            catch (Exception ex) { return null; }
        }
        /// <summary>
        /// Lists every project from the service, not limited to a user's entries. The item ID is the
        /// project's own Id, as in the overloads above.
        /// </summary>
        public async static Task<List<ComboboxItem>> allProjects(string authString)
        {
            try
            {
                var ret = new List<ComboboxItem>();
                // A null list from api.getData.all makes the foreach throw, and the catch turns
                // that into a null result.
                var billToPayProjects = await api.getData.all(authString);
                foreach (var q in billToPayProjects)
                {
                    if (ret.Where(w => w.Value == q.name).Count() == 0)
                    {
                        var t = new ComboboxItem();
                        t.ID = q.Id;
                        t.Value = q.name;
                        ret.Add(t);
                    }
                }
                ret = ret.OrderBy(O => O.Value).Select(s => s).ToList();
                var tt = new ComboboxItem();
                tt.ID = "0";
                tt.Value = "";
                ret.Insert(0, tt);

                return ret;
            }
            catch (Exception ex) { return null; }
        }
    }
}
}
