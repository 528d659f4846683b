/*
 * Gives client-side access to the service records assigned to clients. The nested api classes call
 * web routes under apiSrvCurrent() and deserialize the replies into itLib.db.clientService. The
 * add and load classes use a fresh model2 Entity Framework context on each call, with no shared
 * tracking. Each api route ends in one segment made of an id or the record's text, a comma, and
 * authString. Reads and deletes print errors and return null, while the put calls throw. comboBoxs
 * derives a sorted, de-duplicated type list, and dataGridView holds captioned grid rows.
 */
using itLib.db;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.prosody.db;
using cybetix.tools;
using cybetix.tools.cB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using static itLib.globalConst;
using static System.Net.Mime.MediaTypeNames;

namespace itLib.func
{
    /// <summary>
    /// Stateless container: each call stands alone and no setup call is needed first.
    /// </summary>
    public class clientService
    {

        /// <summary>
        /// Every method creates its own HttpClient, concatenates a URL from apiSrvCurrent() and a
        /// route, and parses the reply with Newtonsoft.Json.
        /// </summary>
        public class api
        {
            public class getData
            {

                /// <summary>
                /// Reads one service record. For id 7 the URL is apiSrvCurrent() +
                /// "/api/clientService/byId/7," followed by authString. A reply holding JSON null
                /// or one that fails to parse both end with a null result, the second by way of the
                /// catch.
                /// </summary>
                public static async Task<itLib.db.clientService> byId(long id, string authString)
                {
                    string url = apiSrvCurrent() + "/api/clientService/byId/" + id + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<itLib.db.clientService>(data);
                            }
                            //------------
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures of every kind are printed to the console only. Execution then
                        // continues to the final return null.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;

                }

                /// <summary>
                /// Uses the byClientId route and expects a JSON array. An empty array comes back as
                /// an empty list, while a logged failure comes back as null.
                /// </summary>
                public static async Task<List<itLib.db.clientService>> byClientId(long id, string authString)
                {
                    string url = apiSrvCurrent() + "/api/clientService/byClientId/" + id + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.clientService>>(data);
                            }
                            //------------
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;
                }

                /// <summary>
                /// With no id, authString is appended straight after "/all/". The combo box builder
                /// below is fed by this call.
                /// </summary>
                public static async Task<List<itLib.db.clientService>> all(string authString)
                {
                    string url = apiSrvCurrent() + "/api/clientService/all/" + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.clientService>>(data);
                            }
                            //------------
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;
                }

