/*
 * Reads and writes warehouse stock records of type itInventWH.db.mainWH in two ways. The api
 * classes call the mainWH routes of the web API and parse the JSON replies with Newtonsoft. The
 * add and load classes work directly on the itInventWH.model Entity Framework context. The API
 * methods append authString after a comma to the URL; getData and delete turn any exception into a
 * console message and null, while putData lets exceptions through. Each method opens its own
 * HttpClient or context, so calls share no state, and dataGridView only defines grid column
 * classes.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Net.Http.Json;
using itInventWH.db;
using itInventWH.db.func;
using itLib.func.internalFunct;
using itLib.db;
using Microsoft.EntityFrameworkCore;

namespace itLib.func;
public class mainWH
{
    public mainWH() { }
    public class api
    {
        public api() { }
        public class getData
        {

            /// <summary>
            /// Parses whatever body the server returns as one record, without checking the status
            /// code. An empty body gives null.
            /// </summary>
            public static async Task<itInventWH.db.mainWH> byId(Int64 id, string authString)
            {
                string queryString = globalConst.apiSrvCurrent() + "/api/mainWH/byId/" + id.ToString() + "," + authString;
                try
                {
                    using HttpClient client = new HttpClient();
                    using (HttpResponseMessage response = await client.GetAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<itInventWH.db.mainWH>(mycontent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(ex);
                }
                return null;
            }

            public static async Task<List<itInventWH.db.mainWH>?> all(string authString)
            {
                string queryString = globalConst.apiSrvCurrent() + "/api/mainWH/all/" + authString;
                try
                {
                    using HttpClient client = new HttpClient();
                    using (HttpResponseMessage response = await client.GetAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<List<itInventWH.db.mainWH>>(mycontent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(ex);
                }
                return null;
            }

            /// <summary>
            /// id and type go into the path unchanged. For example, id 7, type "box" and authString
            /// "k" request .../api/mainWH/all/byParam/7,box,k, so a type containing a comma or
            /// slash changes how the segment reads.
            /// </summary>
            public static async Task<List<itInventWH.db.mainWH>?> allByParam(Int64 id, string type, string authString)
            {
                string queryString = globalConst.apiSrvCurrent() + "/api/mainWH/all/byParam/" + id.ToString() + "," + type + "," + authString;
                try
                {
                    using HttpClient client = new HttpClient();
                    using (HttpResponseMessage response = await client.GetAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<List<itInventWH.db.mainWH>>(mycontent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(ex);
                }
                return null;
            }

            /// <summary>
            /// Calls the server's take100 route and returns the server's selection. The local
            /// take100Async takes the 100 highest Ids instead.
            /// </summary>
            public static async Task<List<itInventWH.db.mainWH>?> take100(string authString)
            {
                string queryString = globalConst.apiSrvCurrent() + "/api/mainWH/take100/" + authString;
                try
                {
                    using HttpClient client = new HttpClient();
                    using (HttpResponseMessage response = await client.GetAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<List<itInventWH.db.mainWH>>(mycontent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(ex);
                }
                return null;
            }
        }
        /// <summary>
        /// These methods have no try/catch, so network and JSON errors reach the caller. The body
        /// is written by System.Text.Json and the reply is read by Newtonsoft.
        /// </summary>
        public class putData
        {
            /// <summary>
            /// The record travels in the POST body. inc?.ToString() is also placed in the path
            /// before authString.
            /// </summary>
            public static async Task<itInventWH.db.mainWH?> putNewAsync(itInventWH.db.mainWH inc, string authString)
            {
                using var httpClient = new HttpClient();
                string queryString = globalConst.apiSrvCurrent() + "/api/mainWH/new/" + inc?.ToString() + "," + authString;
                using var response = await httpClient.PostAsJsonAsync(queryString, inc);
                using (HttpContent content = response.Content)
                {
                    string mycontent = await content.ReadAsStringAsync();
                    if (mycontent != null)
                    {
                        return JsonConvert.DeserializeObject<itInventWH.db.mainWH>(mycontent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Sends a PUT to the modify route. The path has no numeric Id, so the record is
            /// identified only by the JSON body.
            /// </summary>
            public static async Task<itInventWH.db.mainWH?> putModifyAsync(itInventWH.db.mainWH inc, string authString)
            {
                using var httpClient = new HttpClient();
                string queryString = globalConst.apiSrvCurrent() + "/api/mainWH/modify/" + inc?.ToString() + "," + authString;
                using var response = await httpClient.PutAsJsonAsync(queryString, inc);
                using (HttpContent content = response.Content)
                {
                    string mycontent = await content.ReadAsStringAsync();
                    if (mycontent != null)
                    {
                        return JsonConvert.DeserializeObject<itInventWH.db.mainWH>(mycontent);
                    }
                }
                return null;
            }
        }
        public class delete
        {
            /// <summary>
            /// Sends a DELETE by Id and parses the reply as a record. Errors are logged to the
            /// console and give null.
            /// </summary>
            public static async Task<itInventWH.db.mainWH?> init(Int64 inc, string authString)
            {
                using var httpClient = new HttpClient();
                string queryString = globalConst.apiSrvCurrent() + "/api/mainWH/delete/byId/" + inc.ToString() + "," + authString;
                try
                {
                    using (HttpResponseMessage response = await httpClient.DeleteAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<itInventWH.db.mainWH>(mycontent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(ex);
                }

                return null;
            }
        }
    }

    public class add
    {
        /// <summary>
        /// Inserts inc through a new context and returns the same instance. EF Core writes any
        /// store-generated key back onto it during SaveChangesAsync.
        /// </summary>
        public static async Task<itInventWH.db.mainWH?> initAsync(itInventWH.db.mainWH inc)
        {

            using var db = new itInventWH.model();
            db.mainWHs.Add(inc);
            await db.SaveChangesAsync();
            return inc;
        }
    }

    public class load
    {
        /// <summary>
        /// Loads the whole table synchronously. It is private and only allAsync calls it.
        /// </summary>
        private static List<itInventWH.db.mainWH>? all()
        {
            using itInventWH.model dbContext = new itInventWH.model();
            return dbContext.mainWHs.ToList();
        }

        /// <summary>
        /// A record is returned only when both itemType and itemId match. The string comparison
        /// follows the database's rules.
        /// </summary>
        public static async Task<List<itInventWH.db.mainWH>?> allByParam(Int64 itemId, string itemType)
        {
            using itInventWH.model dbContext = new itInventWH.model();
            return await dbContext.mainWHs.Where(w => w.itemType == itemType && w.itemId == itemId).ToListAsync();
        }

        /// <summary>
        /// Runs the synchronous all() on a thread-pool thread so the caller is not blocked.
        /// </summary>
        public static async Task<List<itInventWH.db.mainWH>?> allAsync()
        {
            return await Task.Run(() => { return all(); });
        }

        /// <summary>
        /// Orders by Id descending, giving the 100 highest Ids, or fewer if the table is smaller.
        /// </summary>
        public static async Task<List<itInventWH.db.mainWH>?> take100Async()
        {
            using var dbContext = new itInventWH.model();
            return await dbContext.mainWHs.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();

        }
        /// <summary>
        /// Synchronous lookup that returns null when no record has incId. byIdAsync wraps it in
        /// Task.Run.
        /// </summary>
        public static itInventWH.db.mainWH? byId(Int64 incId)
        {
            using itInventWH.model dbContext = new itInventWH.model();
            return dbContext.mainWHs.Where(w => w.Id == incId).FirstOrDefault();
        }

        public static async Task<itInventWH.db.mainWH?> byIdAsync(Int64 incId)
        {
            return await Task.Run(() => { return byId(incId); });
        }
    }

    public class dataGridView
    {
        public dataGridView() { }
        /// <summary>
        /// Describes a grid row for stock records, with DisplayName supplying the column headers.
        /// </summary>
        public class main
        {
            [DisplayName("№")]
            public Int64 Id { get; set; }
            [DisplayName("Кол-во")]
            public int count { get; set; }
            [DisplayName("Комментарий")]
            public string? comment { get; set; }
            
            [DisplayName("Дата создания")]
            public DateTime dt { get; set; }

        }
        /// <summary>
        /// Describes a grid row for a report list, with DisplayName supplying the headers. No
        /// method here fills it.
        /// </summary>
        public class report
        {
            [DisplayName("№")]
            public Int64 Id { get; set; }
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
