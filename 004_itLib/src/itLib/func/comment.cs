/*
 * Provides access to ticket comments in two ways. The nested api classes call the comment routes
 * of the web API at globalConst.apiSrvCurrent() and parse the JSON replies with Newtonsoft; load
 * and add work on Entity Framework contexts directly. add.initNewAsync joins the two paths: it
 * stores the comment in the database, then reads the ticket, its author and the client's
 * first-line admins over the API, and queues notification mails through the msgQuery API. Every
 * API call appends the caller's authString after a comma to the last URL segment. dataGridView
 * holds column classes for binding to a grid.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Net.Http.Json;
using itLib.db;
using static itLib.db.func;
using itLib.func.internalFunct;
using Microsoft.EntityFrameworkCore;

namespace itLib.func;
public class comment
{
    public comment() { }

    /// <summary>
    /// Each method builds its own HttpClient and requests a URL of the form base + route + argument
    /// + "," + authString.
    /// </summary>
    public class api
    {
        public api() { }

        public class getData
        {
            /// <summary>
            /// Returns the comment that the server sends for id. The status code is not checked, so
            /// any body is parsed, and an empty body gives null. Exceptions from the request or
            /// from parsing are written to the console and also end in null, so null covers both
            /// "not found" and "call failed".
            /// </summary>
            public static async Task<itLib.db.comment> byId(long id, string authString)
            {
                string queryString = globalConst.apiSrvCurrent() + "/api/ticket/comment/byId/" + id.ToString() + "," + authString;
                try
                {
                    HttpClient client = new HttpClient();
                    using (HttpResponseMessage response = await client.GetAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<itLib.db.comment>(mycontent);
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
            /// Follows the same pattern as byId but parses a JSON array. An empty array gives an
            /// empty list, and a caught exception gives null.
            /// </summary>
            public static async Task<List<itLib.db.comment>?> all(string authString)
            {
                string queryString = globalConst.apiSrvCurrent() + "/api/ticket/comment/all/" + authString;
                try
                {
                    HttpClient client = new HttpClient();
                    using (HttpResponseMessage response = await client.GetAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<List<itLib.db.comment>>(mycontent);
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
            /// Calls the server's take100 route and returns the rows the server picks. The local
            /// load.take100Async takes the 100 highest Ids instead.
            /// </summary>
            public static async Task<List<itLib.db.comment>?> take100(string authString)
            {
                string queryString = globalConst.apiSrvCurrent() + "/api/ticket/comment/take100/" + authString;
                try
                {
                    HttpClient client = new HttpClient();
                    using (HttpResponseMessage response = await client.GetAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<List<itLib.db.comment>>(mycontent);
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
            /// value is the ticket id. For example, value 42 and authString "k" request
            /// .../api/ticket/comment/all/byTicket/42,k.
            /// </summary>
            public static async Task<List<itLib.db.comment>?> byTickedId(long value, string authString)
            {
                string queryString = globalConst.apiSrvCurrent() + "/api/ticket/comment/all/byTicket/" + value.ToString() + "," + authString;
                try
                {
                    HttpClient client = new HttpClient();
                    using (HttpResponseMessage response = await client.GetAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<List<itLib.db.comment>>(mycontent);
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
        /// Unlike getData, these methods have no try/catch, so connection and JSON errors reach the
        /// caller as exceptions. The request body is written by System.Text.Json, but the reply is
        /// read by Newtonsoft, so any naming attributes on the type must suit both.
        /// </summary>
        public class putData
        {
            /// <summary>
            /// POSTs inc as the JSON body. inc?.ToString() is also put into the URL before
            /// authString, so the path depends on how the type formats itself. Returns the comment
            /// that the server echoes back, or null for an empty body.
            /// </summary>
            public static async Task<itLib.db.comment?> putNewAsync(itLib.db.comment inc, string authString)
            {
                var httpClient = new HttpClient();
                string queryString = globalConst.apiSrvCurrent() + "/api/ticket/comment/new/" + inc?.ToString() + "," + authString;
                var response = await httpClient.PostAsJsonAsync(queryString, inc);
                using (HttpContent content = response.Content)
                {
                    string mycontent = await content.ReadAsStringAsync();
                    if (mycontent != null)
                    {
                        return JsonConvert.DeserializeObject<itLib.db.comment>(mycontent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Works like putNewAsync but sends a PUT to the modify route. The URL holds no numeric
            /// Id, so the record to change is named only by the JSON body.
            /// </summary>
            public static async Task<itLib.db.comment?> putModifyAsync(itLib.db.comment inc, string authString)
            {
                var httpClient = new HttpClient();
                string queryString = globalConst.apiSrvCurrent() + "/api/ticket/comment/modify/" + inc?.ToString() + "," + authString;
                var response = await httpClient.PutAsJsonAsync(queryString, inc);
                using (HttpContent content = response.Content)
                {
                    string mycontent = await content.ReadAsStringAsync();
                    if (mycontent != null)
                    {
                        return JsonConvert.DeserializeObject<itLib.db.comment>(mycontent);
                    }
                }
                return null;
            }

        }
        public class delete
        {
            /// <summary>
            /// Sends a DELETE for the comment with Id inc and parses the reply as a comment. Errors
            /// are logged to the console and give null, as in getData.
            /// </summary>
            public static async Task<itLib.db.comment?> init(Int64 inc, string authString)
            {
                var httpClient = new HttpClient();
                string queryString = globalConst.apiSrvCurrent() + "/api/ticket/comment/delete/byId/" + inc.ToString() + "," + authString;
                try
                {
                    using (HttpResponseMessage response = await httpClient.DeleteAsync(queryString))
                    using (HttpContent content = response.Content)
                    {
                        string mycontent = await content.ReadAsStringAsync();
                        if (mycontent != null)
                        {
                            return JsonConvert.DeserializeObject<itLib.db.comment>(mycontent);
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
        /// Saves the comment first and sends notifications afterwards, so a later API exception
        /// still leaves the comment stored and then propagates to the caller. Preconditions: inc is
        /// non-null, and its ticketId names a ticket that the API returns, because both objects are
        /// used without null checks.
        /// </summary>
        public static async Task<itLib.db.comment?> initNewAsync(itLib.db.comment? inc, string authStr)
        {
            itLib.db.comment? tComment = await comment.add.init(inc);
            itLib.db.ticket? tempTicket = await ticket.api.getData.byId(tComment.ticketId, authStr);
            // Looks up the ticket's author by e-mail. That author's clientId decides which
            // client's admins are notified below.
            cybetix.client.db.clientUser? ticketAuthor = await cybetix.client.func.clientUser.api.getData.byEmail(tempTicket.email, authStr);

            Int64 tClientId = 0;
            if (ticketAuthor != null)
            {
                tClientId = ticketAuthor.clientId;
            }
            // When the author matches no client user, the fixed client id 6 is used.
            if(ticketAuthor == null)
            {
                tClientId = 6;//Свои
            }
            int cnt = 0;
            List<itLib.db.clientAdmin>? tCAL = new List<itLib.db.clientAdmin>();
            // Null flags are treated as false. The change only touches the local tempTicket
            // object.
            if (tempTicket.forIT == null) { tempTicket.forIT = false; }
            if (tempTicket.for1c == null) { tempTicket.for1c = false; }
            if (cnt != 0)
            {
                await ticket.api.putData.putModifyAsync(tempTicket, authStr);
            }

            // Admin lists are merged per flag, so a ticket with both forIT and for1c collects the
            // IT list and the 1C list, each admin once by its Id.
            if(tempTicket.forIT == true)
            {
                var admins = await itLib.func.clientAdmin.api.getData.allFirstLineITByClientId(tClientId, authStr);
                if (admins != null)
                {
                    tCAL = tCAL.UnionBy(admins, a => a.Id).ToList();
                }
            }
            if (tempTicket.for1c == true)
            {
                var admins = await itLib.func.clientAdmin.api.getData.allFirstLine1cByClientId(tClientId, authStr);
                if (admins != null)
                {
                    tCAL = tCAL.UnionBy(admins, a => a.Id).ToList();
                }
            }
            // Fallback: with no flag set, or with the flagged lists null or empty, every
            // first-line admin of the client is used. If this call also returns null, tCAL stays
            // empty and no agent mail is queued.
            if (tCAL.Count() == 0)
            {
                var admins = await itLib.func.clientAdmin.api.getData.allFirstLineByClientId(tClientId, authStr);
                if (admins != null)
                {
                    tCAL = admins.ToList();
                }
            }

            //Отсылаем письмо агентам

            string whoWroteComment = "";
            // Finds the comment author's full name for the agent mail. A failed lookup is
            // swallowed and leaves the name empty.
            if (tComment.email != null)
            {
                try
                {
                    var currentAgent = await cybetix.client.func.clientUser.api.getData.byEmail(tComment.email, authStr);
                    if (currentAgent != null)
                    {
                        whoWroteComment = currentAgent.fio;
                    }
                }
                catch (Exception ex)
                {

                }
            }

            // Queues one mail per admin, but only when that admin's settings record exists and has
            // notificatonEmail set to true. Both lookups below are keyed by
            // ticketAdmin.clientUserId.
            foreach (var ticketAdmin in tCAL)
            {
                var adminUser = await cybetix.client.func.clientUser.api.getData.getClientUser(ticketAdmin.clientUserId, authStr);
                var clientUserSettings = await cybetix.client.func.clientUserSetting.api.getData.byId(ticketAdmin.clientUserId, authStr);
                if (clientUserSettings != null)
                {
                    if (clientUserSettings.notificatonEmail == true)
                    {
                        string userFio = "";
                        if (tempTicket.email != null)
                        {
                            try
                            {
                                var currentAgent = await cybetix.client.func.clientUser.api.getData.byEmail(tempTicket.email, authStr);
                                userFio = currentAgent.fio;
                            }
                            catch (Exception ex)
                            {

                            }
                        }


                        // The plain-text body holds the ticket author's e-mail, the ticket text,
                        // the comment text, the comment author's name and the shared
                        // itTicket.globalSign signature.
                        var message = Environment.NewLine + Environment.NewLine + 
                            "Заявитель: " + tempTicket.email + Environment.NewLine +
                            "Текст заявки:" + Environment.NewLine + tempTicket.text +
                            Environment.NewLine + Environment.NewLine +
                            "Текст комментария:" + Environment.NewLine + tComment.text + Environment.NewLine +
                            "Написал: " + whoWroteComment + Environment.NewLine +
                            cybetix.mail.func.itTicket.globalSign;
                        // The body is stored as UTF-16 bytes in valueB, so whatever reads valueB
                        // must decode it with the same encoding.
                        byte[] convertedMailBody = GetBytes(message);
                        var subject = "Новый комментарий в назначенной вам заявке номер: " + tempTicket.Id.ToString() + ".";
                        // The queue entry's userId is the comment author's client user Id, found
                        // by the lower-cased e-mail. It stays 1 when the comment has no e-mail or
                        // the lookup gives null.
                        Int64 userId = 1;
                        if(tComment.email != "" && tComment.email != null)
                        {
                            userId = (await cybetix.client.func.clientUser.api.getData.byEmail(tComment.email.ToLower(), authStr))?.Id ?? 1;
                        }
                        // The entry is queued with sended false and both timestamps set to now. Of
                        // the three sendBy flags, only sendByITSystem is true.
                        await cybetix.mail.func.msgQuery.api.putData.putNewAsync(new cybetix.mail.db.msgQuery()
                        {
                            valueB = convertedMailBody,
                            subject = subject,
                            comment = "message pushed to query",
                            sended = false,
                            userId = userId,
                            address = adminUser.email,
                            addressName = "User",
                            valueUseHTML = false,
                            sendByITSystem = true,
                            sendByRegisterSystem = false,
                            sendByMailListSystem = false,
                            timeStamp = DateTime.Now,
                            timeStampSended = DateTime.Now,
                        }, authStr);
                    }
                }

            }

            // The second mail goes to the ticket's author and names the comment's writer after the
            // author label, as the agent mail does.
            string userFio2 = "";
            if (tempTicket.email != null)
            {
                var currentAgent = await cybetix.client.func.clientUser.api.getData.byEmail(tempTicket.email, authStr);
                if (currentAgent != null)
                {
                    userFio2 = currentAgent.fio;
                }
            }
            var message2 = Environment.NewLine + Environment.NewLine +
                "Текст вашей заявки:" + Environment.NewLine + tempTicket.text +
                Environment.NewLine + Environment.NewLine +
                "Текст комментария:" + Environment.NewLine + tComment.text + Environment.NewLine +
                "Написал: " + whoWroteComment + Environment.NewLine +
                cybetix.mail.func.itTicket.globalSign;
            byte[] convertedMailBody2 = GetBytes(message2);
            var subject2 = "Новый комментарий к заявке номер: " + tempTicket.Id.ToString() + ".";
            Int64 userId2 = 1;
            // This mail is queued only when the ticket has an e-mail. If that address matches no
            // client user, userId2 stays 1 and the mail is still queued.
            if (tempTicket.email != "" && tempTicket.email != null)
            {
                cybetix.client.db.clientUser? ticketAuthor2 = await cybetix.client.func.clientUser.api.getData.byEmail(tempTicket.email, authStr);
                if (ticketAuthor2 != null)
                {
                    userId2 = ticketAuthor2.Id;
                }
                await cybetix.mail.func.msgQuery.api.putData.putNewAsync(new cybetix.mail.db.msgQuery()
                {
                    valueB = convertedMailBody2,
                    subject = subject2,
                    comment = "message pushed to query",
                    sended = false,
                    userId = userId2,
                    address = tempTicket.email,
                    addressName = "User",
                    valueUseHTML = false,
                    sendByITSystem = true,
                    sendByRegisterSystem = false,
                    sendByMailListSystem = false,
                    timeStamp = DateTime.Now,
                    timeStampSended = DateTime.Now,
                }, authStr);
            }

            // Returns the entity saved by init, not a copy fetched from the server.
            return tComment;
        }

        /// <summary>
        /// Copies the string's char array byte for byte: each char becomes two bytes in the
        /// machine's byte order, with no byte order mark. For example, "Ab" gives 4 bytes, 0x41
        /// 0x00 0x62 0x00 on a little-endian machine. An empty string gives an empty array.
        /// </summary>
        private static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * 2];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Uses a new itLib.model context per call. Clearing the ticket navigation stops EF Core
        /// from adding the attached ticket object along with the comment, so the link rests on
        /// ticketId alone. After SaveChangesAsync, any store-generated key is written back onto
        /// inc.
        /// </summary>
        private static async Task<itLib.db.comment> init(itLib.db.comment inc)
        {

            var db = new itLib.model();
            inc.ticket = null;
            db.comments.Add(inc);
            await db.SaveChangesAsync();
            return inc;
        }
    }

    public class load
    {
        /// <summary>
        /// Returns every comment whose ticketId equals incTickedId, or null when load.context()
        /// yields no context. allCommentsTask runs the same query.
        /// </summary>
        public static List<itLib.db.comment>? allComments(Int64 incTickedId)
        {
            model? dbContext = itLib.db.func.load.context();
            return dbContext?.comments.Where(w => w.ticketId == incTickedId).ToList();
        }

        /// <summary>
        /// Runs the synchronous query on a thread-pool thread so the caller's thread is not
        /// blocked.
        /// </summary>
        public static async Task<List<itLib.db.comment>?> allCommentsAsync(Int64 incTickedId)
        {
            return await Task.Run(() => { return allCommentsTask(incTickedId); });
        }

        public static List<itLib.db.comment>? allCommentsTask(Int64 incTickedId)
        {
            model? dbContext = itLib.db.func.load.context();
            return dbContext?.comments.Where(w => w.ticketId == incTickedId).ToList();
        }

        public static async Task<List<itLib.db.comment>> allAsync()
        {

            var db = new itLib.model();
            return await db.comments.ToListAsync();
        }

        /// <summary>
        /// Orders by Id descending, giving the 100 highest Ids, or fewer if the table is smaller.
        /// </summary>
        public static async Task<List<itLib.db.comment>> take100Async()
        {
            var db = new itLib.model();
            return await db.comments.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
        }
        /// <summary>
        /// Returns null both when there is no context and when no comment has incId.
        /// </summary>
        public static async Task<itLib.db.comment?> byIdAsync(Int64 incId)
        {
            model? dbContext = itLib.db.func.load.context();
            if (dbContext == null) { return null; }
            return await dbContext.comments.Where(w => w.Id == incId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Filters on the ticketId column, so incTicketId is matched against ticket ids.
        /// </summary>
        public static async Task<List<itLib.db.comment>> byManOrderId(Int64 incTicketId)
        {
            var db = new itLib.model();
            return await db.comments.Where(w => w.ticketId == incTicketId).ToListAsync();
        }
    }

    public class dataGridView
    {
        public dataGridView() { }
        /// <summary>
        /// Describes a row shape for showing comments in a grid, where DisplayName sets each column
        /// header. No method here creates or fills these rows.
        /// </summary>
        public class allTicketComments
        {
            [DisplayName("№")]
            public Int64 Id { get; set; }
            [DisplayName("Пользователь")]
            public string Email { get; set; }
            [DisplayName("Дата/Время")]
            public DateTime Date { get; set; }
            [DisplayName("Комментарий")]
            public string Comment { get; set; }

        }
    }
}
