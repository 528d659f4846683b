/*
 * Gives the client two ways to reach billToPayFile records, the files attached to a bill. The api
 * classes assemble a URL from globalConst.apiSrvCurrent(), a route, an optional key and the
 * authString, then send a single request through one shared HttpClient and map the JSON answer onto
 * db.billToPayFile with Newtonsoft.Json. The add and load classes work against the billToPayFiles
 * set of a freshly created model context, without going through the service. Each call is
 * self-contained, with no shared context or cache, so nothing needs to be called first.
 * The dataGridView classes hold captions for grid columns.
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

public class billToPayFile
{
    /// <summary>
    /// Calls to the REST service. The auth string is always appended to the URL path, after a comma
    /// when a key or count comes first.
    /// </summary>
    public class api
    {
        private static readonly HttpClient sharedClient = new HttpClient();

        public class getData
        {
            /// <summary>
            /// Gets one file record by key. For id 9 and authString "abc" the path ends
            /// "/byId/9,abc". An HTTP error status does not throw, so the error body is parsed
            /// anyway. If that body is not valid JSON for the type, JsonConvert throws, and the
            /// catch writes the exception to the console and returns null, the same as a connection
            /// failure.
            /// </summary>
            public static async Task<db.billToPayFile> byId(long id, string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayFile/byId/" + id + "," + authString;
                try
                {
                    using (var response = await sharedClient.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<db.billToPayFile>(result);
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
            /// Identical flow to byId, except that the key is a string placed into the path
            /// unchanged, with no URL encoding.
            /// </summary>
            public static async Task<db.billToPayFile> byNumber(string id, string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayFile/byNumber/" + id + "," + authString;
                try
                {
                    using (var response = await sharedClient.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<db.billToPayFile>(result);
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
            /// Requests every file record. The auth string sits right after "/all/", with no comma.
            /// Null signals a failed request or an unreadable reply.
            /// </summary>
            public static async Task<List<db.billToPayFile>> all(string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayFile/all/" + authString;
                try
                {
                    using (var response = await sharedClient.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.billToPayFile>>(result);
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
            /// No count is sent; the take100 route on the service decides how many records are
            /// returned.
            /// </summary>
            public static async Task<List<db.billToPayFile>> take100(string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayFile/take100/" + authString;
                try
                {
                    using (var response = await sharedClient.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.billToPayFile>>(result);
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
            /// The count travels in the path, so takeCount 30 and authString "abc" give
            /// "/take/30,abc".
            /// </summary>
            public static async Task<List<db.billToPayFile>> take(int takeCount, string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayFile/take/" + takeCount + "," + authString;
                try
                {
                    using (var response = await sharedClient.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.billToPayFile>>(result);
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
            /// Lists the files attached to one bill. Bill key 7 gives "/all/billToPay/7,abc".
            /// </summary>
            public static async Task<List<db.billToPayFile>> billToPay(long value, string authString)
            {
                var queryString = globalConst.apiSrvCurrent() + @"/api/accounting/billToPayFile/all/billToPay/" + value + "," + authString;
                try
                {
                    using (var response = await sharedClient.GetAsync(queryString))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.billToPayFile>>(result);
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
        /// Write calls without try/catch: a failed connection or unparsable reply throws to the
        /// caller instead of returning null.
        /// </summary>
        public class putData
        {
            /// <summary>
            /// POSTs inc as JSON. The URL also contains {inc}, meaning the text of inc.ToString(),
            /// then a comma and the auth string. The object returned is freshly deserialized from
            /// the reply, not the inc that was passed in.
            /// </summary>
            public static async Task<db.billToPayFile> putNewAsync(db.billToPayFile inc, string authString)
            {
                var p = globalConst.apiSrvCurrent() +
                        $@"/api/accounting/billToPayFile/new/{inc}," + authString;
                var response = await sharedClient.PostAsJsonAsync(p, inc);
                using (var content = response.Content)
                {
                    var result = await content.ReadAsStringAsync();
                    if (result != null)
                    {
                        return JsonConvert.DeserializeObject<db.billToPayFile>(result);
                    }
                }
                return null;
            }

            /// <summary>
            /// Same pattern as putNewAsync, using PUT on the modify route. The response status is
            /// not examined, only the body.
            /// </summary>
            public static async Task<db.billToPayFile> putModifyAsync(db.billToPayFile inc, string authString)
            {
                var p = globalConst.apiSrvCurrent() +
                        $@"/api/accounting/billToPayFile/modify/{inc}," + authString;
                var response = await sharedClient.PutAsJsonAsync(p, inc);
                using (var content = response.Content)
                {
                    var result = await content.ReadAsStringAsync();
                    if (result != null)
                    {
                        return JsonConvert.DeserializeObject<db.billToPayFile>(result);
                    }
                }
                return null;
            }

        }

        public class delete
        {
            /// <summary>
            /// Issues an HTTP DELETE on "/delete/byId/{inc},authString" and deserializes whatever
            /// body comes back as a file record. Exceptions are logged and yield null.
            /// </summary>
            public static async Task<db.billToPayFile> init(long inc, string authString)
            {
                var p = globalConst.apiSrvCurrent() +
                        $@"/api/accounting/billToPayFile/delete/byId/{inc}," + authString;

                try
                {
                    using (var response = await sharedClient.DeleteAsync(p))
                    {
                        using (var content = response.Content)
                        {
                            var result = await content.ReadAsStringAsync();
                            if (result != null)
                            {
                                return JsonConvert.DeserializeObject<db.billToPayFile>(result);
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
    /// Inserts directly into the database through a new model context, bypassing the service.
    /// </summary>
    public class add
    {
        public static async Task<db.billToPayFile> initAsync(db.billToPayFile inc)
        {
            var db = new model();
            // Dropping the bill navigation keeps Add from tracking the referenced bill as a new
            // entity to insert, so only the file row is written, linked by its billToPayId. The
            // caller's object loses that reference.
            inc.billToPay = null;
            db.billToPayFiles.Add(inc);
            await db.SaveChangesAsync();
            // SaveChangesAsync has written any store-generated values, such as the key, back onto
            // inc, so the returned object matches the inserted row.
            return inc;
        }
    }

    public class load
    {
        /// <summary>
        /// Loads the entire table synchronously. Callers reach it through allAsync.
        /// </summary>
        private static List<db.billToPayFile> all()
        {
            var db = new model();
            return db.billToPayFiles.ToList();
        }
        
        /// <summary>
        /// Moves the blocking query onto the thread pool so an awaiting caller such as a UI thread
        /// stays responsive.
        /// </summary>
        public static async Task<List<db.billToPayFile>> allAsync()
        {
            return await Task.Run(() =>
            {
                return all();
            });
        }

        /// <summary>
        /// Orders by descending Id before taking 100. With Ids 1 to 250 the result is 250 down to
        /// 151.
        /// </summary>
        public static async Task<List<db.billToPayFile>> take100Async()
        {
            var db = new model();
            return await db.billToPayFiles.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
        }
        
        /// <summary>
        /// Caller-set count with the same newest-first ordering. Zero yields an empty list, and a
        /// count above the row total yields all rows.
        /// </summary>
        public static async Task<List<db.billToPayFile>> take(int takeCount)
        {
            var db = new model();
            return await db.billToPayFiles.OrderByDescending(ob => ob.Id).Take(takeCount).ToListAsync();
        }

        /// <summary>
        /// Returns null if no file has that Id.
        /// </summary>
        public static db.billToPayFile byId(long incId)
        {
            var db = new model();
            return db.billToPayFiles.Where(w => w.Id == incId).FirstOrDefault();
        }
        
        /// <summary>
        /// Asynchronous wrapper that runs byId through Task.Run.
        /// </summary>
        public static async Task<db.billToPayFile> byIdAsync(long incId)
        {
            return await Task.Run(() =>
            {
                return byId(incId);
            });
        }

        /// <summary>
        /// Returns the files whose billToPayId equals the given bill key, or an empty list when
        /// none are attached.
        /// </summary>
        public static async Task<List<db.billToPayFile>> billToPay(long billToPay)
        {
            var db = new model();
            return await db.billToPayFiles.Where(w => w.billToPayId == billToPay).ToListAsync();
        }
    }

    /// <summary>
    /// Grid row types. The DisplayName attribute on each property supplies the column header.
    /// </summary>
    public class dataGridView
    {
        /// <summary>
        /// A file row with its number, file name and the time it was added.
        /// </summary>
        public class main
        {
            [DisplayName("№")]
            public long Id { get; set; }
            [DisplayName("Название файла")]
            public string name { get; set; }
            [DisplayName("добавлен")]
            public DateTime dtAdded { get; set; }
        }

        /// <summary>
        /// Report row carrying photo type, order, counterparty and upload date.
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
