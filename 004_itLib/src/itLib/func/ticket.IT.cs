/*
 * Gives callers two routes to support tickets: HTTP calls to the help-desk API through api.getData
 * and api.putData, and direct Entity Framework access through model in load, modify and
 * add.initAsync. Creating a ticket with add.initNew posts it, uploads its attachments, works out
 * the requester's client, links that client's first-line administrators to it and queues email or
 * Telegram alerts for each of them, then can queue a confirmation email to the requester.
 * func.closeTicketAsync queues a closing email and marks the ticket finished through the API, and
 * dataGridView supplies ticket lists and column types for grids. The API methods keep no shared
 * state: each call builds its own HttpClient and URL from globalConst.apiSrvCurrent().
 */
using System.Data;
using Newtonsoft.Json;
using System.Net.Http.Json;
using itLib.db;
using Microsoft.EntityFrameworkCore;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;

namespace itLib.func
{
    /// <summary>
    /// Container for the ticket operations; it holds no members of its own, only nested classes
    /// that group the calls by transport (api) or by action (func, modify, add, load,
    /// dataGridView).
    /// </summary>
    public class ticket
    {
        /// <summary>
        /// HTTP side of ticket access; every call carries the caller's auth string inside the URL
        /// path rather than in a header.
        /// </summary>
        public class api
        {
            /// <summary>
            /// Read-only API calls. Each one follows the same steps: build the URL, GET it, read
            /// the body as text and parse it with Newtonsoft.Json. Any exception along the way is
            /// written to the console and turned into a null result.
            /// </summary>
            public class getData
            {
                /// <summary>
                /// Fetches a ticket list for a numeric id. Unlike the other calls, it uses the
                /// /api/ticket/ route instead of /api/itSystem/ticket/.
                /// </summary>
                public static async Task<List<db.ticket>?> all(long id, string authString)
                {
                    // Id and auth string share one path segment, split by a comma. For id 42 and
                    // auth string k, the path ends in /api/ticket/42,k.
                    var url = globalConst.apiSrvCurrent() + "/api/ticket/" + id.ToString() + "," + authString;
                    try
                    {
                        // GetAsync does not throw on an error status code, so an error response
                        // body is still read. If that body is not a ticket list, the parse throws
                        // and the catch below returns null.
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var body = await content.ReadAsStringAsync();
                                if (body != null)
                                {
                                    // A body that parses as JSON but is not a list of db.ticket
                                    // throws here and falls through to the catch.
                                    List<db.ticket> ticketList = JsonConvert.DeserializeObject<List<db.ticket>>(body);
                                    return ticketList;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are reported only on the console; callers see nothing but the
                        // null returned below.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }

                    // Also reached when the body check above fails, so null means "no usable list"
                    // whatever the cause.
                    return null;
                }
                /// <summary>
                /// Tickets that are not yet finished, for all users. The request and parse steps
                /// match all above.
                /// </summary>
                public static async Task<List<db.ticket>?> allNotClosed(string authString)
                {
                    var url = globalConst.apiSrvCurrent() + "/api/itSystem/ticket/all/notClosed/" + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var body = await content.ReadAsStringAsync();
                                if (body != null)
                                {
                                    List<db.ticket> ticketList = JsonConvert.DeserializeObject<List<db.ticket>>(body);
                                    return ticketList;
                                }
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
                /// Finished tickets for all users; the same request and parse steps as
                /// allNotClosed, with only the route changed.
                /// </summary>
                public static async Task<List<db.ticket>?> allClosed(string authString)
                {
                    var url = globalConst.apiSrvCurrent() + "/api/itSystem/ticket/all/closed/" + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var body = await content.ReadAsStringAsync();
                                if (body != null)
                                {
                                    List<db.ticket> ticketList = JsonConvert.DeserializeObject<List<db.ticket>>(body);
                                    return ticketList;
                                }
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
                /// Open tickets for one requester. The email goes into the path as given, with no
                /// encoding or case change, and is followed by a comma and the auth string.
                /// </summary>
                public static async Task<List<db.ticket>?> allByUserNotClosed(string incMail, string authString)
                {
                    var url = globalConst.apiSrvCurrent() + "/api/itSystem/ticket/all/byUser/notClosed/" + incMail + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var body = await content.ReadAsStringAsync();
                                if (body != null)
                                {
                                    List<db.ticket> ticketList = JsonConvert.DeserializeObject<List<db.ticket>>(body);
                                    return ticketList;
                                }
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
                /// Closed tickets for one requester; the path is built just as in
                /// allByUserNotClosed.
                /// </summary>
                public static async Task<List<db.ticket>?> allByUserClosed(string incMail, string authString)
                {
                    var url = globalConst.apiSrvCurrent() + "/api/itSystem/ticket/all/byUser/closed/" + incMail + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var body = await content.ReadAsStringAsync();
                                if (body != null)
                                {
                                    List<db.ticket> ticketList = JsonConvert.DeserializeObject<List<db.ticket>>(body);
                                    return ticketList;
                                }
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
                /// Fetches a single ticket instead of a list, so the body is parsed as one
                /// db.ticket object.
                /// </summary>
                public static async Task<db.ticket?> byId(long id, string authString)
                {
                    var url = globalConst.apiSrvCurrent() + "/api/itSystem/ticket/" + id.ToString() + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var body = await content.ReadAsStringAsync();
                                if (body != null)
                                {
                                    db.ticket itObject = JsonConvert.DeserializeObject<db.ticket>(body);
                                    return itObject;
                                }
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
                /// Tickets closed on a given day. The day is what the server matches on; this
                /// method only formats and sends it.
                /// </summary>
                public static async Task<List<db.ticket>?> allClosedByDate(DateTime incDate, string authString)
                {
                    // The "O" format writes the full ISO 8601 round-trip form, with fractional
                    // seconds and, where the kind is set, an offset. Its colons and dots therefore
                    // go straight into the URL path before the comma and auth string.
                    var url = globalConst.apiSrvCurrent() + "/api/itSystem/ticket/all/byDate/closed/" + incDate.ToString("O") + "," + authString;
                    try
                    {
                        using var httpClient = new HttpClient();
                        using (var response = await httpClient.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var body = await content.ReadAsStringAsync();
                                if (body != null)
                                {
                                    List<db.ticket> ticketList = JsonConvert.DeserializeObject<List<db.ticket>>(body);
                                    return ticketList;
                                }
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
            /// <summary>
            /// Write API calls. Unlike getData, they have no try/catch, so network, HTTP and parse
            /// errors reach the caller.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// Creates a ticket on the server and returns the server's copy. Callers such as
                /// add.initNew read its Id to tell whether the insert took.
                /// </summary>
                public static async Task<db.ticket?> putNew(db.ticket inc, string authString)
                {
                    using var httpClient = new HttpClient();
                    // The ticket's ToString() text is placed in the path ahead of the auth string,
                    // and the same ticket is also sent as the JSON body.
                    var url = globalConst.apiSrvCurrent() + "/api/itSystem/ticket/new/" + inc?.ToString()+","+authString;
                    // The body is written with System.Text.Json, while the reply is read with
                    // Newtonsoft.Json below. The db.ticket shape must therefore survive both
                    // serializers.
                    using var response = await httpClient.PostAsJsonAsync(url, inc);
                    using (var content = response.Content)
                    {
                        var body = await content.ReadAsStringAsync();
                        if (body != null)
                        {
                            db.ticket? tTicket = JsonConvert.DeserializeObject<db.ticket>(body);
                            return tTicket;
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Sends a changed ticket with PUT and returns the server's reply as a ticket.
                /// func.closeTicketAsync relies on this to store the closing fields.
                /// </summary>
                public static async Task<db.ticket?> putModifyAsync(db.ticket inc, string authString)
                {
                    using var httpClient = new HttpClient();
                    var url = globalConst.apiSrvCurrent() + "/api/itSystem/ticket/modify/" + inc?.ToString()+","+authString;
                    using var response = await httpClient.PutAsJsonAsync(url, inc);
                    using (var content = response.Content)
                    {
                        var body = await content.ReadAsStringAsync();
                        if (body != null)
                        {
                            db.ticket? tTicket = JsonConvert.DeserializeObject<db.ticket>(body);

                            return tTicket;
                        }
                    }
                    return null;
                }
            }
        }
        public class func
        {
            /// <summary>
            /// Closes a ticket for its requester. Because the method is async void, callers cannot
            /// await it or observe its exceptions. Nothing happens at all when the ticket has no
            /// email.
            /// </summary>
            public static async void closeTicketAsync(db.ticket currentPickedTicket, string authStr)
            {
                if (currentPickedTicket.email != null)
                {
                    // The requester is looked up by the lower-cased ticket email. That user's Id
                    // then drives both the settings lookup and the closer recorded below.
                    var tCU = await cybetix.client.func.clientUser.api.getData.byEmail(currentPickedTicket.email.ToLower(), authStr);
                    var tCUS = tCU == null ? null : await cybetix.client.func.clientUserSetting.api.getData.byId(tCU.Id, authStr);
                    // With no settings record, the closing email is skipped, but the ticket is
                    // still marked finished further down.
                    if (tCUS != null)
                    {
                        if (tCUS.notificatonEmail)
                        {
                            // The mail body is the ticket text followed by the shared itTicket
                            // signature, turned into bytes by cybetix.tools.transformation.GetBytes
                            // rather than by add.GetBytes.
                            Byte[] TB = cybetix.tools.transformation.GetBytes(currentPickedTicket.text + cybetix.mail.func.itTicket.globalSign);
                            string tMsq = "Ваша заявка номер: " + currentPickedTicket.Id + ". Закрыта.";
                            // The email is only queued as a msgQuery row with sended false;
                            // sending it is left to whatever processes that queue.
                            await cybetix.mail.func.msgQuery.api.putData.putNewAsync(new cybetix.mail.db.msgQuery()
                            {
                                valueB = TB,
                                subject = tMsq,
                                comment = "message pushed to query",
                                sended = false,
                                userId = 1,
                                address = currentPickedTicket.email,
                                addressName = "User",
                                valueUseHTML = false,
                                sendByITSystem = true,
                                sendByRegisterSystem = false,
                                sendByMailListSystem = false,
                                timeStamp = DateTime.Now,
                                timeStampSended = DateTime.Now
                            }, authStr);
                        }
                    }
                    // The three closing fields are set on the caller's own object before it is
                    // sent, so the caller sees the change even if the PUT fails.
                    currentPickedTicket.finished = true;
                    // The closer is recorded as the user found by the ticket's email, not as
                    // whoever called this method.
                    currentPickedTicket.finishedByUserId = tCU?.Id ?? 0;
                    currentPickedTicket.finishedTimeStamp = DateTime.Now;
                    // The reply from putModifyAsync is not used, so the caller keeps its local
                    // object rather than the server's version.
                    await ticket.api.putData.putModifyAsync(currentPickedTicket, authStr);
                }
            }
        }
        /// <summary>
        /// Direct database update that bypasses the API.
        /// </summary>
        public class modify
        {
            /// <summary>
            /// Runs the blocking init on a thread-pool thread. Any exception from SaveChanges comes
            /// back through the awaited task.
            /// </summary>
            public static async Task<Boolean> initAsync(db.ticket Inc)
            {
                var t = await Task.Run(() => init(Inc));
                return t;
            }
            /// <summary>
            /// Attaches the given ticket to a fresh context and marks it Modified, so every mapped
            /// column is written from this object, not just the fields that changed. Returns false
            /// only when no context could be loaded.
            /// </summary>
            static Boolean init(db.ticket Inc)
            {
                using var c = db.func.load.context();
                if (c == null) { return false; }
                c.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                c.SaveChanges();
                return true;
            }
        }
        /// <summary>
        /// Ticket creation and the notifications that follow it. Every initNew overload ends in the
        /// overload that takes a db.ticket.
        /// </summary>
        public class add
        {
            /// <summary>
            /// Builds an open ticket with the current time and no closer (finishedByUserId 0), then
            /// hands it on together with the files and flags.
            /// </summary>
            public static async Task<db.ticket> initNew(string ticketEmail, string ticketText, List<db.ticketFile>? incFiles, Boolean forIT, Boolean for1c, Boolean sendUser, string authStr)
            {
                db.ticket t = new db.ticket()
                {
                    email = ticketEmail,
                    text = ticketText,
                    timeStamp = DateTime.Now,
                    finished = false,
                    for1c = for1c,
                    forIT = forIT,
                    finishedByUserId = 0
                };
                var t2 = await initNew(t,incFiles,forIT,for1c,sendUser,authStr);
                return t2;
            }
            /// <summary>
            /// Same as the overload above, but with pLib.globalConst.apiKeyForDockerBot as the auth
            /// string.
            /// </summary>
            public static async Task<db.ticket> initNew(string ticketEmail, string ticketText, List<db.ticketFile>? incFiles, Boolean forIT, Boolean for1c, Boolean sendUser)
            {
                string tAuthStr = pLib.globalConst.apiKeyForDockerBot;
                var t = await initNew(ticketEmail, ticketText, incFiles,forIT,for1c,sendUser, tAuthStr);
                return t;
            }
            /// <summary>
            /// Overload with no attachments and the apiKeyForDockerBot auth string; it passes null
            /// for the file list.
            /// </summary>
            public static async Task<db.ticket> initNew(string ticketEmail, string ticketText, Boolean forIT, Boolean for1c, Boolean sendUser)
            {
                string tAuthStr = pLib.globalConst.apiKeyForDockerBot;

                var t = await initNew(ticketEmail, ticketText,null,forIT,for1c,sendUser, tAuthStr);
                return t;
            }
            /// <summary>
            /// Assigns one administrator to a ticket and alerts them. The link record is written
            /// first, so it exists even when no settings record is found and the method returns
            /// early.
            /// </summary>
            public static async Task createTicketAdminAndReport(db.ticket tTicket,db.clientAdmin tCA, string authStr)
            {


                db.ticketToClientAdmin tTCA = new db.ticketToClientAdmin() { ticketId = tTicket.Id, clientAdminId = tCA.Id };
                await ticketToClientAdmin.api.putData.putNew(tTCA, authStr);
                // The administrator's user and settings are both looked up through
                // tCA.clientUserId.
                var tCU = await cybetix.client.func.clientUser.api.getData.getClientUser(tCA.clientUserId, authStr);
                var tCUS = await cybetix.client.func.clientUserSetting.api.getData.byId(tCA.clientUserId, authStr);
                
                if(tCUS==null) { return; }
                if (tCUS.notificatonEmail)
                {
                    string tTicketEmail = "";
                    if(tTicket.email!="") { tTicketEmail = tTicket.email; }
                    // The body starts with two blank lines, then gives the requester and the
                    // ticket text. An empty ticket email is left as an empty string.
                    Byte[] TB = GetBytes(Environment.NewLine+Environment.NewLine+ "Заявитель: " + tTicketEmail + Environment.NewLine+"Текст заявки:"+ Environment.NewLine + tTicket.text+Environment.NewLine+Environment.NewLine);
                    string tMsq = "Оформлена новая заявку. И назначена вам. Её номер: " + tTicket.Id + ".";
                    long tAdressUID = 1;

                    // The returned queue row's Id is needed below to attach the ticket's files to
                    // this message.
                    var tMsqQuery = await cybetix.mail.func.msgQuery.api.putData.putNewAsync(new cybetix.mail.db.msgQuery()
                    {
                        valueB = TB,
                        subject = tMsq,
                        comment = "message pushed to query",
                        sended = false,
                        userId = tAdressUID,
                        address = tCU.email,
                        addressName = "User",
                        valueUseHTML = false,
                        sendByITSystem = true,
                        sendByRegisterSystem = false,
                        sendByMailListSystem = false,
                        timeStamp = DateTime.Now,
                        timeStampSended = DateTime.Now
                    }, authStr);
                    // Attachments are read back from the API by ticket id, not taken from the
                    // caller, so only files that were actually stored are attached.
                    var tFiles = await ticketFile.api.getData.all(tTicket.Id, authStr);
                    if (tFiles != null)
                    {
                        foreach (var it in tFiles)
                        {
                            await cybetix.mail.func.msgQueryFile.api.putData.putNewAsync(new cybetix.mail.db.msgQueryFile()
                            {
                                msgQueryId = tMsqQuery.Id,
                                name = it.name,
                                data = it.data,
                                timeStamp = DateTime.Now
                            },authStr);
                        }
                    }
                }
                //flag for sending Telegram
                if (tCUS.notificatonTelegramm)
                {
                    // The Telegram alert is independent of the email flag. The bot is looked up by
                    // the first entry in telegramLib.globalConst.botNames.
                    telegramLib.db.bot tBot = await telegramLib.func.bot.api.getData.byName(telegramLib.globalConst.botNames[0], authStr);
                    if (tCU.telegramName != null)
                    {
                        // The stored telegramName is cast to long and used as the Telegram user
                        // id. Together with the bot's Id, it finds the bot-user record, and no
                        // alert is sent when there is none.
                        telegramLib.db.botUser? tBotUser = await telegramLib.func.botUser.api.getData.byTGMUserIdAndBotId((long)tCU.telegramName, tBot.Id, authStr);
                        if (tBotUser != null)
                        {
                            // The text begins with the ticket id and a "_-_" separator before the
                            // readable message.
                            string messageText = tTicket.Id + "_-_Вы назначены исполнителем в заявку № " + tTicket.Id + Environment.NewLine + "Заявитель: " + tTicket.email + Environment.NewLine + "Текст заявки: " + tTicket.text;
                            tBotUser.bot = tBot;
                            // The alert is queued with pLib.globalConst.apiKeyForDockerBot, not
                            // with the authStr passed in.
                            await telegramLib.func.allarm.api.putData.putNewAsync(new telegramLib.db.allarm() { sended = false, messageText = messageText, userId = tBotUser.Id, user = tBotUser, kbTriger = 3001, timeStamp = DateTime.Now }, pLib.globalConst.apiKeyForDockerBot);
                        }
                    }
                }

            }
            /// <summary>
            /// Main creation path, which does four things in order: post the ticket; store its
            /// files; link and alert the administrators; then optionally send the requester a
            /// confirmation.
            /// </summary>
            public static async Task<db.ticket> initNew(db.ticket inc, List<db.ticketFile>? incFiles, Boolean forIT, Boolean for1c, Boolean sendUser, string authStr)
            {
                db.ticket tTicket = await ticket.api.putData.putNew(inc,authStr);
                // A missing reply or one with Id 0 is treated as a failed insert, and the ticket is
                // returned as it was passed in. Files are stored only after a nonzero Id comes back.
                if (tTicket == null || tTicket.Id == 0)
                {
                    return inc;
                }
                if (incFiles != null)
                {
                    if (incFiles != null)
                    {
                        foreach (var it in incFiles)
                        {
                            // Only files of at least 20 bytes are stored. A 19-byte file is
                            // skipped here, yet it is still attached to the requester's
                            // confirmation mail below.
                            if (it.data.Length >= 20)
                            {
                                await ticketFile.api.putData.putNew(new db.ticketFile()
                                {
                                    name = it.name,
                                    data = it.data,
                                    ticketId = tTicket.Id,
                                    ticket = tTicket,
                                    timeStamp = DateTime.Now
                                }, authStr);
                            }
                        }
                    }
                }
                // The requester's client is found through their user record. That client id
                // chooses which administrators get the ticket.
                var tClientUser = await cybetix.client.func.clientUser.api.getData.byEmail(tTicket.email, authStr);
                long tClientId = 0;
                if (tClientUser != null)
                {
                    tClientId = tClientUser.clientId;
                }
                else if (tClientUser == null)
                {
                    //если вдруг не смогли определить организацию... хотя таких ситуаций быть не должно
                    tClientId = 6;
                }


                // IT and 1C first-line lists are merged by the admin's Id, so an admin on both
                // lists appears only once.
                List<db.clientAdmin> tCAL = new List<db.clientAdmin>();
                if (forIT == true)
                {
                    var tTCAL = await clientAdmin.api.getData.allFirstLineITByClientId(tClientId, authStr);
                    if (tTCAL != null) { tCAL = tCAL.UnionBy(tTCAL, a => a.Id).ToList(); }
                }
                if (for1c == true)
                {
                    var tTCAL = await clientAdmin.api.getData.allFirstLine1cByClientId(tClientId, authStr);
                    if (tTCAL != null) { tCAL = tCAL.UnionBy(tTCAL, a => a.Id).ToList(); }
                }
                // When neither flag is set, or both lookups found nobody, the general first-line
                // list for the client is used instead.
                if (tCAL.Count() == 0)
                {
                    var tTCAL = await clientAdmin.api.getData.allFirstLineByClientId(tClientId, authStr);
                    if (tTCAL != null) { tCAL = tTCAL.ToList(); }
                }
                // Administrators are handled one at a time. An exception for one of them stops the
                // rest, and the ticket is then never returned.
                foreach (db.clientAdmin tCA in tCAL)
                {
                    await createTicketAdminAndReport(tTicket,tCA, authStr);
                }
                // The confirmation is queued only when sendUser is true and the ticket email is
                // not empty.
                if (sendUser == true)
                {
                    Byte[] TB = GetBytes(Environment.NewLine + "Заявка отправлена в работу и в скором времени с вами свяжутся." + Environment.NewLine + Environment.NewLine + "Текст заявки:" + Environment.NewLine + tTicket.text + cybetix.mail.func.itTicket.globalSign);
                    string tMsq = "Вы оформили заявку. Её номер: " + tTicket.Id + ".";
                    // send user back msgQuery 
                    if (tTicket.email != "")
                    {
                        long tAdressUID = 1;

                        var tMsqQuery = await cybetix.mail.func.msgQuery.api.putData.putNewAsync(new cybetix.mail.db.msgQuery()
                        {
                            valueB = TB,
                            subject = tMsq,
                            comment = "message pushed to query",
                            sended = false,
                            userId = tAdressUID,
                            address = tTicket.email,
                            addressName = "User",
                            valueUseHTML = false,
                            sendByITSystem = true,
                            sendByRegisterSystem = false,
                            sendByMailListSystem = false,
                            timeStamp = DateTime.Now,
                            timeStampSended = DateTime.Now
                        }, authStr);
                        if (incFiles != null)
                        {
                            foreach (var it in incFiles)
                            {
                                // Path.GetFileName strips any folder part from the name for the
                                // mail attachment. The stored ticketFile above keeps it.name
                                // exactly as given.
                                await cybetix.mail.func.msgQueryFile.api.putData.putNewAsync(new cybetix.mail.db.msgQueryFile()
                                {
                                    msgQueryId = tMsqQuery.Id,
                                    name = Path.GetFileName(it.name),
                                    data = it.data,
                                    timeStamp = DateTime.Now
                                },authStr);
                            }
                        }
                    }
                }

                return tTicket;
            }
            /// <summary>
            /// Copies the string's UTF-16 code units as raw bytes in memory order, with no encoding
            /// step, so "Hi" becomes 4 bytes. Whatever reads valueB must decode it as UTF-16.
            /// </summary>
            static byte[] GetBytes(string str)
            {
                byte[] bytes = new byte[str.Length * sizeof(char)];
                System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
                return bytes;
            }
            /// <summary>
            /// Inserts the ticket straight through EF. The collection initializer calls
            /// tickets.Add, so inc is tracked as Added, and SaveChangesAsync writes it. The same
            /// instance is returned.
            /// </summary>
            public static async Task<db.ticket> initAsync(db.ticket inc)
            {
                model m = new model()
                {
                    tickets = { inc }
                };
                await m.SaveChangesAsync();
                return inc;
            }
        }
        /// <summary>
        /// Direct database reads. Each query opens its own new model, and the list queries sort by
        /// Id descending, newest first.
        /// </summary>
        public class load
        {
            /// <summary>
            /// Returns null when no ticket has the given Id.
            /// </summary>
            static db.ticket? byId(long incId)
            {
                using var m = new model();
                var t = m.tickets.Where(w => w.Id == incId).FirstOrDefault();
                return t;
            }
            public static async Task<db.ticket?> byIdAsync(long incId)
            {
                var t = await Task.Run(() => byId(incId));
                return t;
            }
            public static async Task<List<db.ticket>?> allObjectTechAsync(Boolean incFinished)
            {
                var t = await Task.Run(() => all(incFinished));
                return t;
            }
            public static async Task<List<db.ticket>?> allObjectTechAsync(Boolean incFinished, string incUserMail)
            {
                var t = await Task.Run(() => all(incFinished, incUserMail));
                return t;
            }
            /// <summary>
            /// Matches the email exactly as passed, with no case folding, unlike closeTicketAsync,
            /// which lower-cases it.
            /// </summary>
            static List<db.ticket>? all(Boolean incFinished, string userMail)
            {
                using var m = new model();
                var t = m.tickets.Where(w => w.finished == incFinished && w.email == userMail).OrderByDescending(OD => OD.Id).ToList();
                return t;
            }
            /// <summary>
            /// Open tickets for one requester, taken from the blocking all(false, userMail) query
            /// on a pool thread.
            /// </summary>
            public static async Task<List<db.ticket>?> allByUserNotFinishedAsync(string userMail)
            {
                var t = await Task.Run(() => all(false, userMail));
                return t;
            }
            public static async Task<List<db.ticket>?> allByUserFinishedAsync(string userMail)
            {
                var t = await Task.Run(() => all(true, userMail));
                return t;
            }
            /// <summary>
            /// Filters on the finished flag only, across all requesters.
            /// </summary>
            static List<db.ticket>? all(Boolean incFinished)
            {
                using var m = new model();
                var t = m.tickets.Where(w => w.finished == incFinished).OrderByDescending(OD => OD.Id).ToList();
                return t;
            }
            public static async Task<List<db.ticket>?> allNotFinishedAsync()
            {
                var t = await Task.Run(() => all(false));
                return t;
            }
            public static async Task<List<db.ticket>?> allFinishedAsync()
            {
                var t = await Task.Run(() => all(true));
                return t;
            }
            /// <summary>
            /// Compares only the calendar date part, so a ticket finished at any time on the same
            /// day as incDate matches, whatever incDate's time of day. Unlike the others, this
            /// query runs with EF's async ToListAsync rather than Task.Run.
            /// </summary>
            public static async Task<List<db.ticket>?> allFinishedByDateAsync(DateTime incDate)
            {
                using var m = new model();
                var t = await m.tickets.Where(w => w.finished == true && w.finishedTimeStamp.Value.Date == incDate.Date).OrderByDescending(OD => OD.Id).ToListAsync();
                return t;
            }
        }
        public class dataGridView
        {
            public class func
            {
                /// <summary>
                /// Supplies grid rows. Client id 1 gets every ticket in the chosen state; any other
                /// client gets only the tickets filed under incClientUserEmail.
                /// </summary>
                public static async Task<List<db.ticket>?> allTicket(Boolean finishedTickets, long incClientId, string incClientUserEmail, long incClientUserId, string authStr)
                {

                    List<db.ticket>? t = new List<db.ticket>();

                    if (incClientId == 1)
                    {
                        if (finishedTickets) { t = await ticket.api.getData.allClosed(authStr); }
                        else if (!finishedTickets) { t = await ticket.api.getData.allNotClosed(authStr); }
                    }
                    else
                    {
                        if (finishedTickets) { t = await ticket.api.getData.allByUserClosed(incClientUserEmail, authStr); }
                        else if (!finishedTickets) { t = await ticket.api.getData.allByUserNotClosed(incClientUserEmail, authStr); }
                    }
                    // Each getData call already logged its failure and returned null. This call
                    // therefore returns an empty list in that case.
                    if (t == null)                      //added for autoLauch when IT is not avelable
                    {                                   //for User mode
                        return new List<db.ticket>();
                    }
                    return t;
                }
            }
            /// <summary>
            /// Grid row types. DisplayName sets the column header a bound grid shows for each
            /// property.
            /// </summary>
            public class DGField
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
            }
            /// <summary>
            /// Two-column row that shows an id next to an administrator name.
            /// </summary>
            public class DG3Field
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("Admin Name")]
                public string name { get; set; }
            }
            /// <summary>
            /// Report row that shows the ticket number, the requester and the ticket text under the
            /// headers given in DisplayName.
            /// </summary>
            public class report
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("Заявитель")]
                public string whoWroteTicket { get; set; }
                [System.ComponentModel.DisplayName("Текст")]
                public string ticketText { get; set; }
            }
        }


    }
}
