/*
 * Reads and writes chat message records through the remote web service instead of the local
 * database. Every getData method builds a GET address from the base returned by
 * globalConst.apiSrvCurrent(), a resource path, and a last segment of comma-joined arguments
 * ending in authString. It then parses the reply body with Newtonsoft into a db.chatMessage or a
 * list of them. The getData methods print any exception and return null, so a caller gets the same
 * null for "nothing found" and for "request failed". The putData methods send the object as a JSON
 * body with POST or PUT, return whatever record the service sends back, and let exceptions reach
 * the caller.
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
    public partial class chatMessage
    {
        public class api
        {
            private static readonly HttpClient sharedClient = new HttpClient();

            public class getData
            {
                /// <summary>
                /// Returns the record the service sends for id, or null if the request or the
                /// parsing throws. For id 42 and authString abc, the address ends in /byId/42,abc.
                /// </summary>
                public static async Task<db.chatMessage> byId(long id, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessage/byId/" + id.ToString() + "," + authString;

                    try
                    {
                        // The response and its content are disposed when the block ends, after the
                        // body has been read into data. An error status code gives null before the
                        // body is parsed.
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            if (!res.IsSuccessStatusCode)
                                return null;

                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                // Text that is not valid JSON for db.chatMessage makes Newtonsoft
                                // throw, and the catch below handles it. JSON with unknown fields
                                // still yields an object, with its missing properties left at
                                // their defaults.
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.chatMessage>(data);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are only written to the console and nothing is rethrown, so the
                        // caller sees just the null returned after the block.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }

                    return null;
                }


                /// <summary>
                /// Asks the service for one user's messages that are not yet in a ticket, the
                /// remote counterpart of load.allByUserIdAndNotInTicket. Any failure gives null
                /// rather than an empty list.
                /// </summary>
                public static async Task<List<db.chatMessage>> allByUserIdAndNotInTicket(long id, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessage/allByUserIdAndNotInTicket/" + id.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.chatMessage>>(data);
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


                public static async Task<db.chatMessage> byTGMUserIdAndBotId(long tgmUserId, long botId, string authString)
                {
                    // Both ids go into the last segment, in order, before the auth string. For
                    // example, tgmUserId 7, botId 9 and authString abc give
                    // /byTGMUserIdAndBotId/7,9,abc, and swapping the arguments asks for a different
                    // record.
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessage/byTGMUserIdAndBotId/" + tgmUserId.ToString() + "," + botId.ToString() + "," + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            if (!res.IsSuccessStatusCode)
                                return null;

                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<db.chatMessage>(data);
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

                public static async Task<List<db.chatMessage>> all(string authString)
                {// запрашиваю все объекты с сервера
                    // Unlike the id-based calls, the last segment holds only authString, e.g.
                    // /all/abc.
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessage/all/" + authString;

                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();

                            if (data != null)
                            {
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.chatMessage>>(data);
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
                /// Posts a new message and returns the object parsed from the reply rather than inc
                /// itself. There is no try/catch here, so network errors and unparsable replies
                /// propagate to the caller.
                /// </summary>
                public static async Task<db.chatMessage> putNewAsync(db.chatMessage inc, string authString)
                {
                    // The address carries the text of inc.ToString() before the auth string, and
                    // is empty there when inc is null. The same object also travels as the request
                    // body.
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessage/new/" + inc?.ToString() + "," + authString;// Address

                    // PostAsJsonAsync serializes inc with System.Text.Json, while the reply is
                    // read with Newtonsoft, so db.chatMessage has to round-trip under both
                    // serializers.
                    HttpResponseMessage res = await sharedClient.PostAsJsonAsync(url, inc);

                    using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.chatMessage>(data);
                        }
                    }

                    return default;
                }

                /// <summary>
                /// Same round trip as putNewAsync, but with PUT to the modify path. The caller
                /// should use the returned object, since the one passed in is not updated from the
                /// reply.
                /// </summary>
                public static async Task<db.chatMessage> putModifyAsync(db.chatMessage inc, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + "/api/telegram/chatMessage/modify/" + inc?.ToString() + "," + authString;// Address

                    // The body is again written by System.Text.Json, so property names the service
                    // expects must match that serializer's output.
                    HttpResponseMessage res = await sharedClient.PutAsJsonAsync(url, inc);

                    using (HttpContent content = res.Content)
                    {

                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.chatMessage>(data);
                        }
                    }
                    return default;
                }
            }
        }

    }
}
