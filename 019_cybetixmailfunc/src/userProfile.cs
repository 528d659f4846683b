/*
 * Handles userProfile records through two routes: api talks to a remote mail service over one
 * static HttpClient, while the other nested classes read and write the table through a model
 * context that each method creates and disposes. Remote calls build a URL from the awaited
 * globalConst.apiSrvCurrent() base, a route, an optional key and the auth string, then turn the
 * JSON reply into entities with Newtonsoft. func.initNew builds a profile with a caller-chosen Id
 * and inserts it only when exists.byId finds no row with that Id. Because every local context is
 * disposed on return, entities handed back by load are untracked, and changes to them reach the
 * database only through modify.init.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Security.Cryptography;

namespace cybetix.mail.func
{
    public class userProfile
    {
        public userProfile() { }
        public class api
        {
            public api() { }
            /// <summary>
            /// Static and shared by every nested api call, so connections are reused across
            /// requests. The nested classes can reach it because it is private to api, which
            /// encloses them.
            /// </summary>
            private static readonly System.Net.Http.HttpClient sharedClient = new System.Net.Http.HttpClient();
            public class getData
            {
                /// <summary>
                /// Example: id 7 with authString "k" requests base +
                /// "/api/mailService/userProfile/byId/7,k".
                /// </summary>
                public static async Task<cybetix.mail.db.userProfile> byId(Int64 id, string authString)
                {
                    string url = await globalConst.apiSrvCurrent() + "/api/mailService/userProfile/byId/" + id + "," + authString;

                    try
                    {
                        using HttpResponseMessage res = await sharedClient.GetAsync(url);
                        // A non-success status throws HttpRequestException here, and the catch
                        // turns it into a console log and a null result. The other getters in this
                        // class skip this check and parse any body.
                        res.EnsureSuccessStatusCode();
                        using HttpContent content = res.Content;

                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<cybetix.mail.db.userProfile>(data);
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
                /// The route carries only the auth string. Any exception is logged to the console
                /// and becomes null, so callers cannot tell a failure from a null JSON reply.
                /// </summary>
                public static async Task<List<cybetix.mail.db.userProfile>> all(string authString)
                {
                    string url = await globalConst.apiSrvCurrent()  + "/api/mailService/userProfile/all/" + authString;
                    try
                    {
                        using HttpResponseMessage res = await sharedClient.GetAsync(url);
                        using HttpContent content = res.Content;

                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<List<cybetix.mail.db.userProfile>>(data);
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
                /// Same as all apart from the route segment; the server decides how many rows come
                /// back.
                /// </summary>
                public static async Task<List<cybetix.mail.db.userProfile>> take100(string authString)
                {
                    string url = await globalConst.apiSrvCurrent()  + "/api/mailService/userProfile/take100/" + authString;
                    try
                    {
                        using HttpResponseMessage res = await sharedClient.GetAsync(url);
                        using HttpContent content = res.Content;

                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<List<cybetix.mail.db.userProfile>>(data);
                        }
                    }
                    catch (Exception exception)
                    {

                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exception);
                    }

                    return null;

                }

                public static async Task<List<cybetix.mail.db.userProfile>> byManOrderId(Int64 value, string authString)
                {

                    // byManOrder is nested under all/, followed by the value and auth string
                    // joined by a comma. For example, value 3 gives .../all/byManOrder/3,k.
                    string url = await globalConst.apiSrvCurrent() + "/api/mailService/userProfile/all/byManOrder/" + value + "," + authString;
                    try
                    {
                        using HttpResponseMessage res = await sharedClient.GetAsync(url);
                        using HttpContent content = res.Content;

                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<List<cybetix.mail.db.userProfile>>(data);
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
                /// No try/catch here, so transport and JSON failures propagate to the caller. The
                /// body is serialized by System.Text.Json via PostAsJsonAsync and the reply is read
                /// by Newtonsoft, so each library's attributes affect only its own direction. inc's
                /// ToString() text is also placed in the URL.
                /// </summary>
                public static async Task<cybetix.mail.db.userProfile> putNewAsync(cybetix.mail.db.userProfile inc, string authString)
                {
                    string url = await globalConst.apiSrvCurrent()  + "/api/mailService/userProfile/new/" + (inc?.ToString()) + "," + authString;

                    HttpResponseMessage res = await sharedClient.PostAsJsonAsync(url, inc);
                    using HttpContent content = res.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<cybetix.mail.db.userProfile>(data);
                    }
                    return null;
                }
                /// <summary>
                /// PUT counterpart of putNewAsync against the modify route. It returns the server's
                /// version of the entity, not inc.
                /// </summary>
                public static async Task<cybetix.mail.db.userProfile> putModifyAsync(cybetix.mail.db.userProfile inc, string authString)
                {
                    string url =  await globalConst.apiSrvCurrent()  + "/api/mailService/userProfile/modify/" + (inc?.ToString()) + "," + authString;

                    HttpResponseMessage res = await sharedClient.PutAsJsonAsync(url, inc);
                    using HttpContent content = res.Content;
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<cybetix.mail.db.userProfile>(data);
                    }
                    return null;
                }

            }

            public class delete
            {

                /// <summary>
                /// Sends HTTP DELETE for the given Id and returns whatever entity the reply body
                /// deserializes to. Exceptions are logged and give null, and the status code is not
                /// checked.
                /// </summary>
                public static async Task<cybetix.mail.db.userProfile> init(Int64 inc, string authString)
                {
                    string url = await globalConst.apiSrvCurrent()  + "/api/mailService/userProfile/delete/byId/" + inc + "," + authString;

                    try
                    {
                        using HttpResponseMessage res = await sharedClient.DeleteAsync(url);
                        using HttpContent content = res.Content;
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<cybetix.mail.db.userProfile>(data);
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
        }

        public class func
        {

            /// <summary>
            /// Sets massMailSendCounter to 1 and timeStamp to local DateTime.Now. If a row with
            /// incID already exists, nothing is written and the stored profile keeps its old
            /// values. The method is void, so the caller gets no sign of which branch ran.
            /// </summary>
            public static void initNew(string email, string password, Int64 incID, string mailEnding)
            {
                cybetix.mail.db.userProfile addItem = new cybetix.mail.db.userProfile();

                addItem.Id = incID;
                addItem.email = email;

                addItem.password = password;

                addItem.mailEnding = mailEnding;

                addItem.massMailSendCounter = 1;

                addItem.timeStamp = DateTime.Now;

                if (!(cybetix.mail.func.userProfile.exists.byId(addItem.Id)))
                {
                    cybetix.mail.func.userProfile.add.init(addItem);
                }


            }
        }

        public class exists
        {
            public static bool byId(Int64 incID)
            {

                using model ctx = new model();
                // Loads every row with that Id and checks the count, so the result is true when
                // one or more rows match.
                List<db.userProfile> userProfiles = ctx.userProfiles.Where(w => w.Id == incID).ToList();
                if (userProfiles.Count == 0)
                {
                    return false;
                }
                else { return true; }
            }

        }

        /// <summary>
        /// Each method inserts inc in its own context and commits immediately. initAsync returns
        /// the same instance, so values EF Core writes back on insert are visible on it.
        /// </summary>
        public class add
        {
            public static async Task<cybetix.mail.db.userProfile> initAsync(cybetix.mail.db.userProfile inc)
            {
                using model ctx = new model();
                ctx.userProfiles.Add(inc);
                await ctx.SaveChangesAsync();
                return inc;

            }
            public static void init(cybetix.mail.db.userProfile inc)
            {
                using model ctx = new model();
                ctx.userProfiles.Add(inc);
                ctx.SaveChanges();

            }

        }

        /// <summary>
        /// Remove attaches the passed entity to a fresh context and marks it Deleted, so the delete
        /// is matched by key only. A key with no row makes SaveChanges throw a concurrency
        /// exception.
        /// </summary>
        public class del
        {
            public static async Task initAsync(cybetix.mail.db.userProfile Inc)
            {
                using model ctx = new model();
                ctx.userProfiles.Remove(Inc);
                await ctx.SaveChangesAsync();
            }
            public static void init(cybetix.mail.db.userProfile Inc)
            {
                using model ctx = new model();
                ctx.userProfiles.Remove(Inc);
                ctx.SaveChanges();
            }

        }

        public class modify
        {
            public static void init(cybetix.mail.db.userProfile Inc)
            {
                using model ctx = new model();
                if (ctx == null) { return; }
                // Attaching with state Modified marks every property as changed, so all columns
                // are overwritten with Inc's current values, including ones the caller never
                // touched.
                ctx.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                ctx.SaveChanges();

            }

        }

        public class load
        {
            /// <summary>
            /// Private; allAsync is the public way to read the whole table, and it queries with
            /// ToListAsync rather than wrapping this method.
            /// </summary>
            static List<cybetix.mail.db.userProfile> all()
            {
                using model ctx = new model();
                if (ctx == null) { return null; }
                List<cybetix.mail.db.userProfile> outList = ctx.userProfiles.ToList();
                return outList;
            }
            public static async Task<List<cybetix.mail.db.userProfile>> allAsync()
            {
                using model ctx = new model();
                if (ctx == null) { return null; }
                List<cybetix.mail.db.userProfile> outList = await ctx.userProfiles.ToListAsync();
                return outList;
            }


            public static async Task<cybetix.mail.db.userProfile> byIdAsync(Int64 incId)
            {
                using model ctx = new model();
                if (ctx == null) { return null; }
                // Null when no row has incId. The returned entity is detached once the context is
                // disposed at the end of the method.
                return await ctx.userProfiles.Where(w => w.Id == incId).FirstOrDefaultAsync();
            }

            /// <summary>
            /// Private synchronous counterpart of byIdAsync.
            /// </summary>
            static cybetix.mail.db.userProfile byId(Int64 incId)
            {
                using model ctx = new model();
                if (ctx == null) { return null; }
                return ctx.userProfiles.Where(w => w.Id == incId).FirstOrDefault();
            }

        }
    }
}
