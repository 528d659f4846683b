/*
 * Reads and saves two kinds of records, SMS phones and the staff-list entries tied to them, and
 * holds the menus and replies for two Telegram bots. For each record kind, api.getData and
 * api.putData call the remote HTTP server at the base address from globalConst.apiSrvCurrent(),
 * with the auth string appended to the path. The add, modify and load classes work directly
 * against the local EF Core model instead. Remote reads catch and log any failure and return null,
 * while remote writes let failures reach the caller. Every miroVia reply shows the moved notice
 * with its single link button, and keyboards.initKB must run once before those shared keyboards
 * are sent.
 */
using static System.Net.Mime.MediaTypeNames;
using Telegram.Bot.Types.ReplyMarkups;
using System.Security.Policy;
using System.Net.Http;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Telegram.Bot;
using Telegram.Bot.Exceptions;
using Telegram.Bot.Polling;
using Telegram.Bot.Types;
using Telegram.Bot.Types.Enums;
using Telegram.Bot.Types.ReplyMarkups;
using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore;
using telegramLib.db;
using System.Net.Http.Headers;
using System.Net.Http.Json;

namespace telegramLib.func
{
    /// <summary>
    /// Groups the phone operations by where the data lives: api talks to the remote server, while
    /// add and load use a local model context created for each call.
    /// </summary>
    public class smsPhone
    {
        public smsPhone() { }
        /// <summary>
        /// All remote calls build the URL as base address + route + key + "," + authString. For
        /// example, id 42 becomes ".../smsPhone/byId/42,&lt;auth&gt;". Any character in the key or
        /// the auth string that has meaning in a URL ends up in the path unescaped.
        /// </summary>
        public class api
        {
            public api() { }
            /// <summary>
            /// Each reader sends a GET request and parses the response body with Newtonsoft. The
            /// single-record readers return null for a non-success status, while the list readers
            /// parse the body whatever the HTTP status is. An error body that isn't valid JSON makes
            /// the parser throw, and the catch turns that into a logged null.
            /// </summary>
            public class getData
            {
                /// <summary>
                /// Returns null in four cases: the request fails, the server answers with a
                /// non-success status, the body does not parse, or the server sends JSON null.
                /// Callers cannot tell these cases apart from a missing record.
                /// </summary>
                public static async Task<telegramLib.db.smsPhone?> byId(long id, string authString) //from сервера
                {
                    // The numeric id is formatted with long.ToString(), so 42 goes into the path
                    // as "42" and -1 as "-1".
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhone/byId/" + id.ToString() + "," + authString;
                    try
                    {
                        // A new HttpClient is created on every call and is disposed when the
                        // method returns, as are the response and its content.
                        using HttpClient? apiClient = new HttpClient();
                        // GetAsync throws HttpRequestException on network or DNS failure and
                        // TaskCanceledException on timeout. Both are caught below.
                        using (var res = await apiClient.GetAsync(url))
                        {
                            if (!res.IsSuccessStatusCode)
                                return null;
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    // Properties in the JSON that the smsPhone type lacks are
                                    // ignored by Newtonsoft's default settings. Properties missing
                                    // from the JSON keep their default values.
                                    return JsonConvert.DeserializeObject<telegramLib.db.smsPhone>(data);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The failure is only written to the console, and the method then returns
                        // null.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;
                }
                /// <summary>
                /// Same request flow as byId, but the key is the GUID string, inserted into the
                /// path as given.
                /// </summary>
                public static async Task<telegramLib.db.smsPhone?> byGUID(string guid, string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhone/byGUID/" + guid + "," + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            if (!res.IsSuccessStatusCode)
                                return null;
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<telegramLib.db.smsPhone>(data);
                                }
                            }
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
                /// Same request flow as byId, looking the phone up by its name text. The server is
                /// expected to return a single object, not a list.
                /// </summary>
                public static async Task<telegramLib.db.smsPhone?> byName(string name, string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhone/byName/" + name + "," + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            if (!res.IsSuccessStatusCode)
                                return null;
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<telegramLib.db.smsPhone>(data);
                                }
                            }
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
                /// Route "all/" has no key, so the auth string follows the slash directly with no
                /// comma. A null result means failure, and an empty list means the server returned
                /// [].
                /// </summary>
                public static async Task<List<telegramLib.db.smsPhone>?> all(string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhone/all/" + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<List<telegramLib.db.smsPhone>>(data);
                                }
                            }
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
                /// Returns every phone whose client matches the given text, parsed as a list. The
                /// result is null on any failure.
                /// </summary>
                public static async Task<List<telegramLib.db.smsPhone>?> byClient(string client, string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhone/byClient/" + client + "," + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<List<telegramLib.db.smsPhone>>(data);
                                }
                            }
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
                /// Same as all, on the "all/test/" route. The response is parsed into the same list
                /// type.
                /// </summary>
                public static async Task<List<telegramLib.db.smsPhone>?> allTest(string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhone/all/test/" + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<List<telegramLib.db.smsPhone>>(data);
                                }
                            }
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
            /// The writers send the record as a JSON body and parse whatever the server sends back
            /// as the saved record. Unlike getData, they have no try/catch, so network and parse
            /// failures propagate to the caller.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// POSTs a new phone record. The returned object is the server's version of the
                /// record, which may carry values the server assigned.
                /// </summary>
                public static async Task<telegramLib.db.smsPhone?> putNewAsync(telegramLib.db.smsPhone inc, string authString) //from сервера
                {
                    using HttpClient httpClient = new HttpClient();
                    // The URL includes inc's ToString() text before the auth string. If inc is
                    // null, that segment is empty and the body sent is JSON null.
                    string srvUri = globalConst.apiSrvCurrent() + "/api/telegram/smsPhone/new/" + inc?.ToString() + "," + authString;
                    // PostAsJsonAsync serializes the body with System.Text.Json, while the reply
                    // is read with Newtonsoft. Property naming must therefore match under both
                    // serializers.
                    HttpResponseMessage? httpResponse = await httpClient.PostAsJsonAsync(srvUri, inc);
                    using (HttpContent? content = httpResponse.Content)
                    {
                        // The status code is not checked, so a non-success reply body is still
                        // handed to the parser.
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                            return JsonConvert.DeserializeObject<telegramLib.db.smsPhone>(data);
                    }
                    return null;
                }
                /// <summary>
                /// Same as putNewAsync but uses PUT on the "modify/" route, replacing the server's
                /// copy with inc.
                /// </summary>
                public static async Task<telegramLib.db.smsPhone?> putModifyAsync(telegramLib.db.smsPhone inc, string authString) //from сервера
                {
                    using HttpClient httpClient = new HttpClient();
                    // As with creation, the path carries inc's ToString() text and the auth
                    // string, joined by a comma.
                    string srvUri = globalConst.apiSrvCurrent() + "/api/telegram/smsPhone/modify/" + inc?.ToString() + "," + authString;
                    // The request body is the whole record, so every property of inc is sent, not
                    // just the changed ones.
                    HttpResponseMessage? httpResponse = await httpClient.PutAsJsonAsync(srvUri, inc);
                    using (HttpContent? content = httpResponse.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                            return JsonConvert.DeserializeObject<telegramLib.db.smsPhone>(data);
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Inserts into the local database. Add marks inc and any untracked related entities it
        /// references as new rows, and SaveChanges writes them all.
        /// </summary>
        public class add
        {
            /// <summary>
            /// Blocks until the insert is committed. Database errors, such as a duplicate key,
            /// surface as exceptions from SaveChanges.
            /// </summary>
            public static void init(telegramLib.db.smsPhone inc)
            {
                model db = new model();
                db.smsPhones.Add(inc);
                db.SaveChanges();
            }
            /// <summary>
            /// After SaveChangesAsync, EF Core writes store-generated values, such as a generated
            /// key, back onto inc. Returning inc therefore gives the caller the saved Id.
            /// </summary>
            public static async Task<telegramLib.db.smsPhone> initAsync(telegramLib.db.smsPhone inc)
            {
                model db = new model();
                db.smsPhones.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }
        }
        /// <summary>
        /// Each query runs on its own new model instance. Entities returned here are not tracked by
        /// any context the caller holds.
        /// </summary>
        public class load
        {
            /// <summary>
            /// Private synchronous read of the whole table. allAsync calls it on a thread-pool
            /// thread.
            /// </summary>
            static List<telegramLib.db.smsPhone>? all()
            {
                model db = new model();
                return db.smsPhones.ToList();
            }
            /// <summary>
            /// Wraps the blocking all() in Task.Run so the caller's thread is not held during the
            /// query.
            /// </summary>
            public static async Task<List<telegramLib.db.smsPhone>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }
            /// <summary>
            /// Filters on client equality inside the database. It returns an empty list, never
            /// null, when no phone matches.
            /// </summary>
            public static async Task<List<telegramLib.db.smsPhone>> byClient(string incClient)
            {
                model db = new model();
                var res = await db.smsPhones.Where(w => w.client == incClient).ToListAsync();
                return res;
            }
            /// <summary>
            /// Private synchronous lookup by primary key. It returns null when no row has that Id.
            /// </summary>
            static telegramLib.db.smsPhone? byId(long incId)
            {
                model db = new model();
                // FirstOrDefault turns "no match" into null instead of throwing.
                var res = db.smsPhones.Where(w => w.Id == incId).FirstOrDefault(); ;
                return res;
            }
            /// <summary>
            /// Runs byId on the thread pool and passes its null-or-record result through unchanged.
            /// </summary>
            public static async Task<telegramLib.db.smsPhone?> byIdAsync(long incId)
            {
                return await Task.Run(() => { return byId(incId); });
            }
            /// <summary>
            /// Despite the async signature, the query runs synchronously on the calling thread and
            /// a completed task is returned. It yields null when no GUID matches.
            /// </summary>
            public static async Task<telegramLib.db.smsPhone?> byGUID(string incGUID)
            {
                model db = new model();
                var res = db.smsPhones.Where(w => w.guid == incGUID).FirstOrDefault(); ;
                return res;
            }
        }
        /// <summary>
        /// Display-only shape for a phone grid. Each DisplayName gives the column header a grid
        /// bound to these properties would show.
        /// </summary>
        public class dataGridView
        {
            public dataGridView() { }
            /// <summary>
            /// A flat row with Id, client, name, charge and last-online time. It carries no
            /// reference to the database entity and must be filled in by the caller.
            /// </summary>
            public class main
            {
                /// <summary>
                /// The Id column is headed "№".
                /// </summary>
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Фирма")]
                public string? client { get; set; }
                [DisplayName("GUID")]
                public string? name { get; set; }
                /// <summary>
                /// Charge is a short, so it holds values from -32768 to 32767.
                /// </summary>
                [DisplayName("Заряд")]
                public short charge { get; set; }
                /// <summary>
                /// dt holds the last time the phone was seen online, as the header text says.
                /// </summary>
                [DisplayName("Последний раз онлайн")]
                public DateTime dt { get; set; }
            }
        }
    }
    /// <summary>
    /// Same structure as smsPhone, for the staff entries linked to a phone through smsPhoneId. It
    /// adds a local modify class and the remote "notSended" listing.
    /// </summary>
    public class smsPhoneUserList
    {
        public smsPhoneUserList() { }
        public class api
        {
            public api() { }
            public class getData
            {
                /// <summary>
                /// Fetches one staff entry by id over the same GET, parse, log-and-null flow as the
                /// phone readers.
                /// </summary>
                public static async Task<telegramLib.db.smsPhoneUserList?> byId(long id, string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhoneUserList/byId/" + id.ToString() + "," + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            if (!res.IsSuccessStatusCode)
                                return null;
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<telegramLib.db.smsPhoneUserList>(data);
                                }
                            }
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
                /// Lists the staff entries of one phone, keyed by the phone's numeric id in the
                /// path.
                /// </summary>
                public static async Task<List<telegramLib.db.smsPhoneUserList>?> bySmsPhone(long id, string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhoneUserList/bySmsPhone/" + id.ToString() + "," + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<List<telegramLib.db.smsPhoneUserList>>(data);
                                }
                            }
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
                /// Lists entries the server reports as not yet sent. The route has no key, so only
                /// the auth string follows "notSended/".
                /// </summary>
                public static async Task<List<telegramLib.db.smsPhoneUserList>?> allNotSended(string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhoneUserList/all/notSended/" + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<List<telegramLib.db.smsPhoneUserList>>(data);
                                }
                            }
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
                /// Fetches every staff entry, and returns null on any failure.
                /// </summary>
                public static async Task<List<telegramLib.db.smsPhoneUserList>?> all(string authString) //from сервера
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/smsPhoneUserList/all/" + authString;
                    try
                    {
                        using HttpClient? apiClient = new HttpClient();
                        using (var res = await apiClient.GetAsync(url))
                        {
                            using (HttpContent? content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return JsonConvert.DeserializeObject<List<telegramLib.db.smsPhoneUserList>>(data);
                                }
                            }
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
            /// Same POST and PUT flow as the phone writers, with exceptions passed to the caller.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// POSTs a new staff entry and returns the server's parsed reply, or null when the
                /// body is JSON null.
                /// </summary>
                public static async Task<telegramLib.db.smsPhoneUserList?> putNewAsync(telegramLib.db.smsPhoneUserList inc, string authString) //from сервера
                {
                    using HttpClient httpClient = new HttpClient();
                    string srvUri = globalConst.apiSrvCurrent() + "/api/telegram/smsPhoneUserList/new/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage? httpResponse = await httpClient.PostAsJsonAsync(srvUri, inc);
                    using (HttpContent? content = httpResponse.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                            return JsonConvert.DeserializeObject<telegramLib.db.smsPhoneUserList>(data);
                    }
                    return null;
                }
                /// <summary>
                /// PUTs the whole entry to the "modify/" route and returns the server's parsed
                /// reply.
                /// </summary>
                public static async Task<telegramLib.db.smsPhoneUserList?> putModifyAsync(telegramLib.db.smsPhoneUserList inc, string authString) //from сервера
                {
                    using HttpClient httpClient = new HttpClient();
                    string srvUri = globalConst.apiSrvCurrent() + "/api/telegram/smsPhoneUserList/modify/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage? httpResponse = await httpClient.PutAsJsonAsync(srvUri, inc);
                    using (HttpContent? content = httpResponse.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                            return JsonConvert.DeserializeObject<telegramLib.db.smsPhoneUserList>(data);
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Local inserts of staff entries. The two variants differ in how they treat the linked
        /// phone object.
        /// </summary>
        public class add
        {
            /// <summary>
            /// Adds inc together with any phone object it references. An untracked linked phone
            /// would be inserted as a new row too, so a duplicate key error can occur if that phone
            /// already exists.
            /// </summary>
            public static void init(telegramLib.db.smsPhoneUserList inc)
            {
                model db = new model();
                db.smsPhoneUserLists.Add(inc);
                db.SaveChanges();
            }
            /// <summary>
            /// Inserts only the entry, then returns it with any store-generated values filled in.
            /// </summary>
            public static async Task<telegramLib.db.smsPhoneUserList> initAsync(telegramLib.db.smsPhoneUserList inc)
            {
                model db = new model();
                // Clearing the navigation stops EF Core from also adding the referenced phone as a
                // new row. The link is then kept only through smsPhoneId, so that must already
                // hold a valid phone id.
                inc.smsPhone = null;
                db.smsPhoneUserLists.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }
        }
        /// <summary>
        /// Saves changes to an entry that was loaded elsewhere, by attaching it to a new context.
        /// </summary>
        public class modify
        {
            public static void init(telegramLib.db.smsPhoneUserList Inc)
            {
                model? db = new model();
                if (db == null)
                    return;
                // Setting the state to Modified attaches Inc and marks every property changed, so
                // the UPDATE writes all columns. Inc's Id must match an existing row, or
                // SaveChanges throws a concurrency exception because no row was affected.
                db.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                db.SaveChanges();
            }
        }
        public class load
        {
            /// <summary>
            /// Private asynchronous read of the whole table. It is reached only through allAsync.
            /// </summary>
            static async Task<List<telegramLib.db.smsPhoneUserList>> all()
            {
                model db = new model();
                return await db.smsPhoneUserLists.ToListAsync();
            }
            /// <summary>
            /// Task.Run unwraps the inner task, so callers get the list itself rather than a nested
            /// task.
            /// </summary>
            public static async Task<List<telegramLib.db.smsPhoneUserList>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }
            static telegramLib.db.smsPhoneUserList? byId(long incId)
            {
                model db = new model();
                var res = db.smsPhoneUserLists.Where(w => w.Id == incId).FirstOrDefault(); ;
                return res;
            }
            /// <summary>
            /// Matches on the foreign key smsPhoneId. An unknown phone id gives an empty list.
            /// </summary>
            public static async Task<List<telegramLib.db.smsPhoneUserList>> bySmsPhone(long incId)
            {
                model db = new model();
                var res = await db.smsPhoneUserLists.Where(w => w.smsPhoneId == incId).ToListAsync();
                return res;
            }
            /// <summary>
            /// Runs the private synchronous byId on the thread pool. It returns null when no entry
            /// has that Id.
            /// </summary>
            public static async Task<telegramLib.db.smsPhoneUserList?> byIdAsync(long incId)
            {
                return await Task.Run(() => { return byId(incId); });
            }
        }
        /// <summary>
        /// Grid row shape for staff entries, showing the number and the employee name.
        /// </summary>
        public class dataGridView
        {
            public dataGridView() { }
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Сотрудник")]
                public string? name { get; set; }
            }
        }
    }
}

