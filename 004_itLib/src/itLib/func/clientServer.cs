/*
 * Wraps the records of services assigned to clients in two ways. The nested api classes send HTTP
 * requests to the address from apiSrvCurrent() and turn the JSON replies into
 * itLib.db.clientServer objects. The add and load classes reach the table directly, each call
 * through its own new model2 Entity Framework context. Every api route ends with one path segment
 * that holds either the id or the record's text, then a comma, then the caller's authString. Reads
 * and deletes log failures to the console and return null, while the putData calls let exceptions
 * reach the caller. comboBoxs builds its picker from api.getData.all, and dataGridView defines row
 * shapes with column captions.
 */
using itLib.db;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.prosody.db;
using cybetix.tools;
using cybetix.tools.cB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using static itLib.globalConst;
using static System.Net.Mime.MediaTypeNames;

namespace itLib.func
{
    /// <summary>
    /// Holds no state: every member is a static method or a nested row type, so calls can be made
    /// in any order.
    /// </summary>
    public class clientServer
    {
        /// <summary>
        /// Each method here creates its own HttpClient and builds the URL by string concatenation
        /// from apiSrvCurrent(). It deserializes the reply body with Newtonsoft.Json.
        /// </summary>
        public class api
        {
            public class getData
            {

                /// <summary>
                /// Fetches one record. For id 42 the request goes to apiSrvCurrent() +
                /// "/api/clientServer/byId/42," followed by authString. The reply text is handed to
                /// JsonConvert. A body holding the JSON literal null also yields null, and a body
                /// that is not a record throws into the catch below.
                /// </summary>
                public static async Task<itLib.db.clientServer> byId(long id, string authString)
                {
                    string url = apiSrvCurrent() + "/api/clientServer/byId/" + id + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<itLib.db.clientServer>(data);
                            }
                            //------------
                        }
                    }
                    catch (Exception e)
                    {
                        // Connection, read and parse errors all arrive here. They are written only
                        // to the console, and the method falls through to return null.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;

                }

