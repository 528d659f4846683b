/*
 * Reads, creates, changes and deletes office equipment records by two routes. The nested api
 * classes call a web service over HTTP, building each address from globalConst.apiSrvCurrent(), a
 * path and an auth string. The add and load classes go straight to the database through a new
 * itInvent.model context per call. comboBox sits on top of the api route: it pulls every record
 * and turns the distinct types or manufacturers into sorted dropdown entries. The dataGridView
 * classes only hold row shapes whose DisplayName attributes become grid column headers, and no
 * state is shared between calls.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.tools.cB;
using System.ComponentModel;
using System.Net.Http.Json;
namespace itLib.func
{
    public class orgTechnic
    {
        public orgTechnic()
        {
        }
        /// <summary>
        /// HTTP route; every method here uses one shared HttpClient and puts the caller's auth
        /// string in the last path segment rather than in a header.
        /// </summary>
        public class api
        {
            private static readonly HttpClient sharedHttpClient = new HttpClient();
            public api()
            {
            }
            public class getData
            {
                /// <summary>
                /// Fetches one record by key; network, HTTP or JSON failures are written to the
                /// console and become a null result, so callers cannot tell a failure from a reply
                /// that parses to null.
                /// </summary>
                public static async Task<itInvent.db.orgTechnic?> byId(long id, string authString)
                {
                    // For id 42 the address ends in "/api/orgTechnic/byId/42," followed by the
                    // auth string, so the key and the auth string share one path segment separated
                    // by a comma.
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnic/byId/" + Convert.ToString(id) + "," + authString;
                    try
                    {
                        // The status code is never inspected; whatever body comes back is parsed,
                        // and a body that is not valid JSON for the type throws into the catch
                        // below.
                        using (HttpResponseMessage response = await sharedHttpClient.GetAsync(apiQuery))
                        using (HttpContent content = response.Content)
                        {
                            string result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<itInvent.db.orgTechnic>(result);
                            }
                            else
                            {
                                return null;
                            }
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
                /// Same request pattern as byId, returning the whole list the server sends;
                /// comboBox relies on this method and receives null on any failure.
                /// </summary>
                public static async Task<List<itInvent.db.orgTechnic>?> all(string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnic/all/" + authString;
                    try
                    {
                        using (HttpResponseMessage response = await sharedHttpClient.GetAsync(apiQuery))
                        using (HttpContent content = response.Content)
                        {
                            string result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<itInvent.db.orgTechnic>>(result);
                            }
                            else
                            {
                                return null;
                            }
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
                /// The limit of 100 and the order are applied by the service; the local
                /// load.take100Async does its own selection by highest Id.
                /// </summary>
                public static async Task<List<itInvent.db.orgTechnic>?> take100(string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnic/take100/" + authString;
                    try
                    {
                        using (HttpResponseMessage response = await sharedHttpClient.GetAsync(apiQuery))
                        using (HttpContent content = response.Content)
                        {
                            string result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<itInvent.db.orgTechnic>>(result);
                            }
                            else
                            {
                                return null;
                            }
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
            /// Writes through the service; unlike getData these methods have no try/catch, so a
            /// failed request or a reply that does not parse raises to the caller.
            /// </summary>
            public class putData
            {
                public static async Task<itInvent.db.orgTechnic?> putNewAsync(itInvent.db.orgTechnic inc, string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnic/new/" + inc + "," + authString;
                    // The body is serialized by System.Text.Json via PostAsJsonAsync while the
                    // reply is parsed with Newtonsoft, so a property has to map the same way under
                    // both serializers to round-trip.
                    HttpResponseMessage response = await sharedHttpClient.PostAsJsonAsync(apiQuery, inc);
                    using (HttpContent content = response.Content)
                    {
                        string result = await content.ReadAsStringAsync(); ;
                        if (result != null)
                        {
                            // Returns a new object parsed from the reply; the passed-in inc is not
                            // updated from it.
                            return JsonConvert.DeserializeObject<itInvent.db.orgTechnic>(result);
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
                /// <summary>
                /// Same as putNewAsync but sends HTTP PUT to the modify path, and the reply again
                /// comes back as a fresh object.
                /// </summary>
                public static async Task<itInvent.db.orgTechnic?> putModifyAsync(itInvent.db.orgTechnic inc, string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnic/modify/" + inc + "," + authString;
                    HttpResponseMessage response = await sharedHttpClient.PutAsJsonAsync(apiQuery, inc);
                    using (HttpContent content = response.Content)
                    {
                        string result = await content.ReadAsStringAsync(); ;
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<itInvent.db.orgTechnic>(result);
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
            }
            public class delete
            {
                /// <summary>
                /// Sends HTTP DELETE for the given key and parses the reply as a single record;
                /// failures are logged and yield null, as in getData.
                /// </summary>
                public static async Task<itInvent.db.orgTechnic?> init(long inc, string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnic/delete/byId/" + Convert.ToString(inc) + "," + authString;
                    try
                    {
                        using (HttpResponseMessage response = await sharedHttpClient.DeleteAsync(apiQuery))
                        using (HttpContent content = response.Content)
                        {
                            string result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<itInvent.db.orgTechnic>(result);
                            }
                            else
                            {
                                return null;
                            }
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
            /// Inserts straight into the database, bypassing the service.
            /// </summary>
            public static async Task<itInvent.db.orgTechnic?> initAsync(itInvent.db.orgTechnic inc)
            {
                // The collection initializer calls Add on the orgTechnics set, so inc is tracked
                // as a new entity in this fresh context before saving.
                var db = new itInvent.model
                {
                    orgTechnics = { inc },
                };
                // On save Entity Framework writes the row and fills any store-generated key back
                // into inc, which is why inc itself is returned.
                await db.SaveChangesAsync();
                return inc;
            }
        }
        public class load
        {
            /// <summary>
            /// Synchronous full-table read on a fresh context; allAsync only moves this blocking
            /// call onto the thread pool.
            /// </summary>
            private static List<itInvent.db.orgTechnic> all()
            {
                var db = new itInvent.model();
                return db.orgTechnics.ToList();
            }
            public static async Task<List<itInvent.db.orgTechnic>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }
            public static async Task<List<itInvent.db.orgTechnic>> take100Async()
            {
                var db = new itInvent.model();
                // Sorting by Id descending then taking 100 yields the 100 highest Ids, for example
                // 250 down to 151 when Ids run 1 to 250; a table with fewer rows gives a shorter
                // list.
                return await db.orgTechnics.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }
            public static itInvent.db.orgTechnic? byId(long incId)
            {
                var db = new itInvent.model();
                // FirstOrDefault returns null when no row has that Id.
                return db.orgTechnics.Where(w => w.Id == incId).FirstOrDefault();
            }
            public static async Task<itInvent.db.orgTechnic?> byIdAsync(long incId)
            {
                // Wraps the blocking byId in Task.Run, so the query runs on a pool thread rather
                // than through EF's async methods.
                return await Task.Run(() => { return byId(incId); });
            }
        }
        public class comboBox
        {
            /// <summary>
            /// Builds the equipment type dropdown from every record the service returns, one entry
            /// per distinct type value.
            /// </summary>
            public static async Task<List<ComboboxItem>?> allTypes(string authString)
            {
                try
                {
                    List<ComboboxItem> Res = new List<ComboboxItem>();
                    List<itInvent.db.orgTechnic>? query = await orgTechnic.api.getData.all(authString);
                    // If getData.all returns null, enumerating it throws and the catch below turns
                    // that into a null result.
                    foreach (itInvent.db.orgTechnic item in query)
                    {
                        // Linear search of the entries built so far, so the first record met with
                        // a given type wins and supplies the entry's ID; later duplicates are
                        // skipped.
                        if (Res.Where(w => w.Value == item.type).Count() == 0)
                        {
                            ComboboxItem addEl = new ComboboxItem();
                            addEl.ID = item.Id;
                            addEl.Value = item.type;
                            Res.Add(addEl);
                        }
                    }
                    // Example: records (1, "Printer"), (2, "Monitor"), (3, "Printer") give Printer
                    // with ID 1 and Monitor with ID 2, reordered here to Monitor, Printer.
                    Res = Res.OrderBy(O => O.Value).Select(s => s).ToList();
                    ComboboxItem addEmpty = new ComboboxItem();
                    addEmpty.ID = "0";
                    addEmpty.Value = "";
                    // The blank entry with ID "0" is inserted after sorting so it always stays
                    // first, giving the dropdown an empty choice; the example above becomes blank,
                    // Monitor, Printer.
                    Res.Insert(0, addEmpty);
                    return Res;
                }
                catch (Exception)
                {
                    // Any failure, including a null list from the service, yields null rather than
                    // an empty list.
                    return null;
                }
            }
            /// <summary>
            /// Same steps as allTypes, grouping by manufacturer instead of type, with the same
            /// blank first entry and null on failure.
            /// </summary>
            public static async Task<List<ComboboxItem>?> allManufacturer(string authString)
            {
                try
                {
                    List<ComboboxItem> Res = new List<ComboboxItem>();
                    List<itInvent.db.orgTechnic>? query = await orgTechnic.api.getData.all(authString);
                    foreach (itInvent.db.orgTechnic item in query)
                    {
                        if (Res.Where(w => w.Value == item.manufacturer).Count() == 0)
                        {
                            ComboboxItem addEl = new ComboboxItem();
                            addEl.ID = item.Id;
                            addEl.Value = item.manufacturer;
                            Res.Add(addEl);
                        }
                    }
                    Res = Res.OrderBy(O => O.Value).Select(s => s).ToList();
                    ComboboxItem addEmpty = new ComboboxItem();
                    addEmpty.ID = "0";
                    addEmpty.Value = "";
                    Res.Insert(0, addEmpty);
                    return Res;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Row shapes for grid binding; each DisplayName value is what a grid shows as the column
        /// header for that property.
        /// </summary>
        public class dataGridView
        {
            public dataGridView()
            {
            }
            /// <summary>
            /// One row per equipment record, with key, name, comment, manufacturer, type and
            /// creation time columns.
            /// </summary>
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Название")]
                public string? name { get; set; }
                [DisplayName("Комментарий")]
                public string? comment { get; set; }
                [DisplayName("Производитель")]
                public string? manufacturer { get; set; }
                [DisplayName("Тип")]
                public string? type { get; set; }
                [DisplayName("Дата создания")]
                public DateTime dt { get; set; }
            }
            /// <summary>
            /// Second row shape whose headers describe photo type, order, counterparty and upload
            /// time columns.
            /// </summary>
            public class report
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Тип фото")]
                public string? type { get; set; }
                [DisplayName("Заказ")]
                public string? manOrder { get; set; }
                [DisplayName("Конграгент")]
                public string? contragent { get; set; }
                [DisplayName("Дата загрузки фото")]
                public DateTime dt { get; set; }
            }
        }
    }
}
