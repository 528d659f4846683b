/*
 * Manages per-user settings records (`clientUserSettings`), which hold notification flags, domain
 * credentials, an auth string and a Telegram code. The `api` classes reach the remote web API,
 * creating a new `HttpClient` for each call. The `add` and `load` classes mostly work on a fresh
 * `clientModel` Entity Framework context per call. `func` builds on both: it creates default
 * settings, generates auth strings and Telegram codes that no other record already uses, and can
 * refill missing or orphaned auth strings on a background thread. A settings record is keyed by
 * its user's id: `defaultInit` sets `Id` to the id it receives, and `load.all(long)` fetches
 * settings using each user's `Id`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http.Json;

using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.tools;
using cybetix.client.db;

namespace cybetix.client.func
{
    public class clientUserSetting
    {
        public class func
        {
            public static void tempFillAuthStr()
            {
                // The async lambda runs as a fire-and-forget method. The thread ends at the first
                // `await`, and the loop carries on on thread-pool continuations. Setting the
                // thread as background means it will not keep the process alive. The `try` inside
                // the lambda logs every failure, including a `null` list from `all`, and the loop
                // stops at the first exception.
                Thread myThread = new Thread(async () =>
                {
                    Thread.CurrentThread.IsBackground = true;
                    try
                    {
                        List<db.clientUserSettings> clientUserSettings = await clientUserSetting.api.getData.all(auth.currentUserWebApiAuthString);
                        foreach (var item in clientUserSettings)
                        {
                            // An empty or missing auth string is replaced with a fresh one, and
                            // the change is saved through the API.
                            if (item.authStr is null || item.authStr == "")
                            {
                                var authStr = await authStrGen();
                                item.authStr = authStr;
                                await clientUserSetting.api.putData.putModifyAsync(item, auth.currentUserWebApiAuthString);
                            }
                            else
                            {
                                // When no user is found for the stored auth string, it is treated
                                // as orphaned and regenerated in the same way.
                                var clientUserTemp = await clientUser.api.getData.forAuth(item.authStr);
                                if (clientUserTemp is null)
                                {
                                    var authStr = await authStrGen();
                                    item.authStr = authStr;
                                    await clientUserSetting.api.putData.putModifyAsync(item, auth.currentUserWebApiAuthString);
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                });
                myThread.Start();
            }
            /// <summary>
            /// Generates a 32-character string of digits and upper- and lower-case letters. It then
            /// asks the API whether any user already has it. A `null` reply or a user with `Id` 0
            /// means the string is free. Otherwise the method calls itself again to draw a new
            /// string.
            /// </summary>
            private static async Task<string> authStrGen()
            {
                pswdGen passwordGenerator = new pswdGen();
                string generatedAuthStr = passwordGenerator.GeneratePassword(digits: true, lowerCase: true, upperCase: true, specialSymbols: false, size: 32);
                var user = await clientUser.api.getData.forAuth(generatedAuthStr);
                if (user == null)
                {
                    return generatedAuthStr;
                }
                else
                {
                    if (user.Id == 0)
                    {
                        return generatedAuthStr;
                    }
                    else
                    {
                        return await authStrGen();
                    }
                }
            }
            /// <summary>
            /// Draws a 6-letter upper-case code and checks through `byTGMode` that no settings
            /// record holds it yet. If it is free, the code is stored on `tCUS` and saved with the
            /// bot API key, and the server's copy is returned. On a collision it retries
            /// recursively. `tCUS` must not be `null`, or the assignment below throws. Each
            /// `Thread.Sleep` blocks the calling thread for 100 ms.
            /// </summary>
            public static async Task<db.clientUserSettings> sendTGAuthCode(db.clientUserSettings? tCUS)
            {
                pswdGen passwordGenerator = new pswdGen();
                System.Threading.Thread.Sleep(100);
                string generatedAuthCode = passwordGenerator.GeneratePassword(digits: false, lowerCase: false, upperCase: true, specialSymbols: false, size: 6);
                var user = await clientUserSetting.api.getData.byTGMode(generatedAuthCode);
                System.Threading.Thread.Sleep(100);
                if (user == null || user.Id == 0)
                {
                    tCUS.telegramAuthCode = generatedAuthCode;
                    tCUS = await clientUserSetting.api.putData.putModifyAsync(tCUS, pLib.globalConst.apiKeyForDockerBot);
                    return tCUS;
                }
                else
                {
                    System.Threading.Thread.Sleep(100);
                    return await sendTGAuthCode(tCUS);
                }
            }
            /// <summary>
            /// Creates the default settings for the user `incId`: email notifications on, Telegram
            /// off, the given domain login, and a freshly generated auth string. The record is
            /// posted through the API using the caller's `authStr`. The server's reply is
            /// discarded.
            /// </summary>
            public static async Task defaultInit(long incId, string domainName, string pswd, string authStr)
            {
                db.clientUserSettings tCUS = new db.clientUserSettings
                {
                    notificatonEmail = true,
                    notificatonTelegramm = false,
                    domainPassword = pswd,
                    domainUserName = domainName,
                    telephonyExtNumber = null,
                    itWorkPlaceIP = null,
                    telegramAuthCode = "1",
                    paymentCheckAllowed = false,
                    Id = incId,
                    authStr = await authStrGen(),
                };
                await clientUserSetting.api.putData.putNewAsync(tCUS, authStr);
            }
            /// <summary>
            /// Builds the same defaults as `defaultInit`, but writes the record straight to the
            /// local database instead of calling the API.
            /// </summary>
            public static async Task defaultInitAPI(long incId, string domainName, string pswd)
            {
                db.clientUserSettings tCUS = new db.clientUserSettings
                {
                    notificatonEmail = true,
                    notificatonTelegramm = false,
                    domainPassword = pswd,
                    domainUserName = domainName,
                    telephonyExtNumber = null,
                    itWorkPlaceIP = null,
                    telegramAuthCode = "1",
                    paymentCheckAllowed = false,
                    Id = incId,
                    authStr = await authStrGen(),
                };
                await clientUserSetting.add.initAsync(tCUS);             
            }
            /// <summary>
            /// Builds a login from the first character of `fio2` and the whole of `fio1`, both
            /// transliterated and lower-cased, joined by a dot. For example, if `Translit` returns
            /// "p" and "ivanov", the result is "p.ivanov". An empty `fio2` yields the character
            /// `'\0'` as its first character. A `null` argument throws.
            /// </summary>
            public static string getDomainName(string fio1, string fio2)
            {
                string initialTransliterated = cybetix.tools.transformation.Translit(fio2.FirstOrDefault().ToString()).ToLower();
                fio1 = cybetix.tools.transformation.Translit(fio1).ToLower();
                return initialTransliterated + "." + fio1;
            }
        }
        public class api
        {
            public class getData
            {
                /// <summary>
                /// Each `getData` call creates its own `HttpClient`, waits 300 ms after the
                /// response arrives before reading the body, and parses the body without checking
                /// the status. Exceptions are logged to the console and turn into `null`.
                /// </summary>
                public static async Task<db.clientUserSettings> byId(long Id, string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserSettings/{Id},{authString}";
                    try
                    {
                        HttpClient client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(url);
                        await Task.Delay(300);
                        using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<db.clientUserSettings>(result);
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
                /// Unlike the other lookups, this route carries no auth string, only the code.
                /// `sendTGAuthCode` relies on it to detect collisions.
                /// </summary>
                public static async Task<db.clientUserSettings> byTGMode(string tgCode)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserSettings/byTGCode/{tgCode}";
                    try
                    {
                        HttpClient client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(url);
                        await Task.Delay(300);
                        using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<db.clientUserSettings>(result);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                public static async Task<List<db.clientUserSettings>> all(string authString)
                {
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    string url = $"{srv}/api/clientUserSettings/all/{authString}";
                    try
                    {
                        HttpClient client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(url);
                        await Task.Delay(300);
                        using HttpContent content = response.Content;
                        string result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<List<db.clientUserSettings>>(result);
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
                /// Has no exception handling, so failures reach the caller. The request body is
                /// written by `System.Text.Json`, while the reply is read by Newtonsoft.
                /// </summary>
                public static async Task<db.clientUserSettings?> putNewAsync(db.clientUserSettings inc, string authString)
                {
                    HttpClient client = new HttpClient();
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    var url = $"{srv}/api/clientUserSettings/new/{inc?.ToString()},{authString}";
                    var response = await client.PostAsJsonAsync(url, inc);
                    using HttpContent content = response.Content;
                    string result = await content.ReadAsStringAsync();
                    if (result != null)
                    {
                        return JsonConvert.DeserializeObject<db.clientUserSettings>(result);
                    }
                    return null;
                }
                public static async Task<db.clientUserSettings?> putModifyAsync(db.clientUserSettings inc, string authString)
                {
                    HttpClient client = new HttpClient();
                    string srv = await pLib.globalConst.apiSrvCurrent(true);
                    var url = $"{srv}/api/clientUserSettings/modify/{inc?.ToString()},{authString}";
                    var response = await client.PutAsJsonAsync(url, inc);
                    using HttpContent content = response.Content;
                    string result = await content.ReadAsStringAsync();
                    if (result != null)
                    {
                        return JsonConvert.DeserializeObject<db.clientUserSettings>(result);
                    }
                    return null;
                }
            }
        }
        public class add
        {
            public static void init(db.clientUserSettings inc)
            {
                // The collection initializer adds `inc` to the context's `DbSet`, and the
                // following save inserts it.
                clientModel db = new clientModel()
                {
                    clientUserSettings = { inc }
                };
                db.SaveChanges();
                return;
            }
            public static async Task<db.clientUserSettings> initAsync(db.clientUserSettings inc)
            {
                clientModel db = new clientModel()
                {
                    clientUserSettings = { inc }
                };
                await db.SaveChangesAsync();
                return inc;
            }
        }

        public class load
        {
            public static List<db.clientUserSettings> all()
            {
                clientModel db = new clientModel();
                return db.clientUserSettings.ToList();
            }
            public static async Task<List<db.clientUserSettings>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }
            /// <summary>
            /// Fetches the client's users through the API, skips users marked `disabled`, then
            /// requests each remaining user's settings one at a time, using the user `Id` as the
            /// settings key. A failed lookup adds a `null` entry rather than being skipped. A
            /// `null` user list makes the `foreach` throw.
            /// </summary>
            public static async Task<List<db.clientUserSettings>> all(long incClinetId)
            {
                List<db.clientUser> tUsers = await clientUser.api.getData.byClientId(incClinetId, auth.currentUserWebApiAuthString);
                List<db.clientUserSettings> tView = new List<db.clientUserSettings>();
                foreach (var item in tUsers)
                {
                    if (!item.disabled)
                    {
                        db.clientUserSettings temp = await api.getData.byId(item.Id, auth.currentUserWebApiAuthString);
                        tView.Add(temp);
                    }
                }
                return tView;
            }
            public static async Task<List<db.clientUserSettings>> allAsync(long incClinetId)
            {
                // `Task.Run` unwraps the inner task, so this returns the list itself, produced on
                // the thread pool.
                return await Task.Run(() => { return all(incClinetId); });
            }
            private static db.clientUserSettings byId(long incId)
            {
                clientModel db = new clientModel();
                return db.clientUserSettings.Where(w => w.Id == incId).FirstOrDefault();
            }
            public static async Task<db.clientUserSettings> byIdAsync(long inc)
            {
                return await Task.Run(() => { return byId(inc); });
            }
            public static db.clientUserSettings byAuthStr(string authStr)
            {
                clientModel db = new clientModel();
                return db.clientUserSettings.Where(w => w.authStr == authStr).FirstOrDefault();
            }
            /// <summary>
            /// Returns Entity Framework's pending `FirstOrDefaultAsync` task directly, without
            /// awaiting it. The result is the first record with the given Telegram code, or `null`.
            /// </summary>
            public static Task<db.clientUserSettings> bytgCode(string tgCode)
            {
                clientModel db = new clientModel();
                return db.clientUserSettings.Where(w => w.telegramAuthCode == tgCode).FirstOrDefaultAsync();
            }
            public static async Task<db.clientUserSettings> byAuthStrAsync(string authStr)
            {
                return await Task.Run(() => { return byAuthStr(authStr); });
            }
        }
        public class dataGridView
        {
            /// <summary>
            /// Row shape for a phone-book grid: id, full name, phone number and email, with column
            /// captions set through `DisplayName`.
            /// </summary>
            public class telephoneBook
            {
                [DisplayName("№")]
                public Int64 Id { get; set; }
                [DisplayName("ФИО")]
                public string fio { get; set; }
                [DisplayName("Номер телефона")]
                public string number { get; set; }
                [DisplayName("Электронная почта")]
                public string email { get; set; }
            }
        }
    }
}
