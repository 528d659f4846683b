/*
 * Gives the client two ways to reach billToPayComment records. The api classes build a URL from
 * globalConst.apiSrvCurrent(), a route segment and the caller's authString, send one HTTP request
 * with a fresh HttpClient, and turn the JSON reply into db.billToPayComment objects with
 * Newtonsoft.Json. The add and load classes skip the service: each opens its own model context and
 * uses Entity Framework Core on the billToPayComments set. No state is shared between calls, so
 * they can be made in any order. The dataGridView classes only carry column captions for showing
 * rows in a grid.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection.Metadata.Ecma335;
using System.Threading.Tasks;

namespace accounting.func;

public class billToPayComment
{
    /// <summary>
    /// Remote access: every method here talks to the REST service instead of the database, and the
    /// auth string travels inside the URL path rather than in a header.
    /// </summary>
    public class api
    {
        public class getData
        {
            /// <summary>
            /// Fetches one comment by its key. For id 42 and authString "abc" the path ends in
            /// "/byId/42,abc", so the key and the auth string share one segment split by a comma.
            /// GetAsync does not throw on an error status, so an error body is still deserialized.
            /// A body that is not valid JSON for the type makes JsonConvert throw, which the catch
            /// logs to the console and turns into a null result, the same as a network failure.
            /// </summary>
            public static async Task<db.billToPayComment> byId(long id, string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayComment/byId/" + id + "," + authString;
                try
                {
                    using var client = new HttpClient();
                    using (var response = await client.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<db.billToPayComment>(result);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }

            /// <summary>
            /// Same flow as byId, but the lookup value is a string inserted into the path as given,
            /// without URL escaping, ahead of the comma and the auth string.
            /// </summary>
            public static async Task<db.billToPayComment> byNumber(string id, string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayComment/byNumber/" + id + "," + authString;
                try
                {
                    using var client = new HttpClient();
                    using (var response = await client.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<db.billToPayComment>(result);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }

            /// <summary>
            /// Returns every comment the service sends. Here the auth string follows the slash
            /// directly, with no key or comma before it. Null means the request or the
            /// deserialization failed.
            /// </summary>
            public static async Task<List<db.billToPayComment>> all(string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayComment/all/" + authString;
                try
                {
                    using var client = new HttpClient();
                    using (var response = await client.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.billToPayComment>>(result);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }

            /// <summary>
            /// Sends no count, so how many rows come back is decided by the service behind the
            /// take100 route.
            /// </summary>
            public static async Task<List<db.billToPayComment>> take100(string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayComment/take100/" + authString;
                try
                {
                    using var client = new HttpClient();
                    using (var response = await client.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.billToPayComment>>(result);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }

            /// <summary>
            /// Passes the wanted row count in the path: takeCount 20 with authString "abc" gives
            /// "/take/20,abc".
            /// </summary>
            public static async Task<List<db.billToPayComment>> take(int takeCount, string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayComment/take/" + takeCount + "," + authString;
                try
                {
                    using var client = new HttpClient();
                    using (var response = await client.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.billToPayComment>>(result);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }

            /// <summary>
            /// Lists the comments of one bill. The value is the bill key and goes under the
            /// all/billToPay route, so 7 yields "/all/billToPay/7,abc".
            /// </summary>
            public static async Task<List<db.billToPayComment>> billToPay(long value, string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayComment/all/billToPay/" + value + "," + authString;
                try
                {
                    using var client = new HttpClient();
                    using (var response = await client.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.billToPayComment>>(result);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }
        }

        /// <summary>
        /// Write calls. Unlike the getData methods they have no try/catch, so network and JSON
        /// errors reach the caller as exceptions.
        /// </summary>
        public class putData
        {
            /// <summary>
            /// Sends inc as the JSON body of a POST. The path also embeds {inc}, which is whatever
            /// inc.ToString() yields, followed by a comma and the auth string. The reply body is
            /// deserialized into a new object, so what comes back is the service's version of the
            /// record, not inc itself.
            /// </summary>
            public static async Task<db.billToPayComment> putNewAsync(db.billToPayComment inc, string authString)
            {
                using var client = new HttpClient();
                var p = globalConst.apiSrvCurrent() +
                        $@"/api/accounting/billToPayComment/new/{inc}," + authString;
                using var response = await client.PostAsJsonAsync(p, inc);
                using (var content = response.Content)
                {
                    var result = await content.ReadAsStringAsync();
                    if (result != null)
                    {
                        return JsonConvert.DeserializeObject<db.billToPayComment>(result);
                    }
                }
                return null;
            }

            /// <summary>
            /// Works like putNewAsync but uses PUT on the modify route. The status code is not
            /// read, so the outcome shows only in what the reply body deserializes to, or in an
            /// exception.
            /// </summary>
            public static async Task<db.billToPayComment> putModifyAsync(db.billToPayComment inc, string authString)
            {
                using var client = new HttpClient();
                var p = globalConst.apiSrvCurrent() +
                        $@"/api/accounting/billToPayComment/modify/{inc}," + authString;
                using var response = await client.PutAsJsonAsync(p, inc);
                using (var content = response.Content)
                {
                    var result = await content.ReadAsStringAsync();
                    if (result != null)
                    {
                        return JsonConvert.DeserializeObject<db.billToPayComment>(result);
                    }
                }
                return null;
            }

        }

        public class delete
        {
            /// <summary>
            /// Deletes by key via HTTP DELETE on "/delete/byId/{inc},authString" and returns the
            /// reply deserialized as a comment. Failures are caught and logged, giving null.
            /// </summary>
            public static async Task<db.billToPayComment> init(long inc, string authString)
            {
                using var client = new HttpClient();
                var p = globalConst.apiSrvCurrent() +
                        $@"/api/accounting/billToPayComment/delete/byId/{inc}," + authString;

                try
                {
                    using (var response = await client.DeleteAsync(p))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<db.billToPayComment>(result);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Exception Hit------------");
                    Console.WriteLine(e);
                }

                return null;
            }
        }
    }

    /// <summary>
    /// Local insert that bypasses the REST service and writes through its own model context.
    /// </summary>
    public class add
    {
        public static async Task<db.billToPayComment> initAsync(db.billToPayComment inc)
        {
            using var db = new model();
            // Clears the navigation to the bill before Add. Add tracks the whole object graph and
            // would otherwise also try to insert the referenced bill as a new row, so the link now
            // rests on the foreign key value alone. This changes the caller's object.
            inc.billToPay = null;
            db.billToPayComments.Add(inc);
            await db.SaveChangesAsync();
            // After SaveChangesAsync, EF Core has copied store-generated values, such as a
            // generated key, back onto inc, so returning it hands the caller the saved row.
            return inc;
        }
    }

    public class load
    {
        /// <summary>
        /// Synchronous read of the whole table into memory. It is private and reached only through
        /// allAsync.
        /// </summary>
        private static List<db.billToPayComment> all()
        {
            using var db = new model();
            return db.billToPayComments.ToList();
        }
        
        /// <summary>
        /// Runs all on a thread-pool thread so the caller, for example a UI thread, is not blocked
        /// while the query runs.
        /// </summary>
        public static async Task<List<db.billToPayComment>> allAsync()
        {
            return await Task.Run(() =>
            {
                return all();
            });
        }

        /// <summary>
        /// Returns the newest rows first by Id: with Ids 1 to 150 it returns 150 down to 51.
        /// </summary>
        public static async Task<List<db.billToPayComment>> take100Async()
        {
            using var db = new model();
            return await db.billToPayComments.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
        }
        
        /// <summary>
        /// Same ordering with a caller-chosen count. A takeCount of 0 gives an empty list, and a
        /// count larger than the table returns every row.
        /// </summary>
        public static async Task<List<db.billToPayComment>> take(int takeCount)
        {
            using var db = new model();
            return await db.billToPayComments.OrderByDescending(ob => ob.Id).Take(takeCount).ToListAsync();
        }

        /// <summary>
        /// Returns null when no row has that Id.
        /// </summary>
        public static db.billToPayComment byId(long incId)
        {
            using var db = new model();
            return db.billToPayComments.Where(w => w.Id == incId).FirstOrDefault();
        }
        
        /// <summary>
        /// Wraps the synchronous byId in Task.Run so awaiting callers keep their thread free.
        /// </summary>
        public static async Task<db.billToPayComment> byIdAsync(long incId)
        {
            return await Task.Run(() =>
            {
                return byId(incId);
            });
        }

        /// <summary>
        /// Returns all comments whose billToPayId matches, or an empty list when the bill has none.
        /// </summary>
        public static async Task<List<db.billToPayComment>> billToPay(long billToPay)
        {
            using var db = new model();
            return await db.billToPayComments.Where(w => w.billToPayId == billToPay).ToListAsync();
        }
    }

    /// <summary>
    /// Row shapes for grid binding. DisplayName sets the header text of each column.
    /// </summary>
    public class dataGridView
    {
        /// <summary>
        /// A comment row with its number, the time it was added and its text.
        /// </summary>
        public class main
        {
            [DisplayName("№")]
            public long Id { get; set; }
            [DisplayName("Добавлен")]
            public DateTime dtAdded { get; set; }
            [DisplayName("Комментарий")]
            public string value { get; set; }
        }

        /// <summary>
        /// Report row with photo type, order, counterparty and upload date columns.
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
