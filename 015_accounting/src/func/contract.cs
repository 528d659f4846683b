/*
 * Fetches, creates, modifies and deletes contracts, either through the web API or directly through
 * Entity Framework Core. The api classes append a route and the auth string to
 * globalConst.apiSrvCurrent(), send GET, POST, PUT or DELETE, and deserialize the JSON reply with
 * Newtonsoft.Json. Read and delete calls catch errors and return null, while put calls let them
 * propagate. The add and load classes open a new model context on every call and query the
 * contracts set; where a count is asked for, the newest rows come first. The dataGridView classes
 * are row shapes for grid binding.
 */
using accounting.db;
using Microsoft.EntityFrameworkCore;
using cybetix;
using System.ComponentModel;
using System.Net.Http.Json;
namespace accounting.func
{
    public class contract
    {
        public class api
        {
            public class getData
            {
                /// <summary>
                /// Returns the contract with this id, or null when the call throws; the reply body
                /// is deserialized whatever the HTTP status.
                /// </summary>
                public static async Task<accounting.db.contract?>? byId(long id, string authString)
                {

                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/byId/{id},{authString}";
                    try
                    {
                        var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.contract?>(cont);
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
                /// Looks a contract up by its number, which goes into the URL path exactly as
                /// given, before the comma and the auth string.
                /// </summary>
                public static async Task<accounting.db.contract?>? byNumber(string id, string authString)
                {

                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/byNumber/{id},{authString}";
                    try
                    {
                        var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.contract?>(cont);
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
                /// Whole contract list from the server; any exception is logged to the console and
                /// gives null.
                /// </summary>
                public static async Task<List<accounting.db.contract>?>? all(string authString)
                {

                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/all/{authString}";
                    try
                    {
                        var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.contract>?>(cont);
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
                /// Fixed-size sibling of take: the route, not a parameter here, decides the count
                /// of 100.
                /// </summary>
                public static async Task<List<accounting.db.contract>?>? take100(string authString)
                {

                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/take100/{authString}";
                    try
                    {
                        var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.contract>?>(cont);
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
                /// takeCount is placed in the URL before the auth string; for example, 20 requests
                /// .../contract/take/20,authString.
                /// </summary>
                public static async Task<List<accounting.db.contract>?>? take(int takeCount, string authString)
                {

                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/take/{takeCount},{authString}";
                    try
                    {
                        var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.contract>?>(cont);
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
                /// Sends the contragent id and the type as two comma-separated path values and
                /// deserializes the reply as a single contract, like load.byContragentIdAndType.
                /// </summary>
                public static async Task<accounting.db.contract?>? byContragentIdAndType(long contragentId, string type, string authString)
                {

                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/byContragentIdAndType/{contragentId},{type},{authString}";
                    try
                    {
                        var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.contract?>(cont);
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
                /// POSTs inc as JSON and returns the server's reply as a contract. inc's ToString()
                /// text also goes into the URL and is empty when inc is null. There is no try
                /// block, so failures throw to the caller.
                /// </summary>
                public static async Task<accounting.db.contract>? putNewAsync(accounting.db.contract inc, string authString)
                {

                    HttpClient hc = new HttpClient();
                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/new/{inc?.ToString()},{authString}";

                    var res = await hc.PostAsJsonAsync<accounting.db.contract>(q, inc);
                    using (HttpContent content = res.Content)
                    {
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.contract?>(cont);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// PUT counterpart of putNewAsync on the modify route, with the same error
                /// behaviour.
                /// </summary>
                public static async Task<accounting.db.contract>? putModifyAsync(accounting.db.contract inc, string authString)
                {
                    HttpClient hc = new HttpClient();
                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/modify/{inc?.ToString()},{authString}";

                    var res = await hc.PutAsJsonAsync<accounting.db.contract>(q, inc);
                    using (HttpContent content = res.Content)
                    {
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.contract?>(cont);
                        }
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Sends DELETE for the given id and returns the contract the server sends back, or
                /// null if the request or the parsing throws.
                /// </summary>
                public static async Task<accounting.db.contract?> init(long inc, string authString)
                {
                    HttpClient hc = new HttpClient();
                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/contract/delete/byId/{inc},{authString}";
                    try
                    {
                        using (HttpResponseMessage res = await hc.DeleteAsync(q))
                        using (HttpContent content = res.Content)
                        {
                            var cont = await content.ReadAsStringAsync();
                            if (cont != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.contract?>(cont);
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
            /// Adds inc to a fresh context and awaits the save, then returns the same instance.
            /// </summary>
            public static async Task<accounting.db.contract> initAsync(accounting.db.contract inc)
            {
                accounting.model ncontext = new accounting.model();
                ncontext.contracts.Add(inc);
                await ncontext.SaveChangesAsync();
                return inc;
            }
        }
        public class load
        {
            /// <summary>
            /// Builds its own model directly, with no null check on the context, so the result is a
            /// list (possibly empty) and never null.
            /// </summary>
            private static List<accounting.db.contract>? all()
            {
                var ncontext = new model();
                var items = ncontext.contracts.ToList();
                return items;
            }
            /// <summary>
            /// Runs all() on a thread-pool thread through Task.Run so the caller can await it.
            /// </summary>
            public static async Task<List<accounting.db.contract>?> allAsync()
            {
                return await Task.Run(() =>
                {
                    return all();
                });
            }
            /// <summary>
            /// Orders by Id descending before Take, so it returns the 100 highest Ids; with Ids 1
            /// to 250 that is 250 down to 151. With fewer rows the list is shorter.
            /// </summary>
            public static async Task<List<accounting.db.contract>?> take100Async()
            {
                var ncontext = new model();
                return await ncontext.contracts.OrderByDescending(ob=> ob.Id).Take(100).ToListAsync();
            }
            /// <summary>
            /// General form of take100Async with the same ordering; a takeCount of 0 gives an empty
            /// list.
            /// </summary>
            public static async Task<List<accounting.db.contract>?> take(int takeCount)
            {
                var ncontext = new model();
                return await ncontext.contracts.OrderByDescending(ob => ob.Id).Take(takeCount).ToListAsync();
            }
            /// <summary>
            /// Synchronous lookup; returns null when no contract has this Id.
            /// </summary>
            public static accounting.db.contract? byId(long incId)
            {
                var ncontext = new model();
                return ncontext.contracts.Where(w => w.Id == incId).FirstOrDefault();
            }
            /// <summary>
            /// Matches number exactly in the database query and returns the first hit, or null.
            /// </summary>
            public static async Task<accounting.db.contract?> byNumber(string incId)
            {
                var ncontext = new model();
                return await ncontext.contracts.Where(w => w.number == incId).FirstOrDefaultAsync();

            }
            /// <summary>
            /// Task.Run wrapper so the synchronous byId can be awaited.
            /// </summary>
            public static async Task<accounting.db.contract?> byIdAsync(long incId)
            {
                return await Task.Run(() =>
                {
                    return byId(incId);
                });
            }
            /// <summary>
            /// Compares the first argument with contragendId and type with type; both must match,
            /// and the first such row, or null, is returned.
            /// </summary>
            public static async Task<accounting.db.contract?> byContragentIdAndType(long incContragentId, string type)
            {
                return await new model().contracts.Where(w => w.contragendId == incContragentId && w.type == type).FirstOrDefaultAsync();
            }
        }
        public class dataGridView
        {
            /// <summary>
            /// Row shapes for grids: each property becomes a column headed by its DisplayName text.
            /// </summary>
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("№")]
                public string number { get; set; }
                [DisplayName("От даты")]
                public DateTime dt { get; set; }
                [DisplayName("Подписан")]
                public bool signed { get; set; }

            }
            /// <summary>
            /// Same layout as main, with an added contragent column.
            /// </summary>
            public class main2
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Контрагент")]
                public string? contragent { get; set; }
                [DisplayName("№")]
                public string number { get; set; }
                [DisplayName("От даты")]
                public DateTime dt { get; set; }
                [DisplayName("Подписан")]
                public bool signed { get; set; }

            }
            /// <summary>
            /// Report row shape; each property becomes a grid column headed by its DisplayName
            /// text.
            /// </summary>
            public class report
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Тип фото")]
                public string? type { get; set; }
                [DisplayName("Заказ")]
                public string manOrder { get; set; }
                [DisplayName("Конграгент")]
                public string? contragent { get; set; }
                [DisplayName("Дата загрузки фото")]
                public DateTime dt { get; set; }

            }
        }
    }
}
