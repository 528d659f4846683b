/*
 * Gives callers two routes to the per-user access records on bill-payment projects. The api
 * classes build a URL from the current service root, the route, comma-joined arguments and the
 * auth string, then send it with a shared HttpClient and turn the JSON body back into entities with
 * Newtonsoft. The add and load classes instead open a new model context per call and query or
 * insert rows directly. No state is shared between calls, so the methods can be called in any
 * order. Read and delete helpers swallow exceptions and return null, while putData lets them reach
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace accounting.func
{
    /// <summary>
    /// Only groups nested helper classes; all members are static and no instance state exists.
    /// </summary>
    public class billToPayProjectSecSet
    {
        public class api
        {
            private static readonly HttpClient sharedClient = new HttpClient();
            /// <summary>
            /// Each method here repeats one pattern: build the URL, GET it, read the body as a
            /// string and deserialize it into the return type.
            /// </summary>
            public class getData
            {
                public async static Task<accounting.db.billToPayProjectSecSet> byId(long id, string authString)
                {
                    // Arguments go into the last path segment, joined by commas with authString
                    // always last; for id 42 the path ends in "/byId/42," followed by the auth
                    // string.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/byId/" + id.ToString() + "," + authString;

                    try
                    {
                        // GetAsync does not throw on an error status, so an error response body is
                        // still read and parsed. A body that is not valid JSON makes Newtonsoft
                        // throw, which the catch below turns into a null result. A body of JSON
                        // null or an empty body yields null without throwing.
                        using (HttpResponseMessage res = await sharedClient.GetAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.billToPayProjectSecSet>(data)!; } }
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }

                    // Reached only when the request or the parsing threw, so the caller gets null
                    // with nothing but the console output to show the cause.
                    return null;
                }
                public async static Task<accounting.db.billToPayProjectSecSet> byValues(long id, long id2, string authString)
                {
                    // The two ids are sent in the order given, id first and id2 second, ahead of
                    // the auth string.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/byValues/" + id.ToString()+","+id2.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.billToPayProjectSecSet>(data)!; } }
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }

                    return null;
                }
                public async static Task<accounting.db.billToPayProjectSecSet> byNumber(String id, string authString)
                {
                    // The string id is appended to the path as it is, with no encoding applied
                    // here.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/byNumber/" + id + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.billToPayProjectSecSet>(data)!; } }
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }

                    return null;
                }
                public async static Task<List<accounting.db.billToPayProjectSecSet>> all(string authString)
                {
                    // With no other arguments, the auth string is the whole last path segment.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/all/" + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.billToPayProjectSecSet>>(data)!; } }
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }

                    return null;
                }
                public async static Task<List<accounting.db.billToPayProjectSecSet>> take100(string authString)
                {
                    // Unlike take, the count is not sent; it is fixed by the route itself.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/take100/" + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.billToPayProjectSecSet>>(data)!; } }
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }

                    return null;
                }
                public async static Task<List<accounting.db.billToPayProjectSecSet>> take(int takeCount, string authString)
                {
                    // For takeCount 5 the path ends in "/take/5," followed by the auth string.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/take/" + takeCount.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.billToPayProjectSecSet>>(data)!; } }
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }

                    return null;
                }
                public async static Task<List<accounting.db.billToPayProjectSecSet>> billToPay(long value, string authString)
                {
                    // This route sits under "all/", unlike the single-record routes above, and
                    // filters on the value passed.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/all/billToPay/" + value.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.billToPayProjectSecSet>>(data)!; } }
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(err);
                    }

                    return null;
                }
                public async static Task<List<accounting.db.billToPayProjectSecSet>> byClientUser(long value, string authString)
                {
                    // Uses the same "all/" route prefix as billToPay, with the client user id as
                    // the filter value.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/all/byClientUser/" + value.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.billToPayProjectSecSet>>(data)!; } }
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
            /// Write helpers that send the entity as a JSON body; they have no try/catch, so
            /// network and parsing exceptions propagate to the caller.
            /// </summary>
            public class putData
            {
                public async static Task<accounting.db.billToPayProjectSecSet> putNewAsync(accounting.db.billToPayProjectSecSet inc, string authString)
                {
                    // The URL also embeds whatever inc.ToString() returns; when inc is null the
                    // segment is empty and the path ends in "/new/," followed by the auth string.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/new/" + inc?.ToString()! + "," + authString;

                    // The body is serialized by System.Net.Http.Json (System.Text.Json), while the
                    // reply below is read with Newtonsoft, so both serializers must agree on the
                    // entity's property names.
                    HttpResponseMessage resp = await sharedClient.PostAsJsonAsync(sr, inc);

                    using (HttpContent content = resp.Content)
                    {
                        var data = await content.ReadAsStringAsync();

                        if (data != null)
                        {
                            // The service's reply is returned as the saved record; inc itself is
                            // left unchanged.
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.billToPayProjectSecSet>(data)!;
                        }
                    }

                    return null;
                }
                public async static Task<accounting.db.billToPayProjectSecSet> putModifyAsync(accounting.db.billToPayProjectSecSet inc, string authString)
                {
                    // Builds the URL in the same form as putNewAsync, with the "modify" route.
                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/modify/" + inc?.ToString()! + "," + authString;

                    // Uses PUT rather than POST, so the service sees it as a change to an existing
                    // record.
                    HttpResponseMessage resp = await sharedClient.PutAsJsonAsync(sr, inc);

                    using (HttpContent content = resp.Content)
                    {
                        var data = await content.ReadAsStringAsync();

                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.billToPayProjectSecSet>(data)!;
                        }
                    }

                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Deletes by id through an HTTP DELETE and returns whatever record the service
                /// sends back, or null on any exception.
                /// </summary>
                public async static Task<accounting.db.billToPayProjectSecSet> init(long inc, string authString)
                {

                    string sr = globalConst.apiSrvCurrent() + "/api/accounting/billToPayProjectSecSet/delete/byId/" + inc.ToString() + "," + authString;
                    try
                    {
                        // As in the getData methods, a non-success status is still parsed, and a
                        // non-JSON body ends in the catch.
                        using (HttpResponseMessage res = await sharedClient.DeleteAsync(sr)) using (HttpContent content = res.Content) { var data = await content.ReadAsStringAsync(); if (data != null) { return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.billToPayProjectSecSet>(data)!; } }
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
        /// Writes straight to the database through the EF context instead of going through the web
        /// service.
        /// </summary>
        public class add
        {
            public async static Task<accounting.db.billToPayProjectSecSet> initAsync(accounting.db.billToPayProjectSecSet inc)
            {
                model db = new model();

                // Clearing the navigation property stops EF from also tracking the attached
                // project as a new entity and inserting it again. The foreign key values on inc
                // still link the record.
                inc.billToPayProject = null;

                db.billToPayProjectSecSets.Add(inc);

                // Adding and saving happen on the same new context; any database error here
                // propagates to the caller.
                await db.SaveChangesAsync();

                // The same instance is returned, with any store-generated values that EF writes
                // back after saving.
                return inc;
            }
        }
        /// <summary>
        /// Direct database reads; each method opens its own model context, so returned entities
        /// come from separate contexts.
        /// </summary>
        public class load
        {
            /// <summary>
            /// Synchronous load of the whole table, kept private and exposed only through allAsync.
            /// </summary>
            static List<accounting.db.billToPayProjectSecSet> all()
            {
                model db = new model();
                return db.billToPayProjectSecSets.ToList();
            }
            public async static Task<List<accounting.db.billToPayProjectSecSet>> allAsync()
            {
                // Task.Run moves the blocking ToList off the calling thread instead of using an
                // async EF query.
                return await Task.Run(() => all());
            }
            public async static Task<accounting.db.billToPayProjectSecSet> byValues(long clientUserId, long projectId)
            {
                model db = new model();
                // Matches on both the user and the project id; no ordering is applied, so if
                // several rows match, which one comes back is not fixed. Null is returned when
                // none match.
                return await db.billToPayProjectSecSets.Where(w => w.clientUserId == clientUserId && w.billToPayProjectId == projectId).FirstOrDefaultAsync();
            }
            public async static Task<List<accounting.db.billToPayProjectSecSet>> take100Async()
            {
                model db = new model();
                // Ordering by Id descending returns the 100 highest ids first.
                return await db.billToPayProjectSecSets.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }
            public async static Task<List<accounting.db.billToPayProjectSecSet>> take(int takeCount)
            {
                model db = new model();
                // Same query as take100Async with a caller-chosen count; a count of 0 gives an
                // empty list.
                return await db.billToPayProjectSecSets.OrderByDescending(ob => ob.Id).Take(takeCount).ToListAsync();
            }
            public static accounting.db.billToPayProjectSecSet byId(long incId)
            {
                model db = new model();
                // Returns null when no row has this id.
                return db.billToPayProjectSecSets.Where(w => w.Id == incId).FirstOrDefault();
            }
            public async static Task<accounting.db.billToPayProjectSecSet> byIdAsync(long incId)
            {
                // Wraps the synchronous byId in Task.Run, the same way allAsync wraps all.
                return await Task.Run(() => byId(incId));
            }
            public async static Task<List<accounting.db.billToPayProjectSecSet>> billToPay(long billToPay)
            {
                model db = new model();
                // Returns every access record for one project; an unknown project id gives an
                // empty list, not null.
                return await db.billToPayProjectSecSets.Where(w => w.billToPayProjectId == billToPay).ToListAsync();
            }
            public async static Task<List<accounting.db.billToPayProjectSecSet>> byClientUser(long clientUserId)
            {
                model db = new model();
                // Returns every project access record held by one client user, empty when there
                // are none.
                return await db.billToPayProjectSecSets.Where(w => w.clientUserId == clientUserId).ToListAsync();
            }
        }
        /// <summary>
        /// Row shapes for grids; the DisplayName attributes supply the column headers when columns
        /// are generated from the properties.
        /// </summary>
        public class dataGridView
        {
            /// <summary>
            /// One grid row per project: its number, firm and project name, with nothing computed
            /// here.
            /// </summary>
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }

                [DisplayName("Фирма")]
                public String? firm { get; set; }
                [DisplayName("Проект")]
                public String? name { get; set; }
            }
            /// <summary>
            /// One grid row per photo report; callers fill the values.
            /// </summary>
            public class report
            {
                [DisplayName("№")]
                public long Id { get; set; }

                [DisplayName("Тип фото")]
                public String? type { get; set; }
                [DisplayName("Заказ")]
                public String? manOrder { get; set; }
                [DisplayName("Конграгент")]
                public String? contragent { get; set; }
                /// <summary>
                /// Non-nullable, so a row whose date is never set shows DateTime's default value.
                /// </summary>
                [DisplayName("Дата загрузки фото")]
                public DateTime dt { get; set; }
            }
        }
    }
}
