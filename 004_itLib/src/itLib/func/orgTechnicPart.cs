/*
 * Reads, creates, changes and deletes component records by the same two routes as the equipment
 * code. Nested api classes call the web service using globalConst.apiSrvCurrent() and an auth
 * string in the path. The add and load classes open a new itInvent.model context per call and work
 * on the orgTechnicParts set. The dataGridView classes hold grid row shapes whose DisplayName
 * values become column headers, and no state is shared between calls.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Net.Http.Json;
namespace itLib.func
{
    public class orgTechnicPart
    {
        public orgTechnicPart()
        {
        }
        public class api
        {
            public api()
            {
            }
            private static readonly HttpClient sharedHttpClient = new HttpClient();
            /// <summary>
            /// Each read logs any exception to the console and returns null, so null covers both a
            /// failed request and a reply that parses to null.
            /// </summary>
            public class getData
            {
                public static async Task<itInvent.db.orgTechnicPart?> byId(long id, string authString)
                {
                    // For id 7 the address ends in "/api/orgTechnicPart/byId/7," plus the auth
                    // string, the comma separating key and auth string within one segment.
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnicPart/byId/" + Convert.ToString(id) + "," + authString;
                    try
                    {
                        // The HTTP status is not checked; the body is parsed whatever it holds,
                        // and JSON that does not parse lands in the catch.
                        using (HttpResponseMessage response = await sharedHttpClient.GetAsync(apiQuery))
                        using (HttpContent content = response.Content)
                        {
                            string result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<itInvent.db.orgTechnicPart>(result);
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
                /// Returns the full component list as sent by the service, or null after any
                /// failure.
                /// </summary>
                public static async Task<List<itInvent.db.orgTechnicPart>?> all(string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnicPart/all/" + authString;
                    try
                    {
                        using (HttpResponseMessage response = await sharedHttpClient.GetAsync(apiQuery))
                        using (HttpContent content = response.Content)
                        {
                            string result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<itInvent.db.orgTechnicPart>>(result);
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
                /// The service decides which 100 components come back; the local take100Async
                /// instead picks the highest Ids.
                /// </summary>
                public static async Task<List<itInvent.db.orgTechnicPart>?> take100(string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnicPart/take100/" + authString;
                    try
                    {
                        using (HttpResponseMessage response = await sharedHttpClient.GetAsync(apiQuery))
                        using (HttpContent content = response.Content)
                        {
                            string result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<itInvent.db.orgTechnicPart>>(result);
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
            /// No try/catch here, so network errors and replies that do not parse reach the caller
            /// instead of becoming null.
            /// </summary>
            public class putData
            {
                public static async Task<itInvent.db.orgTechnicPart?> putNewAsync(itInvent.db.orgTechnicPart inc, string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnicPart/new/" + inc + "," + authString;
                    // The request body is written by System.Text.Json while the reply is read by
                    // Newtonsoft, so the part type has to map the same way under both.
                    HttpResponseMessage response = await sharedHttpClient.PostAsJsonAsync(apiQuery, inc);
                    using (HttpContent content = response.Content)
                    {
                        string result = await content.ReadAsStringAsync(); ;
                        if (result != null)
                        {
                            // A new object parsed from the reply is returned; inc is not updated
                            // from it.
                            return JsonConvert.DeserializeObject<itInvent.db.orgTechnicPart>(result);
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
                public static async Task<itInvent.db.orgTechnicPart?> putModifyAsync(itInvent.db.orgTechnicPart inc, string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnicPart/modify/" + inc + "," + authString;
                    // Same as putNewAsync but with HTTP PUT on the modify path.
                    HttpResponseMessage response = await sharedHttpClient.PutAsJsonAsync(apiQuery, inc);
                    using (HttpContent content = response.Content)
                    {
                        string result = await content.ReadAsStringAsync(); ;
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<itInvent.db.orgTechnicPart>(result);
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
                /// Sends HTTP DELETE for the key and parses the reply as one component; failures
                /// are logged and give null.
                /// </summary>
                public static async Task<itInvent.db.orgTechnicPart?> init(long inc, string authString)
                {
                    string apiQuery = globalConst.apiSrvCurrent() + "/api/orgTechnicPart/delete/byId/" + Convert.ToString(inc) + "," + authString;
                    try
                    {
                        using (HttpResponseMessage response = await sharedHttpClient.DeleteAsync(apiQuery))
                        using (HttpContent content = response.Content)
                        {
                            string result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<itInvent.db.orgTechnicPart>(result);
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
            /// Inserts directly into the database, bypassing the service.
            /// </summary>
            public static async Task<itInvent.db.orgTechnicPart?> initAsync(itInvent.db.orgTechnicPart inc)
            {
                using var db = new itInvent.model();
                // Add tracks the whole reachable object graph, so an equipment object still linked
                // here would also be marked as new and inserted. Clearing the navigation first
                // means only the part row is written, and it leaves the caller's object without
                // that reference afterwards.
                inc.orgTechnic = null;
                db.orgTechnicParts.Add(inc);
                // Saving fills any store-generated key back into inc, which is then returned.
                await db.SaveChangesAsync();
                return inc;
            }
        }
        public class load
        {
            /// <summary>
            /// Synchronous full read on a fresh context; allAsync only moves it onto a pool thread
            /// via Task.Run.
            /// </summary>
            private static List<itInvent.db.orgTechnicPart> all()
            {
                using var db = new itInvent.model();
                return db.orgTechnicParts.ToList();
            }
            public static async Task<List<itInvent.db.orgTechnicPart>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }
            public static async Task<List<itInvent.db.orgTechnicPart>> take100Async()
            {
                using var db = new itInvent.model();
                // Highest 100 Ids first; with Ids 1 to 40 all 40 come back, ordered 40 down to 1.
                return await db.orgTechnicParts.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }
            public static itInvent.db.orgTechnicPart? byId(long incId)
            {
                using var db = new itInvent.model();
                // Null when no part has that Id.
                return db.orgTechnicParts.Where(w => w.Id == incId).FirstOrDefault();
            }
            public static async Task<itInvent.db.orgTechnicPart?> byIdAsync(long incId)
            {
                // Runs the blocking byId on a pool thread rather than using EF's async query
                // methods.
                return await Task.Run(() => { return byId(incId); });
            }
        }
        /// <summary>
        /// Grid row shapes; DisplayName values become column headers.
        /// </summary>
        public class dataGridView
        {
            public dataGridView()
            {
            }
            /// <summary>
            /// Row for a component, with the same columns as the equipment grid row.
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
            /// Second row shape whose headers name photo type, order, counterparty and upload time
            /// columns.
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
