/*
 * Payment documents of type db.bankBillDocument get the same two access paths as bank bills: api
 * classes go through the web service chosen by globalConst.apiSrvCurrent, while add and load use
 * the model database context directly. Web reads and deletes log exceptions to the console and
 * return null, create and modify throw to the caller, and every reply body is parsed with
 * Newtonsoft.Json. haveThat sends a whole document as JSON in the URL, and load.byManOrderId
 * selects documents by their bankBillId. Grid row classes supply column headers for showing
 * documents.
 */
using accounting.db;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using cybetix.client.db.owdb;
using System.Net.Http;
using System.Net.Http.Json;

namespace accounting.func
{
    public class bankBillDocument
    {
        public bankBillDocument() { }
        /// <summary>
        /// Stateless wrappers over the document routes. Each method makes its own HttpClient and
        /// resolves the server anew before sending.
        /// </summary>
        public class api
        {
            public api() { }
            public class getData
            {
                /// <summary>
                /// The route is /api/accounting/bankBillDocument/byId/ followed by the id, a comma
                /// and authString, so id 7 gives 7 then the comma. Any reply body is deserialized
                /// regardless of status, and a parse failure ends in the catch as null.
                /// </summary>
                public static async Task<db.bankBillDocument> byId(long id, string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/byId/" + id.ToString()+","+ authString;
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(url);

                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            // An empty body passes this check as an empty string, and the
                            // deserializer then returns null for it.
                            if (result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBillDocument>(result);
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        // Transport errors are logged here. So is an empty server address, which
                        // leaves HttpClient a relative URI it refuses.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }
                    return null;
                }
                /// <summary>
                /// Puts the whole document, as escaped JSON, into the URL before the comma and the
                /// auth string. A null argument sends JSON null. The request is a GET with no body.
                /// </summary>
                public static async Task<db.bankBillDocument> haveThat(db.bankBillDocument document, string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/haveThat/" + Uri.EscapeDataString(Newtonsoft.Json.JsonConvert.SerializeObject(document))+","+ authString;
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(url);

                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBillDocument>(result);
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }
                    return null;
                }
                /// <summary>
                /// Returns the whole document list, or null on any failure. An empty JSON array
                /// still gives an empty list.
                /// </summary>
                public static async Task<List<db.bankBillDocument>> all(string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/all/" + authString;
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(url);

                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.bankBillDocument>>(result);
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }
                    return null;
                }

                /// <summary>
                /// Sends no count in the URL, so only the route name differs from all.
                /// </summary>
                public static async Task<List<db.bankBillDocument>> take100(string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/take100/" + authString;
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(url);

                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.bankBillDocument>>(result);
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }
                    return null;
                }

                /// <summary>
                /// takeCount is written as text into the path: 50 gives take/50, then a comma and
                /// authString. Values are not checked here.
                /// </summary>
                public static async Task<List<db.bankBillDocument>> take(int takeCount, string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/take/" + takeCount.ToString() + "," + authString;
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(url);

                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.bankBillDocument>>(result);
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }
                    return null;
                }

