/*
 * Reads, creates, changes and deletes client office-equipment records, either through the web
 * service with JSON over HttpClient or directly through a new model2 context per call. The api
 * methods put the key or record text and the credential into the URL path under
 * globalConst.apiSrvCurrent(). Read and delete methods print exceptions and return null, while the
 * put methods let them reach the caller. comboBoxs.allTypes builds its dropdown list from
 * api.getData.all, so the list reflects whatever the service returns. dataGridView supplies grid
 * row models whose column headers come from DisplayName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using itLib.db;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.tools;
using cybetix.tools.cB;

namespace itLib.func
{
    /// <summary>
    /// The simple name clientOrgTech refers to this class throughout its body, so the entity type
    /// is always written with the global::itLib.db prefix.
    /// </summary>
    public class clientOrgTech
    {
        public class api
        {
            #region getData
            public class getData
            {
                private static readonly HttpClient client = new HttpClient();

                /// <summary>
                /// For id 7 and authString "abc" the request goes to base +
                /// "/api/clientOrgTech/byId/7,abc". The reply body is parsed into one equipment
                /// record, and any exception is printed and turned into null.
                /// </summary>
                public static async Task<global::itLib.db.clientOrgTech?> byId(long id, string authString)
                {
                    String q = globalConst.apiSrvCurrent() + "/api/clientOrgTech/byId/" + id.ToString() + "," + authString;
                    try
                    {
                        using var res = await client.GetAsync(q);
                        using HttpContent content = res.Content;

                        var s = await content.ReadAsStringAsync();

                        if (s != null) return JsonConvert.DeserializeObject<global::itLib.db.clientOrgTech>(s);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Lists all equipment of one client as a JSON array; null results and exception
                /// handling follow byId.
                /// </summary>
                public static async Task<List<global::itLib.db.clientOrgTech>?> byClientId(long id, string authString)
                {
                    String q = globalConst.apiSrvCurrent() + "/api/clientOrgTech/byClientId/" + id.ToString() + "," + authString;
                    try
                    {
                        using var res = await client.GetAsync(q);
                        using HttpContent content = res.Content;
                        var s = await content.ReadAsStringAsync();

                        if (s != null)
                            return JsonConvert.DeserializeObject<List<global::itLib.db.clientOrgTech>>(s);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Returns the service's full equipment list. allTypes below depends on this
                /// result, so a null here gives an empty dropdown list.
                /// </summary>
                public static async Task<List<global::itLib.db.clientOrgTech>?> all(string authString)
                {
                    String q = globalConst.apiSrvCurrent() + "/api/clientOrgTech/all/" + authString;
                    try
                    {
                        using var res = await client.GetAsync(q);
                        using HttpContent content = res.Content;

                        var s = await content.ReadAsStringAsync();
                        if (s != null)
                            return JsonConvert.DeserializeObject<List<global::itLib.db.clientOrgTech>>(s);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Parses whatever array the take100 path returns; the service decides how many
                /// rows it holds.
                /// </summary>
                public static async Task<List<global::itLib.db.clientOrgTech>?> take100(string authString)
                {
                    String q = globalConst.apiSrvCurrent() + "/api/clientOrgTech/take100/" + authString;
                    try
                    {
                        using var res = await client.GetAsync(q);
                        using HttpContent content = res.Content;

                        var s = await content.ReadAsStringAsync();
                        if (s != null)
                            return JsonConvert.DeserializeObject<List<global::itLib.db.clientOrgTech>>(s);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
            }
            #endregion
            #region putData
            public class putData
            {
                /// <summary>
                /// Posts inc as JSON and also writes inc.ToString() and the credential into the
                /// path. Nothing is caught here, so a failed request or an unparsable reply throws
                /// to the caller.
                /// </summary>
                public static async Task<global::itLib.db.clientOrgTech?> putNewAsync(global::itLib.db.clientOrgTech inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    String q = globalConst.apiSrvCurrent() + "/api/clientOrgTech/new/" + inc?.ToString() + "," + authString;
                    using HttpResponseMessage response = await httpClient.PostAsJsonAsync(
            requestUri: q,
            value: inc);
                    using HttpContent content = response.Content;

                    string? s = await content.ReadAsStringAsync();
                    if (s != null)
                        return JsonConvert.DeserializeObject<global::itLib.db.clientOrgTech>(s);

                    return null;
                }
                /// <summary>
                /// Sends the record with HTTP PUT to the modify path and returns the record parsed
                /// from the reply; exceptions are not caught.
                /// </summary>
                public static async Task<global::itLib.db.clientOrgTech?> putModifyAsync(global::itLib.db.clientOrgTech inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    String q = globalConst.apiSrvCurrent() + "/api/clientOrgTech/modify/" + inc?.ToString() + "," + authString;
                    using HttpResponseMessage response = await httpClient.PutAsJsonAsync(
            requestUri: q,
            value: inc);
                    using HttpContent content = response.Content;

                    string? s = await content.ReadAsStringAsync();
                    if (s != null)
                        return JsonConvert.DeserializeObject<global::itLib.db.clientOrgTech>(s);

                    return null;
                }
            }
            #endregion

            #region delete
            public class delete
            {
                /// <summary>
                /// Deletes by key with HTTP DELETE and parses the reply as a record; any exception
                /// is printed and gives null.
                /// </summary>
                public static async Task<global::itLib.db.clientOrgTech?> init(long inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    String q = globalConst.apiSrvCurrent() + "/api/clientOrgTech/delete/byId/" + inc.ToString() + "," + authString;

                    try
                    {
                        using HttpResponseMessage response = await httpClient.DeleteAsync(q);
                        using HttpContent content = response.Content;

                        string? s = await content.ReadAsStringAsync();

                        if (s != null) return JsonConvert.DeserializeObject<global::itLib.db.clientOrgTech>(s);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
            }
            #endregion
        }

        #region add
        public class add
        {
            /// <summary>
            /// Inserts inc through a new context and saves at once; Entity Framework writes any
            /// store-generated key back into inc, and that same object is returned.
            /// </summary>
            public static async Task<global::itLib.db.clientOrgTech> initAsync(global::itLib.db.clientOrgTech inc)
            {
                using global::itLib.model2 db = new global::itLib.model2();
                db.clientOrgTeches.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }

        }
        #endregion
        #region load
        public class load
        {
            private static List<global::itLib.db.clientOrgTech> all()
            {
                using global::itLib.model2 db = new model2();
                return db.clientOrgTeches.ToList();
            }

            /// <summary>
            /// Runs the synchronous full-table ToList inside Task.Run so the calling thread is not
            /// blocked.
            /// </summary>
            public async static Task<List<global::itLib.db.clientOrgTech>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }
            /// <summary>
            /// The 100 highest Ids in descending order, read straight from the database.
            /// </summary>
            public async static Task<List<global::itLib.db.clientOrgTech>> take100Async()
            {
                using global::itLib.model2 db = new model2();
                return await db.clientOrgTeches.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }
            /// <summary>
            /// An empty list, not null, when the client has no equipment.
            /// </summary>
            public async static Task<List<global::itLib.db.clientOrgTech>> byClientId(long clientId)
            {
                using global::itLib.model2 db = new model2();
                return await db.clientOrgTeches.Where(w => w.clientId == clientId).ToListAsync();
            }

            /// <summary>
            /// Null when no row has this Id; byIdAsync wraps this same query in Task.Run.
            /// </summary>
            public static global::itLib.db.clientOrgTech? byId(Int64 incId)
            {
                using global::itLib.model2 db = new model2();
                return db.clientOrgTeches.Where(w => w.Id == incId).FirstOrDefault();
            }
            public async static Task<global::itLib.db.clientOrgTech?> byIdAsync(Int64 incId)
            {
                return await Task.Run(() => { return byId(incId); });
            }
        }
        #endregion
        #region comboBoxs
        public class comboBoxs
        {
            /// <summary>
            /// Builds dropdown items, one per type value, from the full list fetched through the
            /// API. Each item's ID is the Id of the first record with that type. The items are
            /// sorted by type text and a blank item with ID "0" is placed first.
            /// </summary>
            public async static Task<List<ComboboxItem>?> allTypes(string authString)

            {
                // Any exception while building the list yields null, but a failed fetch alone
                // yields an empty list, because getData.all catches its own errors. Callers need
                // to handle both cases.
                try
                {
                    List<ComboboxItem> outList = new List<ComboboxItem>();
                    var records = await clientOrgTech.api.getData.all(authString);

                    // This early return leaves out the blank leading item that the normal path
                    // adds.
                    if (records == null)
                        return outList;

                    foreach (var record in records)
                    {
                        // An item is added only when no existing item's Value compares equal to
                        // this type with ==, so later records of the same type are skipped.
                        if (outList.Where(w => w.Value == record.type).Count() == 0)
                        {
                            ComboboxItem item = new ComboboxItem();
                            item.ID = record.Id;
                            item.Value = record.type;
                            outList.Add(item);
                        }
                    }
                    // Sorting happens before the blank item is inserted, so the blank entry stays
                    // first however the values compare.
                    var sorted = outList.OrderBy(O => O.Value);
                    outList = sorted.Select(s => s).ToList();

                    // For fetched types Router and Printer the final list is blank, Printer,
                    // Router, with the blank entry at index 0.
                    ComboboxItem blankItem = new ComboboxItem();
                    blankItem.ID = "0";
                    blankItem.Value = "";
                    outList.Insert(0, blankItem);

                    return outList;
                }
                catch (Exception) { return null; }
            }
        }
        #endregion
        #region dataGridView
        /// <summary>
        /// Grid row models whose DisplayName attributes set the column captions. main holds one
        /// device's name, comment, manufacturer, type and creation time, and report has the same
        /// shape as the report model in clientNeedToPay.
        /// </summary>
        public class dataGridView
        {
            public class main
            {
                [DisplayName("№")]
                public Int64 Id { get; set; }
                [DisplayName("Название")]
                public string name { get; set; }
                [DisplayName("Комментарий")]
                public string comment { get; set; }
                [DisplayName("Производитель")]
                public string manufacturer { get; set; }
                [DisplayName("Тип")]
                public string type { get; set; }
                [DisplayName("Дата создания")]
                public DateTime dt { get; set; }
            }
            public class report
            {
                [DisplayName("№")]
                public Int64 Id { get; set; }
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
        #endregion
    }
}
