/*
 * Reaches bank bills in two ways: the nested api classes call the web service over HTTP, while add
 * and load work on the database directly through the EF Core context model. Every api method first
 * calls globalConst.apiSrvCurrent, which probes the servers again on each call. It then builds a
 * URL whose last segment joins the key and the caller's auth string with a comma, and deserializes
 * the reply body with Newtonsoft.Json. Web reads and deletes catch any exception, write it to the
 * console and return null, while create and modify let exceptions reach the caller. Each database
 * method opens its own new context, so nothing is shared between calls.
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
    public class bankBill
    {
        public bankBill() { }
        /// <summary>
        /// Groups the web service calls and holds no state. Every call builds its own HttpClient
        /// and resolves the server anew, so one call can cost up to two health probes plus the
        /// request itself.
        /// </summary>
        public class api
        {
            public api() { }
            public class getData
            {
                /// <summary>
                /// Example: with id 42 and server 1 up, the path is
                /// /api/accounting/bankBill/byId/42 followed by a comma and authString. An error
                /// status yields null, and a body that fails to parse ends in the catch below and
                /// yields null too.
                /// </summary>
                public static async Task<db.bankBill> byId(long id, string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/byId/" + id.ToString()+","+ authString;
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(url);

                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            // ReadAsStringAsync gives an empty string rather than null for an
                            // empty body, so this check passes, and Newtonsoft then returns null
                            // for the empty text.
                            if (res.IsSuccessStatusCode && result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBill>(result);
                            }
                        }

                    }
                    catch (Exception err)
                    {
                        // Any failure lands here and becomes null. This includes an empty base
                        // from apiSrvCurrent, which leaves a relative address that an HttpClient
                        // without BaseAddress refuses to send.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }
                    return null;
                }

                /// <summary>
                /// The number is placed in the path escaped as URI data, in the same
                /// comma-joined segment as authString.
                /// </summary>
                public static async Task<db.bankBill> byNumber(string id, string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/byNumber/" + Uri.EscapeDataString(id)+","+ authString;
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using var res = await httpClient.GetAsync(url);

                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            if (res.IsSuccessStatusCode && result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBill>(result);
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
                /// Returns the whole list the server sends, or null on any failure. An empty JSON
                /// array gives an empty list, not null.
                /// </summary>
                public static async Task<List<db.bankBill>> all(string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/all/" + authString;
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
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.bankBill>>(result);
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
                /// Uses its own route with no count in the URL, whereas take sends takeCount in the
                /// path.
                /// </summary>
                public static async Task<List<db.bankBill>> take100(string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/take100/" + authString;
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
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.bankBill>>(result);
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
                /// For takeCount 25 the last segment reads 25, then a comma and authString. No
                /// range check happens here, so zero or negative values go to the server as they
                /// are.
                /// </summary>
                public static async Task<List<db.bankBill>> take(int takeCount, string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/take/" + takeCount.ToString() + "," + authString;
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
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.bankBill>>(result);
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
                /// The route sits under all/byManOrder rather than directly under bankBill, and
                /// value is sent in place of an id.
                /// </summary>
                public static async Task<List<db.bankBill>> byManOrderId(long value, string authString)
                {
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/all/byManOrder/" + value.ToString() + "," + authString;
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
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.bankBill>>(result);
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
            /// Sends whole bills as JSON bodies. Unlike getData these methods have no try/catch, so
            /// network errors, an empty server address or a reply body that does not parse throw to
            /// the caller.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// The URL also carries inc?.ToString(), which is whatever db.bankBill's ToString
                /// returns and is empty for a null inc. The bill itself travels in the POST body,
                /// serialized by System.Net.Http.Json, while the reply is read with Newtonsoft.
                /// </summary>
                public static async Task<db.bankBill> putNewAsync(db.bankBill inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/new/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage response = null;
                    // The method returns a new object built from the server's reply, and inc
                    // itself is never updated from it, so callers must use the returned value.
                    response = await httpClient.PostAsJsonAsync<db.bankBill>(url, inc);

                    using (var content = response.Content)
                    {
                        string result = await content.ReadAsStringAsync();
                        if (response.IsSuccessStatusCode && result != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBill>(result);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Works like putNewAsync but sends PUT to the modify route. It likewise returns a
                /// fresh object deserialized from the reply and leaves inc untouched.
                /// </summary>
                public static async Task<db.bankBill> putModifyAsync(db.bankBill inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/modify/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage response = null;
                    response = await httpClient.PutAsJsonAsync<db.bankBill>(url, inc);

                    using (var content = response.Content)
                    {
                        string result = await content.ReadAsStringAsync();
                        if (response.IsSuccessStatusCode && result != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBill>(result);
                        }
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Deletes by id with an HTTP DELETE and returns whatever bill the server sends
                /// back. It gives null when the call fails or the body is empty.
                /// </summary>
                public static async Task<db.bankBill> init(long inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    string url = accounting.globalConst.apiSrvCurrent()+"/api/accounting/bankBill/delete/byId/" + inc.ToString() + "," + authString;

                    try
                    {
                        using var res = await httpClient.DeleteAsync(url);
                        string result;
                        using (var content = res.Content)
                        {
                            result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.bankBill>(result);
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
        /// Writes straight to the database, bypassing the web service.
        /// </summary>
        public class add
        {
            /// <summary>
            /// The collection initializer makes a new context track inc as Added, and
            /// SaveChangesAsync inserts it. If the key is store-generated, EF Core writes it back
            /// onto inc, which is the object returned.
            /// </summary>
            public async static Task<db.bankBill> initAsync(db.bankBill inc)
            {
                var db = new model()
                {
                    bankBills = { inc },
                };

                await db.SaveChangesAsync();

                return inc;
            }
        }
        /// <summary>
        /// Direct database reads. Each method builds its own context and then drops it, so editing
        /// the returned entities saves nothing.
        /// </summary>
        public class load
        {
            /// <summary>
            /// Loads every row into memory synchronously. Being private, it is reached only through
            /// allAsync.
            /// </summary>
            private static List<db.bankBill> all()
            {
                var db = new model();
                return db.bankBills.ToList();
            }
            public async static Task<List<db.bankBill>> allAsync()
            {
                // Task.Run moves the blocking query to the thread pool so the awaiting thread
                // stays free, instead of using EF's ToListAsync.
                return await Task<List<db.bankBill>>.Run(() => {
                    return all();
                });

                
            }
            public async static Task<List<db.bankBill>> take100Async() 
            {
                // Newest first by Id: OrderByDescending then Take(100) form one query returning at
                // most 100 rows. With ids 1 to 250 it returns 250 down to 151.
                return await new model().bankBills.OrderByDescending(ob => ob.Id).Take(100).ToListAsync(); 
            }
            public async static Task<List<db.bankBill>> take(int takeCount)
            {
                // Same ordering with a count chosen by the caller. A takeCount of 0 yields an
                // empty list.
                return await new model().bankBills.OrderByDescending(ob => ob.Id).Take(takeCount).ToListAsync();
            }
            public static db.bankBill byId(long incId)
            {
                var db = new model();
                // FirstOrDefault returns null when no bill has that Id. The method is synchronous
                // and blocks its caller, which byIdAsync avoids by wrapping it.
                return db.bankBills.Where(w => w.Id == incId).FirstOrDefault();
            }
            public async static Task<db.bankBill> byNumber(string incId)
            {
                var db = new model();
                // Matches number exactly. When several bills share a number, the first row the
                // database returns is taken, since no ordering is given.
                return await db.bankBills.Where(w => w.number == incId).FirstOrDefaultAsync();
            
            }
            public async static Task<db.bankBill> byIdAsync(long incId)
            {
                // Runs byId on the thread pool, with the same result and the same null when
                // nothing matches.
                return await Task<db.bankBill>.Run(() => {
                    return byId(incId);
                });
            }
           
        }


        /// <summary>
        /// Row shapes for grid binding. DisplayName sets each column header, and these classes are
        /// plain data with no mapping code from db.bankBill.
        /// </summary>
        public class dataGridView
        {
            public dataGridView() { }
            /// <summary>
            /// Short row holding Id, type and the dt timestamp.
            /// </summary>
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Тип фото")]
                public string type { get; set; }
              
                [DisplayName("Дата загрузки фото")]
                public DateTime dt { get; set; }
            }
            /// <summary>
            /// Adds the manOrder and contragent string columns to main's fields.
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