                /// <summary>
                /// Passes value to the all/byManOrder route. Compare load.byManOrderId, which
                /// filters on bankBillId in the database.
                /// </summary>
                public static async Task<List<db.bankBillDocument>> byManOrderId(long value, string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/all/byManOrder/" + value.ToString() + "," + authString;
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(url);

                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.bankBillDocument>>(result);
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }
                    return null;
                }
            }
            /// <summary>
            /// No try/catch here: an unreachable or empty server, an error status, or a reply that
            /// does not parse, raises an exception in the caller.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// POSTs inc as JSON through System.Net.Http.Json and also appends inc?.ToString()
                /// to the URL. The reply is read with Newtonsoft and returned as a new object, and
                /// inc is not updated from it.
                /// </summary>
                public static async Task<db.bankBillDocument> putNewAsync(db.bankBillDocument inc, string authString)
                {
                    HttpClient httpClient = new HttpClient();
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/new/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage response = null;
                    response = await httpClient.PostAsJsonAsync<db.bankBillDocument>(url, inc);
                    response.EnsureSuccessStatusCode();

                    using (var content = response.Content)
                    {
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBillDocument>(result);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Sends a PUT to the modify route, using the same body and URL layout as
                /// putNewAsync. The server's reply is in the returned object, not in inc.
                /// </summary>
                public static async Task<db.bankBillDocument> putModifyAsync(db.bankBillDocument inc, string authString)
                {
                    HttpClient httpClient = new HttpClient();
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/modify/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage response = null;
                    response = await httpClient.PutAsJsonAsync<db.bankBillDocument>(url, inc);
                    response.EnsureSuccessStatusCode();

                    using (var content = response.Content)
                    {
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBillDocument>(result);
                        }
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Sends DELETE for id inc and deserializes the reply into a document. It gives
                /// null when the body is empty or the call fails.
                /// </summary>
                public static async Task<db.bankBillDocument> init(long inc, string authString)
                {
                    HttpClient httpClient = new HttpClient();
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBillDocument/delete/byId/" + inc.ToString() + "," + authString;

                    try
                    {
                        using var res = await httpClient.DeleteAsync(url);
                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBillDocument>(result);
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }

                    return null;
                }
            }
        }
        /// <summary>
        /// Inserts without going through the web service.
        /// </summary>
        public class add
        {
            /// <summary>
            /// A new context tracks inc as Added through the bankBillDocuments initializer, and
            /// SaveChangesAsync writes it. Any store-generated key is copied back onto inc before
            /// it is returned.
            /// </summary>
            public async static Task<db.bankBillDocument> initAsync(db.bankBillDocument inc)
            {
                var db = new model()
                {
                    bankBillDocuments = { inc },
                };

                await db.SaveChangesAsync();

                return inc;
            }
        }
        /// <summary>
        /// Each method opens a fresh context, so later edits to the returned entities are not
        /// saved.
        /// </summary>
        public class load
        {
            /// <summary>
            /// Synchronous full-table read, reached only through allAsync.
            /// </summary>
            private static List<db.bankBillDocument> all()
            {
                var db = new model();
                return db.bankBillDocuments.ToList();
            }
            public async static Task<List<db.bankBillDocument>> allAsync()
            {
                // Task.Run keeps the blocking ToList off the awaiting thread.
                return await Task<List<db.bankBillDocument>>.Run(() => {
                    return all();
                });

                
            }
            public async static Task<List<db.bankBillDocument>> take100Async() 
            {
                // Orders by Id descending before Take, so it returns the 100 highest ids. With
                // only 30 rows it returns all 30.
                return await new model().bankBillDocuments.OrderByDescending(ob => ob.Id).Take(100).ToListAsync(); 
            }
            public async static Task<List<db.bankBillDocument>> take(int takeCount)
            {
                // Same as take100Async, with the limit supplied by the caller.
                return await new model().bankBillDocuments.OrderByDescending(ob => ob.Id).Take(takeCount).ToListAsync();
            }
            public static db.bankBillDocument byId(long incId)
            {
                var db = new model();
                // Returns null when the Id is absent, and blocks until the query finishes.
                return db.bankBillDocuments.Where(w => w.Id == incId).FirstOrDefault();
            }
            public async static Task<db.bankBillDocument> byIdAsync(long incId)
            {
                // Thread-pool wrapper over byId with the same result.
                return await Task<db.bankBillDocument>.Run(() => {
                    return byId(incId);
                });
            }
            public async static Task<List<db.bankBillDocument>> byManOrderId(long incBankBillId)
            {
                // Despite the method name, the filter compares bankBillId. It returns every
                // document whose bankBillId equals the argument, in database order, or an empty
                // list.
                return await new model().bankBillDocuments.Where(w => w.bankBillId == incBankBillId).ToListAsync();
            }
        }


        /// <summary>
        /// Rows for grids. DisplayName supplies column headers, and nothing here maps from
        /// db.bankBillDocument.
        /// </summary>
        public class dataGridView
        {
            public dataGridView() { }
            /// <summary>
            /// Holds Id, contrgant and a double value.
            /// </summary>
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Контрагент")]
                public string contrgant { get; set; }
                [DisplayName("Сумма")]
                public double value { get; set; }
            }
            /// <summary>
            /// Same as main with an added title column.
            /// </summary>
            public class mainNewForManager
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Контрагент")]
                public string contrgant { get; set; }
                [DisplayName("Сумма")]
                public double value { get; set; }
                [DisplayName("Назначение")]
                public string title { get; set; }
            }
            /// <summary>
            /// Same columns as bankBill's report row.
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
