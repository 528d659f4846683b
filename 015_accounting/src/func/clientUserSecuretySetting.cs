/*
 * Reads and writes a user's security flags (tax-server access for six server groups, general
 * access, changing signed contracts and paying bills), either through the web API or straight
 * through the local Entity Framework context. The api classes build a URL from
 * globalConst.apiSrvCurrent() plus a route and an auth string, and turn the JSON reply into db
 * entities. func.initNew sits on top of them: it first fetches the record by id, then sends either
 * a PUT modify or a POST new. The exists, add and load classes skip the API and open their own
 * database contexts, and dataGridView holds a row shape for grid binding.
 */
using accounting.db;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Net.Http.Json;
namespace accounting.func
{
    /// <summary>
    /// Helpers are grouped as nested classes with static methods only, and no fields are kept
    /// between calls; the only outside state used is the global auth string that initNew reads.
    /// </summary>
    public class clientUserSecuretySetting
    {
        /// <summary>
        /// Web API side: every method takes the auth string and places it in the URL path, after a
        /// comma when an id or payload text comes first.
        /// </summary>
        public class api
        {
            public class getData
            {
                /// <summary>
                /// Returns the record for id, or null when the request or deserialization throws;
                /// exceptions are printed to the console, not rethrown, so null covers both a
                /// missing record and a failed call. Example: id 7 with auth string abc requests
                /// .../clientUserSecuretySetting/byId/7,abc.
                /// </summary>
                public static async Task<accounting.db.clientUserSecuretySetting?>? byId(long id, string authString)
                {

                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/clientUserSecuretySetting/byId/{id},{authString}";
                    try
                    {
                        var httpClient = new HttpClient();
                        // The HTTP status is not inspected; whatever body comes back is handed to
                        // the deserializer.
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return JsonConvert.DeserializeObject<accounting.db.clientUserSecuretySetting?>(cont);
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
                /// Same pattern as byId, but for the whole list, with no id segment; any exception
                /// gives null.
                /// </summary>
                public static async Task<List<accounting.db.clientUserSecuretySetting>?>? all(string authString)
                {

                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/clientUserSecuretySetting/all/{authString}";
                    try
                    {
                        var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return JsonConvert.DeserializeObject<List<accounting.db.clientUserSecuretySetting>?>(cont);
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
            /// These methods send a record to the server and have no try block, unlike getData, so
            /// network and JSON errors reach the caller as exceptions.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// POSTs inc as JSON and returns the server's reply deserialized as a record. The
                /// URL also embeds inc's ToString() text before the auth string; if inc is null,
                /// the ?. operator makes that segment empty.
                /// </summary>
                public static async Task<accounting.db.clientUserSecuretySetting>? putNewAsync(accounting.db.clientUserSecuretySetting inc, string authString)
                {

                    HttpClient hc = new HttpClient();
                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/clientUserSecuretySetting/new/{inc?.ToString()},{authString}";

                    var res = await hc.PostAsJsonAsync<accounting.db.clientUserSecuretySetting>(q, inc);
                    using (HttpContent content = res.Content)
                    {
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return JsonConvert.DeserializeObject<accounting.db.clientUserSecuretySetting?>(cont);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Same as putNewAsync but uses PUT on the modify route; initNew calls it when the
                /// server already holds a record with a non-zero Id.
                /// </summary>
                public static async Task<accounting.db.clientUserSecuretySetting>? putModifyAsync(accounting.db.clientUserSecuretySetting inc, string authString)
                {
                    HttpClient hc = new HttpClient();
                    string q = globalConst.apiSrvCurrent() + $@"/api/accounting/clientUserSecuretySetting/modify/{inc?.ToString()},{authString}";

                    var res = await hc.PutAsJsonAsync<accounting.db.clientUserSecuretySetting>(q, inc);
                    using (HttpContent content = res.Content)
                    {
                        var cont = await content.ReadAsStringAsync();
                        if (cont != null)
                        {
                            return JsonConvert.DeserializeObject<accounting.db.clientUserSecuretySetting?>(cont);
                        }
                    }
                    return null;
                }
            }
        }
        public class func
        {
            /// <summary>
            /// Saves the full set of flags for record incId and creates it on the server if needed.
            /// It reads cybetix.auth.currentUserWebApiAuthString, so that global must be set before the
            /// call. The 24 per-server flags are four per group (base, Connect, NotWorking, Reboot)
            /// for six groups, next to the overall taxServersAllow. taxAllowAccess is stored in
            /// accessAllow. Properties not passed here keep their server values on modify and their
            /// constructor defaults on create.
            /// </summary>
            public static async Task<accounting.db.clientUserSecuretySetting> initNew(
                long incId
               , bool taxServersAllow
               , bool taxServersAllowSMZ
               , bool taxServersAllowSMZConnect
               , bool taxServersAllowSMZNotWorking
               , bool taxServersAllowSMZReboot
               , bool taxServersAllowZink
               , bool taxServersAllowZinkConnect
               , bool taxServersAllowZinkNotWorking
               , bool taxServersAllowZinkReboot
               , bool taxServersAllowSelvaNia
               , bool taxServersAllowSelvaNiaConnect
               , bool taxServersAllowSelvaNiaNotWorking
               , bool taxServersAllowSelvaNiaReboot
               , bool taxServersAllowSLP
               , bool taxServersAllowSLPConnect
               , bool taxServersAllowSLPNotWorking
               , bool taxServersAllowSLPReboot
               , bool taxServersAllowSVH
               , bool taxServersAllowSVHConnect
               , bool taxServersAllowSVHNotWorking
               , bool taxServersAllowSVHReboot
               , bool taxServersAllowEGO
               , bool taxServersAllowEGOConnect
               , bool taxServersAllowEGONotWorking
               , bool taxServersAllowEGOReboot
               , bool taxAllowAccess
               , bool contractAllowToChangeSigned
               , bool billToPayAllow)

            {
                // Starts as a blank entity; only the two create branches use it as is.
                accounting.db.clientUserSecuretySetting? tItem = new accounting.db.clientUserSecuretySetting();
                // Null here means either no such record or a failed request, because byId swallows
                // exceptions; both lead to the create branch at the bottom.
                var fetched = await accounting.func.clientUserSecuretySetting.api.getData.byId(incId, cybetix.auth.currentUserWebApiAuthString);

                if (fetched != null)
                {
                    // A reply with Id 0 counts as no record. Example: initNew(42, ...) where the
                    // server returns Id 42 goes to modify; a reply with Id 0, or null, leads to a
                    // POST with Id 42.
                    if (fetched.Id != 0)
                    {
                        //модифицировать
                        tItem = fetched;
                        // tItem now refers to the fetched object, so these edits apply to the
                        // server's copy and leave its other fields untouched.
                        tItem.accessAllow = taxAllowAccess;
                        tItem.contractAllowToChangeSigned = contractAllowToChangeSigned;
                        //сервера
                        tItem.taxServersAllow = taxServersAllow;
                        tItem.taxServersAllowSMZ = taxServersAllowSMZ;
                        tItem.taxServersAllowSMZConnect = taxServersAllowSMZConnect;
                        tItem.taxServersAllowSMZNotWorking = taxServersAllowSMZNotWorking;
                        tItem.taxServersAllowSMZReboot = taxServersAllowSMZReboot;
                        tItem.taxServersAllowZink = taxServersAllowZink;
                        tItem.taxServersAllowZinkConnect = taxServersAllowZinkConnect;
                        tItem.taxServersAllowZinkNotWorking = taxServersAllowZinkNotWorking;
                        tItem.taxServersAllowZinkReboot = taxServersAllowZinkReboot;
                        tItem.taxServersAllowSelvaNia = taxServersAllowSelvaNia;
                        tItem.taxServersAllowSelvaNiaConnect = taxServersAllowSelvaNiaConnect;
                        tItem.taxServersAllowSelvaNiaNotWorking = taxServersAllowSelvaNiaNotWorking;
                        tItem.taxServersAllowSelvaNiaReboot = taxServersAllowSelvaNiaReboot;
                        tItem.taxServersAllowSLP = taxServersAllowSLP;
                        tItem.taxServersAllowSLPConnect = taxServersAllowSLPConnect;
                        tItem.taxServersAllowSLPNotWorking = taxServersAllowSLPNotWorking;
                        tItem.taxServersAllowSLPReboot = taxServersAllowSLPReboot;
                        tItem.taxServersAllowSVH = taxServersAllowSVH;
                        tItem.taxServersAllowSVHConnect = taxServersAllowSVHConnect;
                        tItem.taxServersAllowSVHNotWorking = taxServersAllowSVHNotWorking;
                        tItem.taxServersAllowSVHReboot = taxServersAllowSVHReboot;
                        tItem.taxServersAllowEGO = taxServersAllowEGO;
                        tItem.taxServersAllowEGOConnect = taxServersAllowEGOConnect;
                        tItem.taxServersAllowEGONotWorking = taxServersAllowEGONotWorking;
                        tItem.taxServersAllowEGOReboot = taxServersAllowEGOReboot;

                        // Written through fetched, which is the same object as tItem, so the value
                        // still goes out with the PUT.
                        fetched.billToPayAllow = billToPayAllow;


                        return await accounting.func.clientUserSecuretySetting.api.putData.putModifyAsync(tItem, cybetix.auth.currentUserWebApiAuthString);
                    }
                    else
                    {
                        // Create branch: the fresh entity gets incId as its key explicitly, so the
                        // POST carries the caller's id.
                        tItem.Id = incId;
                        tItem.accessAllow = taxAllowAccess;
                        tItem.billToPayAllow = billToPayAllow;
                        tItem.contractAllowToChangeSigned = contractAllowToChangeSigned;
                        //сервера
                        tItem.taxServersAllow = taxServersAllow;
                        tItem.taxServersAllowSMZ = taxServersAllowSMZ;
                        tItem.taxServersAllowSMZConnect = taxServersAllowSMZConnect;
                        tItem.taxServersAllowSMZNotWorking = taxServersAllowSMZNotWorking;
                        tItem.taxServersAllowSMZReboot = taxServersAllowSMZReboot;
                        tItem.taxServersAllowZink = taxServersAllowZink;
                        tItem.taxServersAllowZinkConnect = taxServersAllowZinkConnect;
                        tItem.taxServersAllowZinkNotWorking = taxServersAllowZinkNotWorking;
                        tItem.taxServersAllowZinkReboot = taxServersAllowZinkReboot;
                        tItem.taxServersAllowSelvaNia = taxServersAllowSelvaNia;
                        tItem.taxServersAllowSelvaNiaConnect = taxServersAllowSelvaNiaConnect;
                        tItem.taxServersAllowSelvaNiaNotWorking = taxServersAllowSelvaNiaNotWorking;
                        tItem.taxServersAllowSelvaNiaReboot = taxServersAllowSelvaNiaReboot;
                        tItem.taxServersAllowSLP = taxServersAllowSLP;
                        tItem.taxServersAllowSLPConnect = taxServersAllowSLPConnect;
                        tItem.taxServersAllowSLPNotWorking = taxServersAllowSLPNotWorking;
                        tItem.taxServersAllowSLPReboot = taxServersAllowSLPReboot;
                        tItem.taxServersAllowSVH = taxServersAllowSVH;
                        tItem.taxServersAllowSVHConnect = taxServersAllowSVHConnect;
                        tItem.taxServersAllowSVHNotWorking = taxServersAllowSVHNotWorking;
                        tItem.taxServersAllowSVHReboot = taxServersAllowSVHReboot;
                        tItem.taxServersAllowEGO = taxServersAllowEGO;
                        tItem.taxServersAllowEGOConnect = taxServersAllowEGOConnect;
                        tItem.taxServersAllowEGONotWorking = taxServersAllowEGONotWorking;
                        tItem.taxServersAllowEGOReboot = taxServersAllowEGOReboot;
                        // The same field list appears in all three branches, so a new flag has to
                        // be set in each of them.
                        return await accounting.func.clientUserSecuretySetting.api.putData.putNewAsync(tItem, cybetix.auth.currentUserWebApiAuthString);
                    }
                }
                else
                {
                    // Reached when byId returned null; builds the same record as the branch above
                    // and POSTs it.
                    tItem.Id = incId;
                    tItem.accessAllow = taxAllowAccess;
                    tItem.billToPayAllow = billToPayAllow;
                    tItem.contractAllowToChangeSigned = contractAllowToChangeSigned;
                    //сервера
                    tItem.taxServersAllow = taxServersAllow;
                    tItem.taxServersAllowSMZ = taxServersAllowSMZ;
                    tItem.taxServersAllowSMZConnect = taxServersAllowSMZConnect;
                    tItem.taxServersAllowSMZNotWorking = taxServersAllowSMZNotWorking;
                    tItem.taxServersAllowSMZReboot = taxServersAllowSMZReboot;
                    tItem.taxServersAllowZink = taxServersAllowZink;
                    tItem.taxServersAllowZinkConnect = taxServersAllowZinkConnect;
                    tItem.taxServersAllowZinkNotWorking = taxServersAllowZinkNotWorking;
                    tItem.taxServersAllowZinkReboot = taxServersAllowZinkReboot;
                    tItem.taxServersAllowSelvaNia = taxServersAllowSelvaNia;
                    tItem.taxServersAllowSelvaNiaConnect = taxServersAllowSelvaNiaConnect;
                    tItem.taxServersAllowSelvaNiaNotWorking = taxServersAllowSelvaNiaNotWorking;
                    tItem.taxServersAllowSelvaNiaReboot = taxServersAllowSelvaNiaReboot;
                    tItem.taxServersAllowSLP = taxServersAllowSLP;
                    tItem.taxServersAllowSLPConnect = taxServersAllowSLPConnect;
                    tItem.taxServersAllowSLPNotWorking = taxServersAllowSLPNotWorking;
                    tItem.taxServersAllowSLPReboot = taxServersAllowSLPReboot;
                    tItem.taxServersAllowSVH = taxServersAllowSVH;
                    tItem.taxServersAllowSVHConnect = taxServersAllowSVHConnect;
                    tItem.taxServersAllowSVHNotWorking = taxServersAllowSVHNotWorking;
                    tItem.taxServersAllowSVHReboot = taxServersAllowSVHReboot;
                    tItem.taxServersAllowEGO = taxServersAllowEGO;
                    tItem.taxServersAllowEGOConnect = taxServersAllowEGOConnect;
                    tItem.taxServersAllowEGONotWorking = taxServersAllowEGONotWorking;
                    tItem.taxServersAllowEGOReboot = taxServersAllowEGOReboot;
                    return await accounting.func.clientUserSecuretySetting.api.putData.putNewAsync(tItem, cybetix.auth.currentUserWebApiAuthString);
                }
            }
        }
        public class exists
        {
            /// <summary>
            /// Matches the long id against Id in the local database, not through the web API, and
            /// returns true when at least one row has it.
            /// </summary>
            public static bool byGUID(long id)
            {
                var db = new accounting.model();
                var docs = db.clientUserSecuretySettings.Where(w => w.Id == id).ToList();
                if (docs.Count == 0) return false;
                return true;
            }
        }
        public class add
        {
            /// <summary>
            /// Adds inc to a new context and saves at once, then returns the same instance that was
            /// passed in, as tracked and saved by that context.
            /// </summary>
            public static accounting.db.clientUserSecuretySetting init(accounting.db.clientUserSecuretySetting inc)
            {
                accounting.model ncontext = new accounting.model();
                ncontext.clientUserSecuretySettings.Add(inc);
                ncontext.SaveChanges();
                return inc;
            }
            /// <summary>
            /// Async twin of init; SaveChangesAsync is awaited, so the row is written before the
            /// returned task completes.
            /// </summary>
            public static async Task<accounting.db.clientUserSecuretySetting> initAsync(accounting.db.clientUserSecuretySetting inc)
            {
                accounting.model ncontext = new accounting.model();
                ncontext.clientUserSecuretySettings.Add(inc);
                await ncontext.SaveChangesAsync();
                return inc;
            }
        }
        public class load
        {
            /// <summary>
            /// Gets its context from accounting.db.func.load.context() and returns null when that
            /// yields null; null therefore means no context, and an empty list means no rows.
            /// </summary>
            private static List<accounting.db.clientUserSecuretySetting>? all()
            {
                accounting.model ncontext = accounting.db.func.load.context();
                if (ncontext == null) return null;
                var items = ncontext.clientUserSecuretySettings.ToList();
                return items;
            }
            /// <summary>
            /// Runs the synchronous all() on a thread-pool thread through Task.Run, so callers can
            /// await it without blocking.
            /// </summary>
            public static async Task<List<accounting.db.clientUserSecuretySetting>?> allAsync()
            {
                return await Task.Run(() =>
                {
                    return all();
                });
            }
            /// <summary>
            /// Returns the first row whose Id equals incId, or null when nothing matches or no
            /// context is available.
            /// </summary>
            private static accounting.db.clientUserSecuretySetting? byId(long incId)
            {
                accounting.model ncontext = accounting.db.func.load.context();

                if (ncontext == null) return null;
                return ncontext.clientUserSecuretySettings.Where(w => w.Id == incId).FirstOrDefault();
            }
            /// <summary>
            /// Task.Run wrapper over byId, in the same way allAsync wraps all.
            /// </summary>
            public static async Task<accounting.db.clientUserSecuretySetting?> byIdAsync(long incId)
            {
                return await Task.Run(() =>
                {
                    return byId(incId);
                });
            }
        }
        public class dataGridView
        {
            /// <summary>
            /// Row shape for a grid: each property becomes a column, and its header text comes from
            /// the DisplayName attribute.
            /// </summary>
            public class mainView
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("№ документа")]
                public string docNumber { get; set; }
                [DisplayName("Дата документа")]
                public DateTime docDate { get; set; }
                [DisplayName("Контрагент")]
                public string? contragent { get; set; }
                [DisplayName("Склад отгрузки")]
                public string? warehouse { get; set; }
                [DisplayName("Сумма документа")]
                public double price { get; set; }
            }
        }
    }
}
