/*
 * Moves ticket attachments between callers and two back ends. The api classes send HTTP requests
 * to the address from globalConst.apiSrvCurrent() and turn the JSON reply into records with
 * Newtonsoft.Json. The add, del, modify and load classes work directly on the ticketFiles set of a
 * model context from itLib.db.func.load.context(). func.initNew builds a record from raw bytes and
 * hands it to api.putData.putNew, so uploads go through the API rather than the database. Every
 * database method opens its own context, so an entity returned by one call is not tracked by the
 * next.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Mail;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;

namespace itLib.func
{
    public class ticketFile
    {
        public class api
        {
            private static readonly HttpClient sharedClient = new HttpClient();

            public class getData
            {
                /// <summary>
                /// The ticket id and auth string share one path segment, joined by a comma: id 42
                /// with auth "abc" gives ".../byTicketId/42,abc". Any exception, whether from the
                /// network or from JSON parsing, is written to the console and the method returns
                /// null, so callers must handle null as well as an empty list.
                /// </summary>
                public static async Task<List<itLib.db.ticketFile>> all(long id, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/ticket/file/byTicketId/{id},{authString}";
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            // The body is read whatever the status code is. An error reply that is
                            // not valid JSON makes deserialization throw inside the try, and the
                            // method then returns null.
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.ticketFile>>(data);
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
                /// Follows the same pattern as all, but for one record: the comma-joined id and
                /// auth go in the URL, and null comes back on any exception.
                /// </summary>
                public static async Task<itLib.db.ticketFile> byId(long id, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/ticket/file/byId/{id},{authString}";
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<itLib.db.ticketFile>(data);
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
                /// The record is sent twice: once as text in the URL and once as the JSON body
                /// through PostAsJsonAsync, which uses System.Text.Json. The reply is read with
                /// Newtonsoft.Json. There is no try/catch here, so network and parse errors reach
                /// the caller, unlike in getData.
                /// </summary>
                public static async Task<itLib.db.ticketFile> putNew(itLib.db.ticketFile inc, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/itSystem/ticket/file/new/{inc?.ToString()},{authString}";
                    HttpResponseMessage res = await sharedClient.PostAsJsonAsync(url, inc);
                    using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<itLib.db.ticketFile>(data);
                        }
                    }
                    return null;
                }
            }
        }

        public class fileToLoad
        {
            public byte[] data { get; set; }
            public string filename { get; set; }
        }

        public class func
        {

            /// <summary>
            /// Id is left at 0, and timeStamp is taken from the local clock at the moment of the
            /// call. The result is whatever putNew returns from the API.
            /// </summary>
            public static async Task<itLib.db.ticketFile> initNew(byte[] incData, long intTicketId, string fileName, string authString)
            {
                itLib.db.ticketFile outSample = await api.putData.putNew(new db.ticketFile
                {
                    data = incData,
                    ticketId = intTicketId,
                    name = fileName,
                    timeStamp = DateTime.Now
                }, authString);
                return outSample;
            }
        }
        
        public class add
        {
            /// <summary>
            /// Saves through a new context. Like initAsync, this overload clears inc.ticket, so
            /// only the attachment row goes into the Add call.
            /// </summary>
            public static void init(itLib.db.ticketFile inc)
            {
                model db = itLib.db.func.load.context();
                inc.ticket = null;
                db.ticketFiles.Add(inc);
                db.SaveChanges();
            }

            public static async Task<itLib.db.ticketFile> initAsync(itLib.db.ticketFile inc)
            {
                model db = itLib.db.func.load.context();
                // Clearing the navigation means only the attachment row is added. The ticket is
                // referenced through ticketId alone, so EF Core is not handed the ticket object as
                // part of the insert.
                inc.ticket = null;
                db.ticketFiles.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }

            /// <summary>
            /// Does the same as init but hands inc back through the out parameter. It clears
            /// inc.ticket as well.
            /// </summary>
            public static void init(itLib.db.ticketFile inc, out itLib.db.ticketFile outSample)
            {
                model db = itLib.db.func.load.context();
                inc.ticket = null;
                db.ticketFiles.Add(inc);
                db.SaveChanges();
                outSample = inc;
            }
        }

        public class del
        {
            public static async Task initAsync(itLib.db.ticketFile Inc)
            {
                model db = itLib.db.func.load.context();
                // Remove on an entity this fresh context has not seen attaches it and marks it
                // Deleted, so the record only needs a correct Id.
                db.ticketFiles.Remove(Inc);
                await db.SaveChangesAsync();
            }

            public static void init(itLib.db.ticketFile Inc)
            {
                model db = itLib.db.func.load.context();
                db.ticketFiles.Remove(Inc);
                db.SaveChanges();
            }
        }

        public class modify
        {
            public static void init(itLib.db.ticketFile Inc)
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return; }
                // Marking the whole entry Modified writes every mapped column, data included. The
                // passed record must therefore be complete, not just carry the changed fields.
                db.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                db.SaveChanges();
            }
        }

        public class load
        {
            /// <summary>
            /// Loads every attachment with its full byte content into memory.
            /// </summary>
            public static List<itLib.db.ticketFile> all()
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return null; }
                return db.ticketFiles.ToList();
            }

            public static async Task<itLib.db.ticketFile> byIdAsync(long incId)
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return null; }
                // Returns null when no row has that Id.
                return await db.ticketFiles.Where(w => w.Id == incId).FirstOrDefaultAsync();
            }

            private static List<itLib.db.ticketFile> byTicketId(long incId)
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return null; }
                return db.ticketFiles.Where(w => w.ticketId == incId).ToList();
            }

            /// <summary>
            /// Runs the synchronous query on the thread pool. The result is a list, which is empty
            /// when the ticket has no files.
            /// </summary>
            public static async Task<List<itLib.db.ticketFile>> byTicketIdAsync(long incId)
            {
                return await Task.Run(() =>
                {
                    return byTicketId(incId);
                });
            }
        }

        public class dataGridView
        {
            /// <summary>
            /// Row shape for binding to a grid. The DisplayName attributes set the column header
            /// text.
            /// </summary>
            public class allSamples
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("Название")]
                public string email { get; set; }
                [DisplayName("Видим для фирмы")]
                public bool firmVisible { get; set; }
            }
        }

        public class comboBoxs
        {
        }
    }
}