                /// <summary>
                /// Follows the take100 route. The database version, load.take100Async, returns the
                /// 100 highest-Id rows.
                /// </summary>
                public static async Task<List<itLib.db.clientService>> take100(string authString)
                {
                    string url = apiSrvCurrent() + "/api/clientService/take100/" + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.clientService>>(data);
                            }
                            //------------
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;
                }
            }
            /// <summary>
            /// These methods have no catch, so network errors and unparsable replies surface as
            /// exceptions in the caller.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// Posts inc as JSON and reads the server's reply into a new object. The path also
                /// embeds inc's ToString text, which is empty when inc is null, before the comma
                /// and authString. Values the server sets appear only on the returned object, not
                /// on inc.
                /// </summary>
                public static async Task<itLib.db.clientService> putNewAsync(itLib.db.clientService inc, string authString)
                {
                    var httpClient = new HttpClient();
                    string url = apiSrvCurrent() + "/api/clientService/new/" + inc?.ToString() + "," + authString;
                    //---------------
                    var response = await httpClient.PostAsJsonAsync(url, inc);
                    using (var content = response.Content)
                    {
                        //------------
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<itLib.db.clientService>(data);
                        }
                        //------------
                    }
                    return null;
                }

                /// <summary>
                /// Sends an HTTP PUT to the modify route and returns the server's version of the
                /// record. inc itself is left untouched.
                /// </summary>
                public static async Task<itLib.db.clientService> putModifyAsync(itLib.db.clientService inc, string authString)
                {
                    var httpClient = new HttpClient();
                    string url = apiSrvCurrent() + "/api/clientService/modify/" + inc?.ToString() + "," + authString;
                    //---------------
                    var response = await httpClient.PutAsJsonAsync(url, inc);
                    using (var content = response.Content)
                    {
                        //------------
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<itLib.db.clientService>(data);
                        }
                        //------------
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Issues an HTTP DELETE against ".../delete/byId/{inc}," plus authString and
                /// parses any record JSON in the reply. Errors are logged and the result is null.
                /// </summary>
                public static async Task<itLib.db.clientService> init(long inc, string authString)
                {
                    var httpClient = new HttpClient();
                    string url = apiSrvCurrent() + "/api/clientService/delete/byId/" + inc + "," + authString;
                    //---------------------
                    try
                    {
                        using (var response = await httpClient.DeleteAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<itLib.db.clientService>(data);
                            }
                            //------------
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;
                }
            }
        }

        public class add
        {
            /// <summary>
            /// Inserts through a new model2 context, bypassing the API entirely. On save EF Core
            /// writes store-generated values back into inc, which is then returned as the same
            /// instance. Save errors propagate to the caller.
            /// </summary>
            public static async Task<itLib.db.clientService> initAsync(itLib.db.clientService inc)
            {
                model2 db = new();
                //----------
                db.clientServices.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }
        }

        public class load
        {
            /// <summary>
            /// Loads every row synchronously. Outside callers reach it through allAsync.
            /// </summary>
            private static List<itLib.db.clientService> all()
            {
                model2 db = new();
                return db.clientServices.ToList();
            }
            /// <summary>
            /// Task.Run moves the blocking full-table read onto the thread pool so the caller can
            /// await it.
            /// </summary>
            public static async Task<List<itLib.db.clientService>> allAsync()
            {
                return await Task.Run(() =>
                {
                    return all();
                });
            }


            /// <summary>
            /// Sorting by Id descending before Take(100) yields the 100 largest Ids, largest first.
            /// If the table has fewer rows, all of them are returned.
            /// </summary>
            public static async Task<List<itLib.db.clientService>> take100Async()
            {
                model2 db = new();
                return await db.clientServices.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }

            /// <summary>
            /// Filters by clientId in SQL. No matches give an empty list rather than null.
            /// </summary>
            public static async Task<List<itLib.db.clientService>> byClientId(long clientId)
            {
                model2 db = new();
                return await db.clientServices.Where(w => w.clientId == clientId)
                    .ToListAsync();
            }

            /// <summary>
            /// Returns null if no row has incId.
            /// </summary>
            public static itLib.db.clientService byId(long incId)
            {
                model2 db = new();
                return db.clientServices.Where(w => w.Id == incId).FirstOrDefault();
            }
            /// <summary>
            /// Awaitable wrapper that runs byId on a pool thread.
            /// </summary>
            public static async Task<itLib.db.clientService> byIdAsync(long incId)
            {
                return await Task.Run(() => { return byId(incId); });
            }
        }

        public class comboBoxs
        {
            /// <summary>
            /// Produces the type picker list: distinct types sorted by text, with an empty entry
            /// first.
            /// </summary>
            public static async Task<List<ComboboxItem>> allTypes(string authString)
            {
                try
                {
                    var inc = new List<ComboboxItem>();
                    // No null check guards this loop. If the API call yields null, foreach throws
                    // and the catch returns null, whereas the clientServer version returns an
                    // empty list in that case.
                    foreach (var a in await api.getData.all(authString))
                    {
                        // The first record found for each type supplies the item ID. Records (Id
                        // 4, "Backup"), (Id 9, "Backup") and (Id 2, "Mail") give Backup with ID 4
                        // and Mail with ID 2.
                        if (inc.Where(w => w.Value == a.type).Count() == 0) { inc.Add(new ComboboxItem { ID = a.Id, Value = a.type }); }
                    }
                    // Sorts ascending by Value: Backup, Mail.
                    var res = from O in inc orderby O.Value select O;
                    inc = res.Select(s => s).ToList();
                    //-------------
                    var item = new ComboboxItem();
                    item.ID = "0";
                    item.Value = "";
                    // The blank entry with ID "0" is added after sorting so that it stays first,
                    // giving "", Backup, Mail.
                    inc.Insert(0, item);
                    return inc;
                }
                catch (Exception) { return null; }
            }
        }

        /// <summary>
        /// Grid row shapes whose DisplayName attributes set the Russian column headers that bound
        /// grids display.
        /// </summary>
        public class dataGridView
        {
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Название")]
                public string name { get; set; }
                [DisplayName("Комментарий")]
                public string comment { get; set; }
                [DisplayName("Производитель")]
                public string manufacturer { get; set; }
                [DisplayName("Тип")]
                public string type { get; set; }
                /// <summary>
                /// The dt value appears under the creation-date header.
                /// </summary>
                [DisplayName("Дата создания")]
                public DateTime dt { get; set; }
            }

            /// <summary>
            /// This shape's headers name photo type, order, counterparty and photo upload date.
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
    }
}
