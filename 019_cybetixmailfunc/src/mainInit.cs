/*
 * Builds one queued message and sends it over SMTP. _new checks the sender profile, builds a
 * multipart message from the entry's stored body and the attachments fetched for that entry, then
 * asks initSMTPConnectAsync for a client. That method picks the server from the sender's domain,
 * connects over SSL and logs in. Several early failures write a reason into the entry's comment
 * and push it back through putModifyAsync; initImapConnect maps domains to IMAP servers in the
 * same way.
 */
using System;
using System.Threading.Tasks;
using MailKit;
using MailKit.Net.Smtp;
using MailKit.Net.Imap;
using MimeKit;
using MailKit.Net.Pop3;
using cybetix.mail.db;
using System.Net.Mail;

namespace cybetix.mail.func
{
    public class mainInit
    {
        /// <summary>
        /// Connects with TLS to the server picked for the sender's domain, or to the one that the
        /// BACKEND_MAIL setting (host:port) names in its place.
        /// </summary>
        private static void connect(MailKit.MailService client, string host, int port)
        {
            string[] setting = Environment.GetEnvironmentVariable("BACKEND_MAIL")?.Split(':');
            if (setting != null)
                client.Connect(setting[0], int.Parse(setting[1]), true);
            else
                client.Connect(host, port, true);
        }

        /// <summary>
        /// Returns an authenticated client, or null once the reason has been stored on tMSG and
        /// sent to the backend; the connect and login calls block and throw on failure instead of
        /// returning null.
        /// </summary>
        public static async System.Threading.Tasks.Task<MailKit.Net.Smtp.SmtpClient?> initSMTPConnectAsync(string incUserProfileEmail, string incUserProfilePassword, cybetix.mail.db.msgQuery tMSG, string authString)
        {
            var smtp = new MailKit.Net.Smtp.SmtpClient();
            var emailSender = new MailAddress(incUserProfileEmail);
            switch (emailSender.Host)
            {
                case "company.example":
                case "yandex.ru":
                case "client-a.example":
                case "company-global.example":
                    connect(smtp, "smtp.yandex.com", 465);
                    break;
                case "client-b.example":
                case "mail.ru":
                case "client-c.example":
                case "list.ru":
                case "inbox.ru":
                    connect(smtp, "smtp.mail.ru", 465);
                    break;
                case "tech.example":
                    connect(smtp, "h01.vps.tech.example", 465);
                    break;
                case null:
                    tMSG.comment = "Error smth wrong with address";
                    smtp.Dispose();
                    await msgQuery.api.putData.putModifyAsync(tMSG, authString);
                    return null;
                default:
                    tMSG.comment = "Error No server to send Set";
                    smtp.Dispose();
                    await msgQuery.api.putData.putModifyAsync(tMSG, authString);
                    return null;
            }
            try
            {
                smtp.Authenticate(incUserProfileEmail, incUserProfilePassword);
            }
            catch
            {
                smtp.Dispose();
                throw;
            }

            return smtp;
        }

        /// <summary>
        /// Uses the same domain table, but returns null for unknown domains without recording
        /// anything, and gives the tech.example domain its own host.
        /// </summary>
        public static MailKit.Net.Imap.ImapClient? initImapConnect(string incUserProfileEmail, string incUserProfilePassword)
        {
            var imapClient = new MailKit.Net.Imap.ImapClient();
            var emailSender = new MailAddress(incUserProfileEmail);
            switch (emailSender.Host)
            {
                case "company.example":
                case "yandex.ru":
                case "client-a.example":
                case "company-global.example":
                    connect(imapClient, "imap.yandex.com", 993);
                    break;
                case "client-b.example":
                case "mail.ru":
                case "client-c.example":
                case "list.ru":
                case "inbox.ru":
                    connect(imapClient, "imap.mail.ru", 993);
                    break;
                case "tech.example":
                    connect(imapClient, "mail.tech.example", 993);
                    break;
                default:
                    imapClient.Dispose();
                    return null;
            }
            try
            {
                imapClient.Authenticate(incUserProfileEmail, incUserProfilePassword);
            }
            catch
            {
                imapClient.Dispose();
                throw;
            }

            return imapClient;
        }

        /// <summary>
        /// Copies the bytes straight into chars, two bytes per char in machine order, with no text
        /// decoding, so the stored body must hold UTF-16 code units; for example, 4 bytes give a
        /// 2-character string.
        /// </summary>
        static string GetString(byte[] bytes)
        {
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

        public static async System.Threading.Tasks.Task<bool> _new(cybetix.mail.db.msgQuery tMSG, string? sender, string? senderName, string? senderPassword, string authString)
        {
            // A missing sender address or display name is recorded on the entry and stops the
            // send.
            if ((sender == null) || (senderName == null))
            {
                tMSG.comment = "Error User mail Profile not set";
                await msgQuery.api.putData.putModifyAsync(tMSG, authString);
                return false;
            }
            var globalSender = new MailboxAddress(senderName, sender);

            // A missing recipient returns false without updating the entry.
            if (tMSG.address == null)
            {
                return false;
            }
            await cybetix.tools.log.init("POSTSystem ", "Mail now started to fill");
            var message = new MimeMessage();
            var to = new MailboxAddress(tMSG.addressName, tMSG.address);
            message.To.Add(to);
            message.From.Add(globalSender);
            message.Subject = tMSG.subject;

            // The body is always sent as a plain-text part built from the raw bytes of valueB.
            var bodyPart = new TextPart("plain")
            {
                Text = GetString(tMSG.valueB)
            };

            // multipart/mixed puts the body first and each attachment after it; the message is
            // multipart even when there are no files.
            var multipart = new Multipart("mixed");
            multipart.Add(bodyPart);

            // Load attachments
            var fs = await msgQueryFile.api.getData.byQueryId(tMSG.Id, authString);
            foreach (var f in fs)
            {

                // Read the file data
                System.IO.Stream data = new System.IO.MemoryStream(f.data);
                MimePart attachment = new MimePart
                {
                    Content = new MimeContent(data)
                };

                attachment.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment);
                // Base64 transfer encoding keeps binary file data intact over SMTP.
                attachment.ContentTransferEncoding = ContentEncoding.Base64;

                attachment.FileName = f.name;

                multipart.Add(attachment);
            }

            message.Body = multipart;
            await cybetix.tools.log.init("POSTSystem ", "Mail now finished to fill");

            // The server connection is opened only after the message has been fully built.
            var smtp = await initSMTPConnectAsync(sender, senderPassword, tMSG, authString);
            if (smtp == null) return false;
            try
            {
                smtp.Send(message);
                await cybetix.tools.log.init("POSTSystem ", "Mail now sended");
            }
            catch (Exception e)
            {
                await cybetix.tools.log.init("POSTSystem ", "Mail now data saved");
                tMSG.comment = e.Message;
                smtp.Disconnect(true);
                smtp.Dispose();
                return false;
            }
            smtp.Disconnect(true);
            smtp.Dispose();
            // After a successful send the entry is marked sent and pushed back, and true is
            // returned once that call completes.
            tMSG.sended = true;
            tMSG.timeStampSended = DateTime.Now;
            await msgQuery.api.putData.putModifyAsync(tMSG, authString);

            return true;
        }


    }
}
