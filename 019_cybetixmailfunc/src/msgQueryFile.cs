/*
 * Moves msgQueryFile records two ways: the nested api classes fetch and send them over HTTP to a
 * remote mail service, and add, del, modify and load read and write them directly through a new
 * model context per call. Remote calls build a URL from the awaited globalConst.apiSrvCurrent()
 * base, a route, an optional key and the auth string, then turn the JSON reply into entities with
 * Newtonsoft. func.initNew is the local entry point that wraps raw file bytes, a query id and a
 * name into a new entity and passes it to add.init. dataGridView.allSamples only carries column
 * captions for grid display.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Net.Http.Json;

namespace cybetix.mail.func
{
    public class msgQueryFile
    {
        public msgQueryFile() { }
        public class api
        {
            public api() { }
            public class getData
            {
                /// <summary>
                /// Example: id 42 with authString "k" requests base +
                /// "/api/mailService/msgQueryFile/byId/42,k". Any exception, from the request or
                /// from JSON parsing, is written to the console and ends as null. No status check
                /// is made, so the body of an error reply still goes to the deserializer.
                /// </summary>
                public static async Task<cybetix.mail.db.msgQueryFile> byId(Int64 id, string authString)
                {
                    string url = await globalConst.apiSrvCurrent()  + "/api/mailService/msgQueryFile/byId/" + id + ","+ authString;

                    try
                    {
                        using System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();

                        using HttpResponseMessage res = await httpClient.GetAsync(url);
                        using HttpContent content = res.Content;

                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<cybetix.mail.db.msgQueryFile>(data);
                    }
                    }
                    catch (Exception exception)
                    {

                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exception);
                    }

                    return null;

                }

                /// <summary>
                /// Same pattern as byId, but the route carries the query id and the reply is read
                /// as a list. A null result means either a caught failure or a reply that
                /// deserialized to null.
                /// </summary>
                public static async Task<List<cybetix.mail.db.msgQueryFile>> byQueryId(Int64 value, string authString)
                {
                    string url = await globalConst.apiSrvCurrent()  + "/api/mailService/msgQueryFile/byQueryId/" + value + ","+ authString;

                    try
                    {

                        using System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();

                        using HttpResponseMessage res = await httpClient.GetAsync(url);
                        using HttpContent content = res.Content;

                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<List<cybetix.mail.db.msgQueryFile>>(data);
                    }
                    }
                    catch (Exception exception)
                    {

                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exception);
                    }

                    return null;

                }

                /// <summary>
                /// The route has no key, only the auth string after all/. Failures are logged and
                /// become null, as in the other getters.
                /// </summary>
                public static async Task<List<cybetix.mail.db.msgQueryFile>> all(string authString) {
                    string url = await globalConst.apiSrvCurrent() + "/api/mailService/msgQueryFile/all/"+ authString;
                    try
                    {
                        using System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();

                        using HttpResponseMessage res = await httpClient.GetAsync(url);
                        using HttpContent content = res.Content;

                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<List<cybetix.mail.db.msgQueryFile>>(data);
                    }
                    }
                    catch (Exception exception)
                    {

                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exception);
                    }

                    return null;
                    
                }

            }

            public class putData
            {
                /// <summary>
                /// Unlike the getters, there is no try/catch, so network and JSON errors reach the
                /// caller. The body is written by System.Text.Json through PostAsJsonAsync, while
                /// the reply is read by Newtonsoft, so each library's attributes shape only its own
                /// direction. The URL also embeds inc's ToString() text before the auth string.
                /// </summary>
                public static async Task<cybetix.mail.db.msgQueryFile> putNewAsync(cybetix.mail.db.msgQueryFile inc, string authString)
                {
                    using HttpClient client = new HttpClient();
                    string url = await globalConst.apiSrvCurrent() + "/api/mailService/msgQueryFile/new/" + (inc?.ToString()) + ","+ authString;

                    HttpResponseMessage res = await client.PostAsJsonAsync(url, inc);
                    using HttpContent content = res.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<cybetix.mail.db.msgQueryFile>(data);
                    }
                    return null;
                }
                /// <summary>
                /// Mirrors putNewAsync with an HTTP PUT to the modify route. The server's reply,
                /// not inc, is what comes back.
                /// </summary>
                public static async Task<cybetix.mail.db.msgQueryFile> putModifyAsync(cybetix.mail.db.msgQueryFile inc, string authString)
                {
                    using HttpClient client = new HttpClient();
                    string url =  await globalConst.apiSrvCurrent()  + "/api/mailService/msgQueryFile/modify/" + (inc?.ToString()) + ","+ authString;

                    HttpResponseMessage res = await client.PutAsJsonAsync(url, inc);
                    using HttpContent content = res.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<cybetix.mail.db.msgQueryFile>(data);
                    }
                    return null;
                }


            }
        }

public class fileToLoad
    {
        public string filename { get; set; }
        public byte[] data { get; set; }
   }
public class func
        {
           /// <summary>
           /// Stamps the new entity with local DateTime.Now and stores it synchronously via
           /// add.init. outItem ends up as that same instance after SaveChanges, so values EF Core
           /// writes back on insert, such as a generated key, can be read from it.
           /// </summary>
           public static void initNew(byte[] incData, Int64 incMsgQueryId,  string incFileName, out cybetix.mail.db.msgQueryFile outItem)
           {
            outItem = null;
            cybetix.mail.db.msgQueryFile thisItem = new cybetix.mail.db.msgQueryFile{
                data = incData, msgQueryId = incMsgQueryId, name = incFileName, timeStamp = DateTime.Now
            };
               cybetix.mail.func.msgQueryFile.add.init(thisItem, out outItem);

            }
        }

        /// <summary>
        /// Each method opens its own model context, marks inc Added and saves at once, so every
        /// call commits its own insert.
        /// </summary>
        public class add
        {
            public static void init(cybetix.mail.db.msgQueryFile inc)
            {
                model ctx = new model();
                ctx.msgQueryFiles.Add(inc);
                ctx.SaveChanges();

            }
            /// <summary>
            /// Hands the inserted instance back through outItem so synchronous callers such as
            /// func.initNew can read post-insert values.
            /// </summary>
            public static void init(cybetix.mail.db.msgQueryFile inc, out cybetix.mail.db.msgQueryFile outItem)
            {
                model ctx = new model();
                ctx.msgQueryFiles.Add(inc);
                ctx.SaveChanges();
                outItem = inc;

            }
            public static async Task<cybetix.mail.db.msgQueryFile> initAsync(cybetix.mail.db.msgQueryFile inc)
            {
                model ctx = new model();
                ctx.msgQueryFiles.Add(inc);
                await ctx.SaveChangesAsync();
                return inc;

            }

        }

        /// <summary>
        /// Remove on a fresh context attaches the given entity and marks it Deleted, so the row is
        /// matched by key alone. If no row matches, SaveChanges raises a concurrency exception.
        /// </summary>
        public class del
        {
            public static async Task initAsync(cybetix.mail.db.msgQueryFile Inc)
            {
                model ctx = new model();
                ctx.msgQueryFiles.Remove(Inc);
                await ctx.SaveChangesAsync();
            }
            public static void init(cybetix.mail.db.msgQueryFile Inc)
            {
                model ctx = new model();
                ctx.msgQueryFiles.Remove(Inc);
                ctx.SaveChanges();
            }

        }

        public class modify
        {
            public static void init(cybetix.mail.db.msgQueryFile Inc)
            {
                model ctx = new model();
                if (ctx == null) { return; }
                // Setting the state to Modified attaches Inc and flags every property, so the
                // update writes all columns from Inc, overwriting stored values with whatever the
                // object holds.
                ctx.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                ctx.SaveChanges();

            }

        }

        public class load
        {
            public static List<cybetix.mail.db.msgQueryFile> all()
            {
                model ctx = new model();
                if (ctx == null) { return null; }
                // Reads the whole table into memory.
                List<cybetix.mail.db.msgQueryFile> outList = ctx.msgQueryFiles.ToList();
                return outList;
            }
            public static async Task<List<cybetix.mail.db.msgQueryFile>> allAsync()
            {

                // Runs the synchronous query on a thread-pool thread. The caller's thread is not
                // blocked, but the database call itself stays synchronous.
                return await Task.Run(() => { return all(); });
            }


            public static cybetix.mail.db.msgQueryFile byId(Int64 incId)
            {
                model ctx = new model();
                if (ctx == null) { return null; }
                // Null when no row has this Id.
                return ctx.msgQueryFiles.Where(w => w.Id == incId).FirstOrDefault();
            }

            /// <summary>
            /// Private; byQueryIdAsync is its public entry point.
            /// </summary>
            static List<cybetix.mail.db.msgQueryFile> byQueryId(Int64 incId)
            {
                model ctx = new model();
                if (ctx == null) { return null; }
                // Returns an empty list, not null, when the query id has no files.
                return ctx.msgQueryFiles.Where(w => w.msgQueryId == incId).ToList();
            }

            public static async Task<List<cybetix.mail.db.msgQueryFile>> byQueryIdAsync(Int64 incId)
            {
                return await Task.Run(() => { return byQueryId(incId); });
            }

        }

        public class dataGridView
        {
            public dataGridView() { }
            public class allSamples
            {

                /// <summary>
                /// DisplayName on each property supplies the caption that data-bound grids show for
                /// its column.
                /// </summary>
                [DisplayName("№")]
                public Int64 Id { get; set; }
                [DisplayName("Название")]
                public string email { get; set; }
                [DisplayName("Видим для фирмы")]
                public bool firmVisible { get; set; }
            }
        }

        public class comboBoxs
        {
            public comboBoxs() { }
           

        }
    }
}