                /// <summary>
                /// Same pattern as byId on the byClientId route, but deserializes a JSON array. An
                /// empty array gives an empty list, while any logged failure gives null, so callers
                /// can tell the two apart.
                /// </summary>
                public static async Task<List<itLib.db.clientServer>> byClientId(long id, string authString)
                {
                    string url = apiSrvCurrent() + "/api/clientServer/byClientId/" + id + "," + authString;
                    try
                    {
                        var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.clientServer>>(data);
                            }
                            //------------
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
                /// This route has no id part, so authString follows the slash directly.
                /// comboBoxs.allTypes depends on this method for its data.
                /// </summary>
                public static async Task<List<itLib.db.clientServer>> all(string authString)
                {
                    string url = apiSrvCurrent() + "/api/clientServer/all/" + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.clientServer>>(data);
                            }
                            //------------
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
                /// Same as all but on the take100 route. For the matching local query, see
                /// load.take100Async, which returns the 100 rows with the highest Id.
                /// </summary>
                public static async Task<List<itLib.db.clientServer>> take100(string authString)
                {
                    string url = apiSrvCurrent() + "/api/clientServer/take100/" + authString;
                    try
                    {
                        var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.clientServer>>(data);
                            }
                            //------------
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
            /// These write calls have no try/catch. A failed connection or a reply that cannot be
            /// parsed throws into the caller instead of returning null.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// Posts inc as the JSON body, serialized by System.Net.Http.Json, and parses the
                /// reply with Newtonsoft. The URL also carries inc's ToString text before the
                /// comma, which is empty when inc is null. The result is a new object built from
                /// the reply, not inc itself, so values set by the server appear only on the
                /// result.
                /// </summary>
                public static async Task<itLib.db.clientServer> putNewAsync(itLib.db.clientServer inc, string authString)
                {
                    using var httpClient = new HttpClient();
                    string url = apiSrvCurrent() + "/api/clientServer/new/" + inc?.ToString() + "," + authString;
                    //---------------
                    using var response = await httpClient.PostAsJsonAsync(url, inc);
                    using (var content = response.Content)
                    {
                        //------------
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<itLib.db.clientServer>(data);
                        }
                        //------------
                    }
                    return null;
                }

                /// <summary>
                /// Sends an HTTP PUT to the modify route, otherwise like putNewAsync. Read the
                /// stored state from the returned object, because inc is left unchanged.
                /// </summary>
                public static async Task<itLib.db.clientServer> putModifyAsync(itLib.db.clientServer inc, string authString)
                {
                    using var httpClient = new HttpClient();
                    string url = apiSrvCurrent() + "/api/clientServer/modify/" + inc?.ToString() + "," + authString;
                    //---------------
                    using var response = await httpClient.PutAsJsonAsync(url, inc);
                    using (var content = response.Content)
                    {
                        //------------
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<itLib.db.clientServer>(data);
                        }
                        //------------
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Sends an HTTP DELETE for the record whose Id is inc, for example
                /// ".../delete/byId/42," plus authString. It parses whatever record JSON comes
                /// back, and errors are logged and give null as in getData.
                /// </summary>
                public static async Task<itLib.db.clientServer> init(long inc, string authString)
                {
                    var httpClient = new HttpClient();
                    string url = apiSrvCurrent() + "/api/clientServer/delete/byId/" + inc + "," + authString;
                    //---------------------
                    try
                    {
                        using (var response = await httpClient.DeleteAsync(url))
                        using (var content = response.Content)
                        {
                            //------------
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<itLib.db.clientServer>(data);
                            }
                            //------------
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
            /// Writes straight to the database, with no API call and no authString. EF Core copies
            /// store-generated values back into the tracked entity on save, so the returned object
            /// is the same instance the caller passed. A failed save throws to the caller.
            /// </summary>
            public static async Task<itLib.db.clientServer> initAsync(itLib.db.clientServer inc)
            {
                using model2 db = new();
                //----------
                db.clientServers.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }
        }

        public class load
        {
            /// <summary>
            /// Synchronous read of the whole table, reached from outside through allAsync.
            /// </summary>
            private static List<itLib.db.clientServer> all()
            {
                model2 db = new();
                return db.clientServers.ToList();
            }
            /// <summary>
            /// Runs the blocking all() on a thread-pool thread via Task.Run, so an awaiting UI
            /// thread stays free while the table loads.
            /// </summary>
            public static async Task<List<itLib.db.clientServer>> allAsync()
            {
                return await Task.Run(() =>
                {
                    return all();
                });
            }


            /// <summary>
            /// Sorts by Id descending before Take(100), so the result holds the 100 highest Ids,
            /// largest first. A table of 30 rows returns all 30.
            /// </summary>
            public static async Task<List<itLib.db.clientServer>> take100Async()
            {
                model2 db = new();
                return await db.clientServers.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }

            /// <summary>
            /// The clientId filter runs inside the SQL query. With no match the result is an empty
            /// list, not null.
            /// </summary>
            public static async Task<List<itLib.db.clientServer>> byClientId(long clientId)
            {
                model2 db = new();
                return await db.clientServers.Where(w => w.clientId == clientId)
                    .ToListAsync();
            }

            /// <summary>
            /// FirstOrDefault gives null when no row has incId.
            /// </summary>
            public static itLib.db.clientServer byId(long incId)
            {
                model2 db = new();
                return db.clientServers.Where(w => w.Id == incId).FirstOrDefault();
            }
            public static async Task<itLib.db.clientServer> byIdAsync(long incId)
            {
                // Wraps the synchronous byId in Task.Run so callers can await it.
                return await Task.Run(() => { return byId(incId); });
            }
        }

        public class comboBoxs
        {
            /// <summary>
            /// Builds the type picker: one item per distinct type taken from api.getData.all,
            /// sorted by text, with a blank choice in front.
            /// </summary>
            public static async Task<List<ComboboxItem>> allTypes(string authString)
            {
                try
                {
                    var inc = new List<ComboboxItem>();
                    var list = await api.getData.all(authString);
                    // A null list means the API call failed. The caller then gets an empty list,
                    // without even the blank entry.
                    if (list == null) { return inc; }
                    foreach (var a in list)
                    {
                        // Scans the items gathered so far, so the first record seen for each type
                        // wins and its Id becomes the item ID. For example, records (Id 5, "NAS"),
                        // (Id 7, "NAS") and (Id 3, "Router") give NAS with ID 5 and Router with ID
                        // 3.
                        if (inc.Where(w => w.Value == a.type).Count() == 0) { inc.Add(new ComboboxItem { ID = a.Id, Value = a.type }); }
                    }
                    // Ascending order by Value, so the example stays NAS, Router.
                    var res = from O in inc orderby O.Value select O;
                    inc = res.Select(s => s).ToList();
                    //-------------
                    var item = new ComboboxItem();
                    item.ID = "0";
                    item.Value = "";
                    // The blank item with ID "0" is inserted after sorting so that it always sits
                    // at index 0. The example ends as "", NAS, Router.
                    inc.Insert(0, item);
                    return inc;
                }
                catch (Exception) { return null; }
            }
        }

        /// <summary>
        /// Row shapes for binding lists to grids. DisplayName supplies the column header that a
        /// grid shows, written here in Russian.
        /// </summary>
        public class dataGridView
        {
            public class main
            {
                /// <summary>
                /// The "№" header labels the record number column.
                /// </summary>
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Название")]
                public string name { get; set; }
                [DisplayName("Комментарий")]
                public string comment { get; set; }
                [DisplayName("Производитель")]
                public string manufacturer { get; set; }
                [DisplayName("Тип")]
                public string type { get; set; }
                /// <summary>
                /// The dt value appears under the creation-date header.
                /// </summary>
                [DisplayName("Дата создания")]
                public DateTime dt { get; set; }
            }

            /// <summary>
            /// This second row shape carries headers for photo type, order, counterparty and photo
            /// upload date.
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
