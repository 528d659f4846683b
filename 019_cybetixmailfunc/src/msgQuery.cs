/*
 * Keeps the queue of outgoing mail in two ways. The nested api classes read and write entries
 * through the backend mail API; each call first resolves the live server with
 * globalConst.apiSrvCurrent and puts the auth string into the URL path. func builds new entries
 * and either posts them to the API (addNew) or stores them with their files directly through the
 * Entity Framework context (initNew, then add.init). exists, add, del and modify each open a fresh
 * model context, and dataGridView.AllList is the row shape for a status grid.
 */
using cybetix.mail.db;
using cybetix.tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;

using cybetix.mail.func;
using System.ComponentModel;

namespace cybetix.mail.func
{
    public class msgQuery
    {
        public class api
        {
            private static readonly HttpClient sharedHttpClient = new HttpClient();

            public class getData
            {
                /// <summary>
                /// Builds a path of the form byId/{id},{authString}, so id 42 gives
                /// ".../byId/42,&lt;auth&gt;"; any exception, including a body that does not parse
                /// as a msgQuery, is written to the console and yields null.
                /// </summary>
                public static async System.Threading.Tasks.Task<cybetix.mail.db.msgQuery?> byId(long id, string authString)
                {
                    string apiUrl;
                    string apiSrv = await globalConst.apiSrvCurrent();
                    apiUrl = $"{apiSrv}/api/mailService/msgQuery/byId/{id.ToString()},{authString}";

                    try
                    {
                        using (var res = await sharedHttpClient.GetAsync(apiUrl))
                        {
                            using (var content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();

                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.mail.db.msgQuery>(data);
                                }
                                else
                                {
                                    return null;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors go only to the console, so the caller sees just a null result.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    return null;
                }
                /// <summary>
                /// Follows the same flow as byId, but looks the entry up by a string value that is
                /// escaped into the path.
                /// </summary>
                public static async System.Threading.Tasks.Task<cybetix.mail.db.msgQuery?> byValue(string value, string authString)
                {
                    string apiUrl;
                    string apiSrv = await globalConst.apiSrvCurrent();
                    apiUrl = $"{apiSrv}/api/mailService/msgQuery/byValue/{Uri.EscapeDataString(value)},{authString}";

                    try
                    {
                        using (var res = await sharedHttpClient.GetAsync(apiUrl))
                        {
                            using (var content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();

                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.mail.db.msgQuery>(data);
                                }
                                else
                                {
                                    return null;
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
                /// Here the auth string is its own path segment rather than joined by a comma; on
                /// failure the method returns null, not an empty list, so callers must check for
                /// null.
                /// </summary>
                public static async Task<List<cybetix.mail.db.msgQuery>> all(string authString)
                {

                    string apiUrl = $"{await globalConst.apiSrvCurrent()}/api/mailService/msgQuery/all/{authString}";
                    try
                    {
                        using (var res = await sharedHttpClient.GetAsync(apiUrl))
                        {
                            using (var content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();

                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<cybetix.mail.db.msgQuery>>(data);
                                }
                                else
                                {
                                    return null;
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
                /// Asks the backend for entries not yet sent, using the same URL form and the same
                /// null-on-failure result as all.
                /// </summary>
                public static async Task<List<cybetix.mail.db.msgQuery>> allNotSended(string authString)
                {

                    string apiUrl = $"{await globalConst.apiSrvCurrent()}/api/mailService/msgQuery/allNotSended/{authString}";
                    try
                    {
                        using (var res = await sharedHttpClient.GetAsync(apiUrl))
                        {
                            using (var content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();

                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<cybetix.mail.db.msgQuery>>(data);
                                }
                                else
                                {
                                    return null;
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
            public class putData
            {

                /// <summary>
                /// Sends the entry as the JSON body of a POST while the path also carries inc's
                /// ToString() text and the auth string, and returns the entry the backend sends
                /// back, or null on an error status. There is no try/catch, so network errors and
                /// replies that fail to parse reach the caller.
                /// </summary>
                public static async Task<cybetix.mail.db.msgQuery?> putNewAsync(cybetix.mail.db.msgQuery inc, string authString)
                {
                    string apiUrl;
                    string apiSrv = await globalConst.apiSrvCurrent();
                    apiUrl = $"{apiSrv}/api/mailService/msgQuery/new/{inc?.ToString()},{authString}";

                    HttpResponseMessage res = await sharedHttpClient.PostAsJsonAsync(apiUrl, inc);
                    if (!res.IsSuccessStatusCode)
                        return null;

                    using (var content = res.Content)
                    {
                        var data = await content.ReadAsStringAsync();

                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.mail.db.msgQuery>(data);
                        }
                    }

                    return null;
                }
                /// <summary>
                /// Works like putNewAsync but sends a PUT to the modify route; mainInit._new uses
                /// it to report an entry's state, so a failure here reaches _new as an exception.
                /// </summary>
                public static async Task<cybetix.mail.db.msgQuery?> putModifyAsync(cybetix.mail.db.msgQuery inc, string authString)
                {
                    string apiUrl;
                    string apiSrv = await globalConst.apiSrvCurrent();
                    apiUrl = $"{apiSrv}/api/mailService/msgQuery/modify/{inc?.ToString()},{authString}";

                    HttpResponseMessage res = await sharedHttpClient.PutAsJsonAsync(apiUrl, inc);
                    if (!res.IsSuccessStatusCode)
                        return null;
                    using (var content = res.Content)
                    {
                        var data = await content.ReadAsStringAsync();

                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<cybetix.mail.db.msgQuery>(data);
                        }
                    }

                    return null;
                }
            }
        }
        public class func
        {
            /// <summary>
            /// Queues a plain-text message through the API rather than the database, marked unsent
            /// with both timestamps set to now. Because it is async void, callers cannot await it
            /// or see failures from the POST.
            /// </summary>
            public static async void addNew(string mailBody, string subject, long whoSend, string toAddress, string toUser, string fromSystem, string authStr)
            {
                // mainInit._new later turns these bytes back into text with its own byte-to-char
                // copy, so the two must agree on the byte layout.
                var Body = tools.transformation.GetBytes(mailBody);

                db.msgQuery nmsgQuery = new db.msgQuery
                {
                    valueB = Body,
                    subject = subject,
                    comment = "message pushed to query",
                    sended = false,
                    userId = whoSend,
                    address = toAddress,
                    addressName = toUser,
                    valueUseHTML = false,
                    sendByITSystem = false,
                    sendByRegisterSystem = false,
                    sendByMailListSystem = false,
                    sendFromSystem = fromSystem,
                    timeStamp = DateTime.Now,
                    timeStampSended = DateTime.Now
                };
                try
                {
                    await msgQuery.api.putData.putNewAsync(nmsgQuery, authStr);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
            }

            internal static void initNew(byte[] valueB, string comment, string subject, long incUserId, string incAddress, string incAddressName, List<cybetix.mail.func.msgQueryFile.fileToLoad> files, bool valueUseHTML, bool sendByITSystem)
            {
                // Delegates with the registration and mailing-list flags both set to false.
                msgQuery.func.initNew(valueB, comment, subject, incUserId, incAddress, incAddressName, files, valueUseHTML, sendByITSystem, false, false);
            }

            /// <summary>
            /// Stores the entry and its files directly in the database; sendFromSystem and
            /// timeStampSended are left at their defaults.
            /// </summary>
            internal static void initNew(byte[] valueB, string comment, string subject, long incUserId, string incAddress, string incAddressName, List<cybetix.mail.func.msgQueryFile.fileToLoad> files, bool valueUseHTML, bool sendByITSystem, bool sendByRegisterSystem, bool sendByMailListSystem)
            {
                // A null or empty recipient address queues nothing and reports nothing.
                if ((incAddress == "") || (incAddress == null))
                {
                    return;
                }
                db.msgQuery newObj = new cybetix.mail.db.msgQuery
                {
                    valueB = valueB,
                    subject = subject,
                    comment = comment,
                    sended = false,
                    userId = incUserId,
                    address = incAddress,
                    addressName = incAddressName,
                    valueUseHTML = valueUseHTML,
                    sendByITSystem = sendByITSystem,
                    sendByRegisterSystem = sendByRegisterSystem,
                    sendByMailListSystem = sendByMailListSystem,
                    timeStamp = DateTime.Now,
                };

                msgQuery.add.init(newObj, files);
            }
        }
        public class exists
        {
            /// <summary>
            /// Returns true when at least one row has the given Id; all matching rows are loaded
            /// into a list to count them.
            /// </summary>
            public static bool byId(long incID)
            {
                List<cybetix.mail.db.msgQuery> newDBdata;

                model _model = new model();
                newDBdata = _model.msgQueries.Where(w => w.Id == incID).ToList();

                if (newDBdata.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        public class add
        {
            public static cybetix.mail.db.msgQuery init(cybetix.mail.db.msgQuery inc, List<cybetix.mail.func.msgQueryFile.fileToLoad> files)
            {
                // The collection initializer calls Add on msgQueries, so inc is tracked as a new
                // row and inserted by SaveChanges.
                model _model = new model() { msgQueries = { inc } };
                // Saving comes before the file loop because EF Core writes any store-generated key
                // back into inc.Id, which each file row then references.
                _model.SaveChanges();
                // A null files list stores the entry alone.
                if (files != null)
                {
                    foreach(var f in files)
                    {
                        cybetix.mail.db.msgQueryFile newF = null;
                        msgQueryFile.func.initNew(f.data, inc.Id, f.filename, out newF);
                    }
                }

                return inc;
            }

            /// <summary>
            /// Inserts the entry only; no attachment rows are created.
            /// </summary>
            public static async System.Threading.Tasks.Task<cybetix.mail.db.msgQuery> initAsync(cybetix.mail.db.msgQuery inc)
            {
                model _model = new model() { msgQueries = { inc } };
                await _model.SaveChangesAsync();
                return inc;
            }
        }
        public class del
        {
            /// <summary>
            /// Remove on a fresh context attaches the entity as Deleted, so an entry loaded
            /// elsewhere is deleted by its key when the context saves.
            /// </summary>
            public static async System.Threading.Tasks.Task initAsync(cybetix.mail.db.msgQuery Inc)
            {
                model _model = new model();
                _model.msgQueries.Remove(Inc);
                await _model.SaveChangesAsync();
            }
            /// <summary>
            /// Blocking counterpart of initAsync, with the same key-based delete.
            /// </summary>
            public static void init(cybetix.mail.db.msgQuery Inc)
            {
                model _model = new model();
                _model.msgQueries.Remove(Inc);
                _model.SaveChanges();
            }
        }
        public class modify
        {
            /// <summary>
            /// Marks the whole entity Modified, so SaveChanges writes every column of the row
            /// matched by key with Inc's values.
            /// </summary>
            public static void init(cybetix.mail.db.msgQuery Inc)
            {
                model _model = new model();
                if (_model != null)
                {
                    _model.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                    _model.SaveChanges();
                }

            }
        }
        public class dataGridView
        {
            /// <summary>
            /// Row model for the queue status grid; DisplayName supplies the column captions:
            /// number, recipient, date queued, date sent and status.
            /// </summary>
            public class AllList
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Кому")]
                public string to { get; set; }
                [DisplayName("Дата попадания в очередь")]
                public DateTime dtQuery { get; set; }
                [DisplayName("Дата отправи")]
                public DateTime dtsend { get; set; }
                [DisplayName("Статус")]
                public string status { get; set; }
            }

        }
    }
}
