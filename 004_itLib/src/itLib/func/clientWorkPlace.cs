/*
 * Gives two ways to reach workstation records: static HTTP calls to the current API server, and
 * static Entity Framework Core queries through a model2 context. Each HTTP call builds its URL
 * from the API base, an endpoint path, the key and the auth string, then reads the reply into the
 * entity with Newtonsoft.Json. The HTTP methods and the database methods share no state, since
 * every call creates its own HttpClient or context, so no call order is required. comboBoxs builds
 * a sorted, deduplicated list of types from the API's full record list. dataGridView holds row
 * models whose DisplayName attributes give the grid column headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using Microsoft.EntityFrameworkCore;
using System.Net.Http.Json;

using itLib.db;
using cybetix.tools.cB;
using Newtonsoft.Json;

namespace itLib.func
{
    /// <summary>
    /// Shares its name with the entity class, so every use of the entity is written in full as
    /// itLib.db.clientWorkPlace to tell the two apart.
    /// </summary>
    public class clientWorkPlace
    {
        // Main Section -------------------------------------------------------------------------
        
        public clientWorkPlace()
        {}

        // API Section -------------------------------------------------------------------------
        
        public class api
        {
            public api()
            {}
            
            public class getData
            {
                /// <summary>
                /// Fetches one record; for id 42 and auth "abc" the URL ends in
                /// "/api/clientWorkPlace/byId/42,abc", with the auth string joined to the key by a
                /// comma.
                /// </summary>
                public static async Task<itLib.db.clientWorkPlace> byId(long id, string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/clientWorkPlace/byId/" + id.ToString() + "," + authString;
                    try
                    {
                        using HttpClient client_ = new HttpClient();
                        using (HttpResponseMessage response_ = await client_.GetAsync(q))
                        {
                            using (HttpContent content_ = response_.Content)
                            {
                                // The response status is not checked: whatever body arrives is
                                // handed to the deserializer, and a body that does not parse as a
                                // record throws into the catch below.
                                string fromBody = await content_.ReadAsStringAsync();
                                if (fromBody != null)
                                {return JsonConvert.DeserializeObject<itLib.db.clientWorkPlace>(fromBody);} else {return null;}
                            }
                        }
                    }
                    catch (Exception ex) 
                    {
                        // Failures are only written to the console and the method falls through to
                        // return null, so a caller gets the same null for a failed request as for
                        // any other empty result.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                
                /// <summary>
                /// Same request pattern as byId, but the reply is read as a list of records for the
                /// given client id.
                /// </summary>
                public static async Task<List<itLib.db.clientWorkPlace>> byClientId(long id, string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/clientWorkPlace/byClientId/" + id.ToString() + "," + authString;
                    try
                    {
                        using HttpClient client_ = new HttpClient();
                        using (HttpResponseMessage response_ = await client_.GetAsync(q))
                        {
                            using (HttpContent content_ = response_.Content)
                            {
                                string fromBody = await content_.ReadAsStringAsync();
                                if (fromBody != null)
                                {return JsonConvert.DeserializeObject<List<itLib.db.clientWorkPlace>>(fromBody);} else {return null;}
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
                
                /// <summary>
                /// Same pattern as byClientId, keyed by a client user id; the server side decides
                /// which field that id is matched against.
                /// </summary>
                public static async Task<List<itLib.db.clientWorkPlace>> byClientUserId(long id, string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/clientWorkPlace/byClientUserId/" + id.ToString() + "," + authString;
                    try
                    {
                        using HttpClient client_ = new HttpClient();
                        using (HttpResponseMessage response_ = await client_.GetAsync(q))
                        {
                            using (HttpContent content_ = response_.Content)
                            {
                                string fromBody = await content_.ReadAsStringAsync();
                                if (fromBody != null)
                                {return JsonConvert.DeserializeObject<List<itLib.db.clientWorkPlace>>(fromBody);} else {return null;}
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
                                
                /// <summary>
                /// Asks for every record; the URL has no key, so the auth string directly follows
                /// the endpoint path. comboBoxs.allTypes depends on this call.
                /// </summary>
                public static async Task<List<itLib.db.clientWorkPlace>> all(string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/clientWorkPlace/all/" + authString;
                    try
                    {
                        using HttpClient client_ = new HttpClient();
                        using (HttpResponseMessage response_ = await client_.GetAsync(q))
                        {
                            using (HttpContent content_ = response_.Content)
                            {
                                string fromBody = await content_.ReadAsStringAsync();
                                if (fromBody != null)
                                {return JsonConvert.DeserializeObject<List<itLib.db.clientWorkPlace>>(fromBody);} else {return null;}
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
                
                /// <summary>
                /// Asks the server for a capped list of records; the matching database query,
                /// take100Async, returns the 100 with the highest Id.
                /// </summary>
                public static async Task<List<itLib.db.clientWorkPlace>> take100(string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/clientWorkPlace/take100/" + authString;
                    try
                    {
                        using HttpClient client_ = new HttpClient();
                        using (HttpResponseMessage response_ = await client_.GetAsync(q))
                        {
                            using (HttpContent content_ = response_.Content)
                            {
                                string fromBody = await content_.ReadAsStringAsync();
                                if (fromBody != null)
                                {return JsonConvert.DeserializeObject<List<itLib.db.clientWorkPlace>>(fromBody);} else {return null;}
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

            public class putData
            {
                /// <summary>
                /// Unlike the getData calls there is no try/catch here, so network and parse
                /// exceptions reach the caller. The record is sent as a JSON body and its ToString
                /// text is also put into the path before the auth string.
                /// </summary>
                public static async Task<itLib.db.clientWorkPlace> putNewAsync(itLib.db.clientWorkPlace inc, string authString)
                {
                    using HttpClient client_ = new HttpClient();
                    string postpath = globalConst.apiSrvCurrent() + "/api/clientWorkPlace/new/" + inc?.ToString() + "," + authString;
                    // PostAsJsonAsync serializes the body with System.Text.Json, while the reply
                    // is read with Newtonsoft.Json, so both must agree on the entity's property
                    // names.
                    var response_ = await client_.PostAsJsonAsync(postpath, inc);
                    using (HttpContent content_ = response_.Content)
                    {
                        var fromBody = await content_.ReadAsStringAsync();
                        if (fromBody != null)
                        {return JsonConvert.DeserializeObject<itLib.db.clientWorkPlace>(fromBody);}
                    }
                    return null;
                }
                
                /// <summary>
                /// Same as putNewAsync but sent with PUT to the modify endpoint; the result is
                /// whatever record the server sends back, not the object that was passed in.
                /// </summary>
                public static async Task<itLib.db.clientWorkPlace> putModifyAsync(itLib.db.clientWorkPlace inc, string authString)
                {
                    using HttpClient client_ = new HttpClient();
                    string postpath = globalConst.apiSrvCurrent() + "/api/clientWorkPlace/modify/" + inc?.ToString() + "," + authString;
                    var response_ = await client_.PutAsJsonAsync(postpath , inc);
                    using (HttpContent content_ = response_.Content)
                    {
                        var fromBody = await content_.ReadAsStringAsync();
                        if (fromBody != null)
                        {return JsonConvert.DeserializeObject<itLib.db.clientWorkPlace>(fromBody);}
                    }
                    return null;
                }
            }
            
            public class delete
            {
                /// <summary>
                /// Deletes by id; for id 7 the URL ends in "/delete/byId/7,auth". The reply body is
                /// read as a record, and null comes back on any exception.
                /// </summary>
                public static async Task<itLib.db.clientWorkPlace> init(long inc, string authString)
                {
                    using HttpClient client_ = new HttpClient();
                    string postpath = globalConst.apiSrvCurrent() + "/api/clientWorkPlace/delete/byId/" + inc.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage response_ = await client_.DeleteAsync(postpath))
                        {
                            using (HttpContent content_ = response_.Content)
                            {
                                string fromBody = await content_.ReadAsStringAsync();
                                if (fromBody != null)
                                {return JsonConvert.DeserializeObject<itLib.db.clientWorkPlace>(fromBody);} else {return null;}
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
        
        // Add ----------------------------------------------------------------------------------
        public class add
        {
            // новая машина
            public static async Task<itLib.db.clientWorkPlace> initAsync(itLib.db.clientWorkPlace inc)
            {
                // The collection initializer adds inc to the context's clientWorkPlaces set, which
                // marks it as Added; SaveChangesAsync then inserts it. The same instance is
                // returned, carrying any values the save wrote back to it.
                model2 db = new model2 {clientWorkPlaces = {inc}};
                await db.SaveChangesAsync();
                return inc;
            }
        }

        // Load ---------------------------------------------------------------------------------
        public class load
        {
            // Все
            private static List<itLib.db.clientWorkPlace> all()
            {
                // Loads the whole table synchronously into memory, so the cost grows with the
                // number of records.
                model2 db = new();
                return db.clientWorkPlaces.ToList();
            }

            // Все
            public static async Task<List<itLib.db.clientWorkPlace>> allAsync()
            {
                // Moves the synchronous load onto a thread-pool thread so the caller can await it.
                return await Task.Run(() => 
                {
                    return all();
                });
            }
            
            // Последние 100
            public static async Task<List<itLib.db.clientWorkPlace>> take100Async()
            {
                model2 db = new();
                // Sorting by Id descending before Take gives the highest Ids first; with Ids 1 to
                // 250 the result runs from 250 down to 151.
                return await db.clientWorkPlaces.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }

            // По клиенту
            public static async Task<List<itLib.db.clientWorkPlace>> byClientId(long clientId)
            {
                model2 db = new();
                return await db.clientWorkPlaces.Where(w => w.clientId == clientId).ToListAsync();
            }
            
            // По пользователю
            public static async Task<List<itLib.db.clientWorkPlace>> byClientUserId(long clientUserId)
            {
                model2 db = new();
                // The user id is matched against the IDToConnect column, not against a column
                // named for users.
                return await db.clientWorkPlaces.Where(w =>w.IDToConnect == clientUserId).ToListAsync();
            }
            
            // Вывод по ID
            public static itLib.db.clientWorkPlace byId(long incId)
            {
                model2 db = new();
                // FirstOrDefault returns null when no row has this Id.
                return db.clientWorkPlaces.Where(w => w.Id == incId).FirstOrDefault();
            }

            public static async Task<itLib.db.clientWorkPlace> byIdAsync(long incId)
            {
                // Runs the synchronous byId on the thread pool so it can be awaited.
                return await Task.Run(() => 
                {
                    return byId(incId);
                });
            }
        }

        // comboBoxs ----------------------------------------------------------------------------
        public class comboBoxs
        {
            /// <summary>
            /// Builds type choices from the API list. When the API returns null, the result is an
            /// empty list with no blank entry. When an exception is thrown, the result is null.
            /// </summary>
            public static async Task<List<ComboboxItem>> allTypes(string authString)
            {
                try
                {
                    List<ComboboxItem> list = new List<ComboboxItem>();

                    List<itLib.db.clientWorkPlace> q = await clientWorkPlace.api.getData.all(authString);
                    if (q != null)
                    {
                        foreach (var s in q)
                        {
                            // Keeps only the first record seen for each type, so its Id stands for
                            // the whole type. For example, records (1,"PC"), (2,"Laptop") and
                            // (3,"PC") give PC with ID 1 and Laptop with ID 2.
                            if (list.Where(w => w.Value == s.type).Count() == 0)
                            {
                                ComboboxItem v = new ComboboxItem();
                                v.ID = s.Id;
                                v.Value = s.type;
                                list.Add(v);
                            }
                        }

                        // Sorting by Value puts the example in the order Laptop, PC.
                        var z = list.OrderBy(O => O.Value);
                        list = z.Select(s => s).ToList();
                        
                        // The blank entry is inserted at index 0 after sorting so it always stays
                        // first. The example becomes blank (ID "0"), Laptop, PC.
                        ComboboxItem o = new ComboboxItem();
                        o.ID = "0";
                        o.Value = "";
                        list.Insert(0, o);
                        return list;
                    }
                    else {return list;}
                }
                catch(Exception) {return null;}
            }
        }

        // dataGridView -------------------------------------------------------------------------
        public class dataGridView
        {
            public dataGridView()
            {}

            /// <summary>
            /// Row shape for the main workstation grid; each DisplayName attribute becomes that
            /// column's header text.
            /// </summary>
            public class main
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }

                [System.ComponentModel.DisplayName("Название")]
                public string name { get; set; }
                
                [System.ComponentModel.DisplayName("Комментарий")]
                public string comment { get; set; }
                
                [System.ComponentModel.DisplayName("Производитель")]
                public string manufacturer { get; set; }
                
                [System.ComponentModel.DisplayName("Тип")]
                public string type { get; set; }
                                
                [System.ComponentModel.DisplayName("Дата создания")]
                public DateTime dt { get; set; }
            }

            /// <summary>
            /// Row shape for a report grid: an Id, a type, an order, a counterparty and a date,
            /// each with its own header text.
            /// </summary>
            public class report
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }

                [System.ComponentModel.DisplayName("Тип фото")]
                public string type { get; set; }
                
                [System.ComponentModel.DisplayName("Заказ")]
                public string manOrder { get; set; }
                
                [System.ComponentModel.DisplayName("Конграгент")]
                public string contragent { get; set; }

                [System.ComponentModel.DisplayName("Дата загрузки фото")]
                public DateTime dt { get; set; }
            }
        }
    }
}
