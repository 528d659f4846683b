/*
 * Gives access to client payment-due records in two ways: the nested api classes call the web
 * service with HttpClient and turn JSON replies into itLib.db.clientNeedToPay objects, while add
 * and load go straight to the database through a new model2 context on every call. Every API
 * request builds its URL from globalConst.apiSrvCurrent() and puts the key or record text plus the
 * caller's authString into the path. Read and delete calls catch any exception, print it to the
 * console and return null, so callers must treat null as failure. No state is kept between calls.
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

namespace itLib.func
{
    /// <summary>
    /// Inside this class the simple name clientNeedToPay means this class, not the entity, which is
    /// why every entity reference carries the global::itLib.db prefix.
    /// </summary>
    public class clientNeedToPay
    {
        public class api
        {
            #region getData
            public class getData
            {
                /// <summary>
                /// For id 42 and authString "abc" the request goes to base +
                /// "/api/clientNeedToPay/byId/42,abc": the key and the credential share one path
                /// segment, joined by a comma.
                /// </summary>
                public static async Task<global::itLib.db.clientNeedToPay?> byId(long id, string authString)
                {
                    String q = globalConst.apiSrvCurrent() + "/api/clientNeedToPay/byId/" + id.ToString() + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        if (!res.IsSuccessStatusCode) return null;
                        using HttpContent content = res.Content;

                        var s = await content.ReadAsStringAsync();

                        // The body is parsed only after a success status; a body that is not valid
                        // JSON throws into the catch below, which turns it into a null result.
                        if (s != null) return JsonConvert.DeserializeObject<global::itLib.db.clientNeedToPay>(s);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    // Null here means the call failed, and the error details went only to the
                    // console.
                    return null;
                }
                /// <summary>
                /// Same request layout and error handling as byId, but the key is a client key and
                /// the reply is read as a JSON array of that client's records.
                /// </summary>
                public static async Task<List<global::itLib.db.clientNeedToPay>?> byClientId(long id, string authString)
                {
                    String q = globalConst.apiSrvCurrent() + "/api/clientNeedToPay/byClientId/" + id.ToString() + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;
                        var s = await content.ReadAsStringAsync();

                        if (s != null)
                            return JsonConvert.DeserializeObject<List<global::itLib.db.clientNeedToPay>>(s);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// Only the credential is in the path, as in base + "/api/clientNeedToPay/all/abc",
                /// and the whole table comes back as one array.
                /// </summary>
                public static async Task<List<global::itLib.db.clientNeedToPay>?> all(string authString)
                {
                    String q = globalConst.apiSrvCurrent() + "/api/clientNeedToPay/all/" + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;

                        var s = await content.ReadAsStringAsync();
                        if (s != null)
                            return JsonConvert.DeserializeObject<List<global::itLib.db.clientNeedToPay>>(s);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                /// <summary>
                /// The row limit is set by the service behind this path; this method only parses
                /// the returned array.
                /// </summary>
                public static async Task<List<global::itLib.db.clientNeedToPay>?> take100(string authString)
                {
                    String q = globalConst.apiSrvCurrent() + "/api/clientNeedToPay/take100/" + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(q);
                        using HttpContent content = res.Content;

                        var s = await content.ReadAsStringAsync();
                        if (s != null)
                            return JsonConvert.DeserializeObject<List<global::itLib.db.clientNeedToPay>>(s);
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
                /// Posts inc as the JSON body and also writes inc.ToString() and the credential
                /// into the path, then returns the record parsed from the reply. There is no
                /// try/catch, so a network or parse error reaches the caller as an exception,
                /// unlike the read methods.
                /// </summary>
                public static async Task<global::itLib.db.clientNeedToPay?> putNewAsync(global::itLib.db.clientNeedToPay inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    String q = globalConst.apiSrvCurrent() + "/api/clientNeedToPay/new/" + inc?.ToString() + "," + authString;
                    using HttpResponseMessage response = await httpClient.PostAsJsonAsync(
            requestUri: q,
            value: inc);
                    using HttpContent content = response.Content;

                    string? s = await content.ReadAsStringAsync();
                    if (s != null)
                        return JsonConvert.DeserializeObject<global::itLib.db.clientNeedToPay>(s);

                    return null;
                }
                /// <summary>
                /// Same URL layout as putNewAsync, sent as HTTP PUT to the modify path; exceptions
                /// also propagate to the caller.
                /// </summary>
                public static async Task<global::itLib.db.clientNeedToPay?> putModifyAsync(global::itLib.db.clientNeedToPay inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    String q = globalConst.apiSrvCurrent() + "/api/clientNeedToPay/modify/" + inc?.ToString() + "," + authString;
                    using HttpResponseMessage response = await httpClient.PutAsJsonAsync(
            requestUri: q,
            value: inc);
                    using HttpContent content = response.Content;

                    string? s = await content.ReadAsStringAsync();
                    if (s != null)
                        return JsonConvert.DeserializeObject<global::itLib.db.clientNeedToPay>(s);

                    return null;
                }
            }
            #endregion

            #region delete
            public class delete
            {
                /// <summary>
                /// Sends HTTP DELETE to a path like .../delete/byId/42,abc and parses the reply as
                /// a record; failures are printed and give null.
                /// </summary>
                public static async Task<global::itLib.db.clientNeedToPay?> init(long inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    String q = globalConst.apiSrvCurrent() + "/api/clientNeedToPay/delete/byId/" + inc.ToString() + "," + authString;

                    try
                    {
                        using HttpResponseMessage response = await httpClient.DeleteAsync(q);
                        if (!response.IsSuccessStatusCode) return null;
                        using HttpContent content = response.Content;

                        string? s = await content.ReadAsStringAsync();

                        if (s != null) return JsonConvert.DeserializeObject<global::itLib.db.clientNeedToPay>(s);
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
            /// Writes to the database directly, bypassing the web service. After SaveChangesAsync,
            /// Entity Framework sets any store-generated key on inc, so the returned object carries
            /// it; a failed save throws to the caller.
            /// </summary>
            public static async Task<global::itLib.db.clientNeedToPay> initAsync(global::itLib.db.clientNeedToPay inc)
            {
                using global::itLib.model2 db = new global::itLib.model2();
                db.clientNeedToPays.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }

        }
        #endregion
        #region load
        public class load
        {
            private static List<global::itLib.db.clientNeedToPay> all()
            {
                using global::itLib.model2 db = new model2();
                return db.clientNeedToPays.ToList();
            }

            public async static Task<List<global::itLib.db.clientNeedToPay>> allAsync()
            {
                // Task.Run moves the blocking ToList onto a thread-pool thread so the caller's
                // thread stays free.
                return await Task.Run(() => { return all(); });
            }
            /// <summary>
            /// Sorting by Id descending before Take yields the 100 records with the highest Ids,
            /// highest first; a smaller table is returned whole.
            /// </summary>
            public async static Task<List<global::itLib.db.clientNeedToPay>> take100Async()
            {
                using global::itLib.model2 db = new model2();
                return await db.clientNeedToPays.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }
            /// <summary>
            /// An empty list, never null, when the client has no records.
            /// </summary>
            public async static Task<List<global::itLib.db.clientNeedToPay>> byClientId(long clientId)
            {
                using global::itLib.model2 db = new model2();
                return await db.clientNeedToPays.Where(w => w.clientId == clientId).ToListAsync();
            }

            /// <summary>
            /// FirstOrDefault gives null when no record has this Id; byIdAsync runs this same query
            /// inside Task.Run.
            /// </summary>
            public static global::itLib.db.clientNeedToPay? byId(Int64 incId)
            {
                using global::itLib.model2 db = new model2();
                return db.clientNeedToPays.Where(w => w.Id == incId).FirstOrDefault();
            }
            public async static Task<global::itLib.db.clientNeedToPay?> byIdAsync(Int64 incId)
            {
                return await Task.Run(() => { return byId(incId); });
            }
        }
        #endregion
        #region dataGridView
        /// <summary>
        /// Row models with no link to the entity: callers copy values in, and the DisplayName
        /// attributes become the column headers of a bound grid.
        /// </summary>
        public class dataGridView
        {
            public class main
            {
                [DisplayName("№")]
                public Int64 Id { get; set; }
                [DisplayName("Фирма")]
                public string client { get; set; }
                [DisplayName("Название")]
                public string name { get; set; }
                [DisplayName("Последний раз онлайн")]
                public DateTime dt { get; set; }
                [DisplayName("Последний раз активен")]
                public DateTime dtVPN { get; set; }
                [DisplayName("Перезагрузка")]
                public DateTime dtReboot { get; set; }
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
