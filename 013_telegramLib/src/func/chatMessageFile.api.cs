/*
 * Fetches and sends chat message file records through the remote web service, mirroring the
 * chatMessage remote calls but on the chatMessageFile paths. Each getData call composes its
 * address from the globalConst.apiSrvCurrent() base, a path, and a final comma-separated segment
 * ending in authString. It issues a GET and turns the reply text into one db.chatMessageFile or a
 * list with Newtonsoft. Exceptions in the reads are printed and turned into null. The putData
 * writes send the record as JSON, hand back the service's parsed reply, and let errors escape.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using cybetix.client.func;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using telegramLib.db;
using Telegram.Bot.Types.ReplyMarkups;

namespace telegramLib.func
{
    public partial class chatMessageFile
    {
        public class api
        {
            private static readonly HttpClient sharedClient = new HttpClient();

            public class getData
            {
                /// <summary>
                /// Gives the file record the service returns for id, or null once anything in the
                /// request or parsing throws.
                /// </summary>
                public static async Task<db.chatMessageFile> byId(long id, string authString)
                {
                    // For id 15 and authString abc, the address ends in
                    // /chatMessageFile/byId/15,abc.
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessageFile/byId/" + id.ToString() + "," + authString;

                    try
                    {
                        // The reply body is read whatever the status code is, and both the
                        // response and its content are released when the block closes.
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                // Newtonsoft throws on text that does not parse as
                                // db.chatMessageFile, which sends control to the catch. Fields
                                // missing from the JSON, such as data, stay at their defaults.
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.chatMessageFile>(data);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is printed and swallowed here, and control falls through
                        // to the null return.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }

                    return null;
                }


                /// <summary>
                /// Lists the files that the service attributes to one user's unticketed messages.
                /// Null means the call or the parsing failed.
                /// </summary>
                public static async Task<List<db.chatMessageFile>> allByUserIdAndNotInTicket(long id, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessageFile/allByUserIdAndNotInTicket/" + id.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.chatMessageFile>>(data);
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
                /// This overload takes a chat message id and calls the all/byChatMessage path, so
                /// it lists the files of one message. The overload below with only authString lists
                /// every file.
                /// </summary>
                public static async Task<List<db.chatMessageFile>> all(long id, string authString)
                {
                    // For message 42 and authString abc, the address ends in
                    // /all/byChatMessage/42,abc.
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessageFile/all/byChatMessage/" + id.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.chatMessageFile>>(data);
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

                public static async Task<db.chatMessageFile> byTGMUserIdAndBotId(long tgmUserId, long botId, string authString)
                {
                    // The two ids are joined in argument order, so tgmUserId 7 and botId 9 with
                    // authString abc end the address in /byTGMUserIdAndBotId/7,9,abc.
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessageFile/byTGMUserIdAndBotId/" + tgmUserId.ToString() + "," + botId.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.chatMessageFile>(data);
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

                public static async Task<List<db.chatMessageFile>> all(string authString)
                {// запрашиваю все объекты с сервера
                    // Only authString fills the last segment here, as in /chatMessageFile/all/abc.
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessageFile/all/" + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.chatMessageFile>>(data);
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
                /// Posts a new file record and returns the service's reply parsed as a
                /// db.chatMessageFile, not the instance passed in. Errors are not caught here.
                /// </summary>
                public static async Task<db.chatMessageFile> putNewAsync(db.chatMessageFile inc, string authString)
                {
                    // The path segment is whatever inc.ToString() yields, and empty for a null
                    // inc, followed by a comma and the auth string.
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessageFile/new/" + inc?.ToString() + "," + authString;// Address

                    // The whole record, including the data bytes, is serialized into the POST body
                    // by System.Text.Json. The reply is then parsed by Newtonsoft, so both must
                    // agree on property names.
                    using (HttpResponseMessage res = await sharedClient.PostAsJsonAsync(url, inc))
                    using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.chatMessageFile>(data);
                        }
                    }

                    return default;
                }

                /// <summary>
                /// PUT counterpart of putNewAsync on the modify path. It likewise returns the
                /// parsed reply and leaves inc unchanged.
                /// </summary>
                public static async Task<db.chatMessageFile> putModifyAsync(db.chatMessageFile inc, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessageFile/modify/" + inc?.ToString() + "," + authString;// Address

                    // The record goes as a JSON body, so a large data array makes the request
                    // correspondingly large.
                    using (HttpResponseMessage res = await sharedClient.PutAsJsonAsync(url, inc))
                    using (HttpContent content = res.Content)
                    {

                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.chatMessageFile>(data);
                        }
                    }
                    return default;
                }
            }
        }

    }
}