namespace telegramLib.func.bots
{
    /// <summary>
    /// Bot that no longer processes requests. Both handlers ignore the incoming text and always
    /// answer with the moved notice.
    /// </summary>
    public class miroVia
    {
        private static string privMessageText = "";
        /// <summary>
        /// Sends answerText[0] with the _defaultAuth keyboard, whatever message the user sent.
        /// </summary>
        public static async Task start(ITelegramBotClient botClient, CancellationToken cancellationToken, string incMessageText, long incChatId)
        {
            await telegramLib.func.msgSend.txt(botClient, cancellationToken, keyboards._defaultAuth, strings.answerText[0], incChatId);
        }
        /// <summary>
        /// Photo messages get the same moved notice and keyboard as text, so sending a picture
        /// creates nothing.
        /// </summary>
        public static async Task startPhoto(ITelegramBotClient botClient, CancellationToken cancellationToken, string incMessageText, long incChatId)
        {
            await telegramLib.func.msgSend.txt(botClient, cancellationToken, keyboards._defaultAuth, strings.answerText[0], incChatId);
        }
        public class strings
        {
            public strings() { }
            /// <summary>
            /// Button captions double as commands, because a reply-keyboard button sends its
            /// caption as the user's message. Code that picks these strings by index depends on
            /// this order, so entries must not be reordered. Index 1 is the new bot's link.
            /// </summary>
            public static string[] commandStrings = { "/start", "https://t.me/veldelia_bot", "Ещё одна заявка",
                "Cписок ваших заявок", "Админ: закрыть заявку", "Оставить комментарий", "Закрыть",
                "Создать заявку 1c", "Мой ID", "Удалить все сообщения", "Чат с пользователем", "Главное меню" };
            /// <summary>
            /// Replies picked by index. Only index 0, the moved notice with the new bot's link, is
            /// used by the handlers here.
            /// </summary>
            public static string[] answerText = {
                "https://t.me/veldelia_bot.\nМы переехали.\n" ,
                "Отправлена пустая заявка. Она не будет создана. Введите текст или отправьте фотографию и тогда вы сможете создать заявку." ,
                "Заявка создана, в ближайшее время с вами свяжутся для её решения." ,
                "Теперь можно оформлять новую заявку. Наберите текст или отправьте фото." ,
                "Что-то ещё добавите к заявке?\nТеперь мне можно отправлять фотографии. Они будут прикреплены к вашей заявке.\n❗Заявка будет отправлена только после нажатия кнопки «Cоздать заявкуIT/1C».",
                "Отправьте номер заявки."
            };
        }
        /// <summary>
        /// Reply keyboards held in static fields and shared by every chat. A change to one of them
        /// affects all later sends.
        /// </summary>
        public class keyboards
        {
            /// <summary>
            /// Turns on ResizeKeyboard for all seven keyboards so clients draw the buttons at a
            /// compact height. It must run before the keyboards are first sent, or they show at
            /// full size.
            /// </summary>
            public static void initKB()
            {
                _default.ResizeKeyboard = true;
                started.ResizeKeyboard = true;
                _defaultAuth.ResizeKeyboard = true;
                startedAuth.ResizeKeyboard = true;
                ticketList.ResizeKeyboard = true;
                fromAllarm.ResizeKeyboard = true;
                ticketOpen.ResizeKeyboard = true;
            }
            public keyboards() { }
            /// <summary>
            /// Two rows: the new-bot link with the 1C request button (entries 1 and 7), then the
            /// "my ID" button (entry 8).
            /// </summary>
            public static ReplyKeyboardMarkup _default = new(new[]{
                new KeyboardButton[] { strings.commandStrings[1], strings.commandStrings[7]},
                new KeyboardButton[] { strings.commandStrings[8] },
            });
            /// <summary>
            /// A single button with the new bot's link. It is the only keyboard the miroVia
            /// handlers send.
            /// </summary>
            public static ReplyKeyboardMarkup _defaultAuth = new(new[]{
                new KeyboardButton[] { strings.commandStrings[1] },
            });
            /// <summary>
            /// Buttons for another request (entry 2) and the user's ID (entry 8).
            /// </summary>
            public static ReplyKeyboardMarkup started = new(new[]{
                new KeyboardButton[] { strings.commandStrings[2] },
                new KeyboardButton[] { strings.commandStrings[8] },
            });
            public static ReplyKeyboardMarkup startedAuth = new(new[]{
                new KeyboardButton[] { strings.commandStrings[2] },
                new KeyboardButton[] { strings.commandStrings[3] },
            });
            /// <summary>
            /// Holds the same two buttons as startedAuth, another request and the ticket list, in
            /// the same order.
            /// </summary>
            public static ReplyKeyboardMarkup ticketList = new(new[]{
                new KeyboardButton[] { strings.commandStrings[2] },
                new KeyboardButton[] { strings.commandStrings[3]},
            });
            /// <summary>
            /// Buttons for chatting with the user (entry 10) and returning to the main menu (entry
            /// 11).
            /// </summary>
            public static ReplyKeyboardMarkup ticketOpen = new(new[]{
                new KeyboardButton[] { strings.commandStrings[10] },
                new KeyboardButton[] { strings.commandStrings[11] },
            });
            /// <summary>
            /// Same first row as _default, with the delete-all-messages button (entry 9) on the
            /// second row.
            /// </summary>
            public static ReplyKeyboardMarkup fromAllarm = new(new[]{
                new KeyboardButton[] { strings.commandStrings[1], strings.commandStrings[7]},
                new KeyboardButton[] { strings.commandStrings[9] },
            });
        }
    }
    /// <summary>
    /// Placeholder bot: it greets on the start command and otherwise gives no lasting reply.
    /// </summary>
    public class pelvoroSafeNetUserSupport
    {
        /// <summary>
        /// Answers only when incMessageText matches the first entry of globalConst.commandStrings.
        /// Empty text gets no reply at all.
        /// </summary>
        public static async Task start(ITelegramBotClient botClient, CancellationToken cancellationToken, string incMessageText, long incChatId)
        {
            // The comparison is exact and case-sensitive, so "/start" followed by extra text goes
            // to the else branch.
            if (incMessageText == globalConst.commandStrings[0])
            {
                Message? message = await botClient.SendMessage(
                    chatId: incChatId,
                    text: "Доброго дня.\nПоку тут пусто.\n",
                    parseMode: ParseMode.None,
                    cancellationToken: cancellationToken);
            }
            else if (incMessageText != "")
            {
                // Any other non-empty text gets a one-character "_" message, which is removed
                // right after it is sent.
                Message? message = await botClient.SendMessage(
                    chatId: incChatId,
                    text: "_",
                    parseMode: ParseMode.None,
                    cancellationToken: cancellationToken);
                // Deletes the "_" message by the id that SendMessage returned, so the chat keeps
                // no visible reply.
                await botClient.DeleteMessage(incChatId, message.MessageId);
            }
        }
    }
}
