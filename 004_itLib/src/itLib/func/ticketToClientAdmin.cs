/*
 * Manages the rows that assign tickets to client admins. api.getData and api.putData call REST
 * endpoints built from globalConst.apiSrvCurrent() and parse the JSON with Newtonsoft.Json. The
 * modify, del, add and load classes use an EF Core model context. load.byClientAdminIdAndNotClosed
 * and byClientAdminIdAndClosed mix both back ends: they get a ticket list over the API through
 * ticket.api.getData, then query the local database once per ticket for links that match both that
 * ticket and the admin. Those two methods therefore need both the API and the database reachable.
 * Each database call opens a fresh context of its own.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Mail;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using itLib.db;
using System.Net.Http.Headers;
using Microsoft.EntityFrameworkCore;

namespace itLib.func
{
    public class ticketToClientAdmin
    {
        public class api
        {
            public class getData
            {
                /// <summary>
                /// The id and auth string are joined by a comma in the last path segment. On any
                /// exception the error is logged to the console and null is returned.
                /// </summary>
                public static async Task<itLib.db.ticketToClientAdmin> byId(long id, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/itSystem/ticketToClientAdmin/byId/{id},{authString}";
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            // The body is parsed whatever the HTTP status is. A non-JSON error
                            // page throws inside the try and ends in null.
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<itLib.db.ticketToClientAdmin>(data);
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
                /// Here the auth string alone forms the last path segment. Null means the request
                /// or the parsing failed.
                /// </summary>
                public static async Task<List<itLib.db.ticketToClientAdmin>> all(string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/itSystem/ticketToClientAdmin/all/{authString}";
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.ticketToClientAdmin>>(data);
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
                /// This method does not cap the count itself. Whatever list the endpoint returns is
                /// passed through.
                /// </summary>
                public static async Task<List<itLib.db.ticketToClientAdmin>> take100(string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/itSystem/ticketToClientAdmin/take100/{authString}";
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.ticketToClientAdmin>>(data);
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
                /// Note the path holds "/all/byTicketId/" and puts the ticket id before the
                /// comma-joined auth string.
                /// </summary>
                public static async Task<List<itLib.db.ticketToClientAdmin>> byTickedId(long value, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/itSystem/ticketToClientAdmin/all/byTicketId/{value},{authString}";
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.ticketToClientAdmin>>(data);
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
                /// Filtering by admin and closed state is left to the endpoint.
                /// load.byClientAdminIdAndClosed gives a similar result by combining the API ticket
                /// list with local queries.
                /// </summary>
                public static async Task<List<itLib.db.ticketToClientAdmin>> byClientAdminAndClosed(long value, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/itSystem/ticketToClientAdmin/all/byClientAdminAndClosed/{value},{authString}";
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.ticketToClientAdmin>>(data);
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
                /// Does the same as byClientAdminAndClosed but for tickets that are not closed. The
                /// filtering is again done by the endpoint.
                /// </summary>
                public static async Task<List<itLib.db.ticketToClientAdmin>> byClientAdminAndNotClosed(long value, string authString)
                {
                    string url = globalConst.apiSrvCurrent() + $"/api/itSystem/ticketToClientAdmin/all/byClientAdminAndNotClosed/{value},{authString}";
                    try
                    {
                        using HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(url))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<itLib.db.ticketToClientAdmin>>(data);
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
                /// The record goes both into the URL as text and into the body as JSON. With no
                /// try/catch, network failures and unparsable replies throw to the caller instead
                /// of giving null.
                /// </summary>
                public static async Task<itLib.db.ticketToClientAdmin> putNew(itLib.db.ticketToClientAdmin inc, string authString)
                {
                    using HttpClient httpClient = new HttpClient();
                    string url = globalConst.apiSrvCurrent() + $"/api/itSystem/ticketToClientAdmin/new/{inc?.ToString()},{authString}";
                    using HttpResponseMessage res = await httpClient.PostAsJsonAsync(url, inc);
                    using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<itLib.db.ticketToClientAdmin>(data);
                        }
                    }
                    return null;
                }
            }
        }
        
        public class modify
        {
            /// <summary>
            /// Runs init on the thread pool and returns its bool unchanged.
            /// </summary>
            public static async Task<bool> initAsync(itLib.db.ticketToClientAdmin Inc)
            {
                return await Task.Run(() =>
                {
                    return init(Inc);
                });
            }
            /// <summary>
            /// Returns false only when no context is available. A failed save throws rather than
            /// returning false.
            /// </summary>
            public static bool init(itLib.db.ticketToClientAdmin Inc)
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return false; }
                // Every column is written from Inc, including ticketId and clientAdminId, so Inc
                // must hold the full current row.
                db.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                db.SaveChanges();
                return true;
            }
        }
        
        public class del
        {
            public static void init(itLib.db.ticketToClientAdmin Inc)
            {
                model db = itLib.db.func.load.context();
                // Remove attaches the untracked entity as Deleted, so only its Id has to match a
                // row.
                db.ticketToClientAdmins.Remove(Inc);
                db.SaveChanges();
            }
        }
        
        public class add
        {
            /// <summary>
            /// The ticket and clientAdmin navigations are not cleared here, unlike in initAsync.
            /// Any objects set on them go into the same Add call.
            /// </summary>
            public static itLib.db.ticketToClientAdmin init(itLib.db.ticketToClientAdmin inc)
            {
                model db = itLib.db.func.load.context();
                db.ticketToClientAdmins.Add(inc);
                db.SaveChanges();
                return inc;
            }

            public static async Task<itLib.db.ticketToClientAdmin> initAsync(itLib.db.ticketToClientAdmin inc)
            {
                model db = itLib.db.func.load.context();
                // Clearing both navigations limits the insert to the link row. The ticket and the
                // admin are referenced only through ticketId and clientAdminId.
                inc.ticket = null;
                inc.clientAdmin = null;
                db.ticketToClientAdmins.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }
        }

        public class load
        {
            /// <summary>
            /// Returns null when no link has that Id.
            /// </summary>
            public static itLib.db.ticketToClientAdmin byId(long incId)
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return null; }
                return db.ticketToClientAdmins.Where(w => w.Id == incId).FirstOrDefault();
            }

            public static async Task<itLib.db.ticketToClientAdmin> byIdAsync(long incId)
            {
                return await Task.Run(() =>
                {
                    return byId(incId);
                });
            }

            /// <summary>
            /// Wraps the private single-argument query on the thread pool. This is the public way
            /// to get every link for a ticket.
            /// </summary>
            public static async Task<List<itLib.db.ticketToClientAdmin>> allByTicketIdTechAsync(long incId)
            {
                return await Task.Run(() =>
                {
                    return objectAllByTicketIdTech(incId);
                });
            }

            /// <summary>
            /// Costs one API call plus one database query per open ticket. For example, 50 open
            /// tickets mean 50 queries, each on a new context. The result is the links concatenated
            /// in the order of the API's ticket list.
            /// </summary>
            public static async Task<List<itLib.db.ticketToClientAdmin>> byClientAdminIdAndNotClosed(long incClientAdminId, string authString)
            {
                List<itLib.db.ticketToClientAdmin> ret = new List<db.ticketToClientAdmin>();
                var tickets = await ticket.api.getData.allNotClosed(authString);
                foreach (itLib.db.ticket item in tickets)
                {
                    ret.AddRange(objectAllByTicketIdTech(item.Id, incClientAdminId));
                }
                return ret;
            }

            /// <summary>
            /// Does the same as byClientAdminIdAndNotClosed, but over the closed tickets from
            /// ticket.api.getData.allClosed.
            /// </summary>
            public static async Task<List<itLib.db.ticketToClientAdmin>> byClientAdminIdAndClosed(long incClientAdminId, string authString)
            {
                List<itLib.db.ticketToClientAdmin> ret = new List<db.ticketToClientAdmin>();
                var tickets = await ticket.api.getData.allClosed(authString);
                foreach (itLib.db.ticket item in tickets)
                {
                    ret.AddRange(objectAllByTicketIdTech(item.Id, incClientAdminId));
                }
                return ret;
            }

            /// <summary>
            /// Returns every link for the admin, whatever state its ticket is in.
            /// </summary>
            public static List<itLib.db.ticketToClientAdmin> objectAllByClientAdminIdTech(long incClientAdminId)
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return null; }
                return db.ticketToClientAdmins.Where(w => w.clientAdminId == incClientAdminId).ToList();
            }

            private static List<itLib.db.ticketToClientAdmin> objectAllByTicketIdTech(long incTicketId)
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return null; }
                return db.ticketToClientAdmins.Where(w => w.ticketId == incTicketId).ToList();
            }
    
            /// <summary>
            /// Both conditions must hold. Nothing here enforces one link per ticket and admin pair,
            /// so duplicates come back as several rows.
            /// </summary>
            public static List<itLib.db.ticketToClientAdmin> objectAllByTicketIdTech(long incTicketId, long incClientAdminId)
            {
                model db = itLib.db.func.load.context();
                if (db == null) { return null; }
                return db.ticketToClientAdmins
                    .Where(w => w.ticketId == incTicketId && w.clientAdminId == incClientAdminId)
                    .ToList();
            }
        }
    }
}
