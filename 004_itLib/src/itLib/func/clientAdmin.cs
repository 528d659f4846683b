/*
 * Works with the records that link a staff member (clientUserId) to a customer company (clientId)
 * as an administrator, with flags for IT, 1c, first-line, forIT2 and multyVPN duties. The records
 * are reached by two routes: the nested api classes call a web service whose routes all start with
 * "/api/clientAdmin/", and modify, del, add and load work on them directly through the Entity
 * Framework model context. The func checks are built on the api reads: they fetch a company's
 * admin list and look for the person's clientUserId in it. comboBoxs combines the api reads with
 * the client company list to build a sorted, de-duplicated picker list with a blank first entry.
 */
using System.Net.Http.Json;
using itLib.db;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.client.func;
using cybetix.tools.cB;

namespace itLib.func;

/// <summary>
/// Every member is static, so callers use the nested classes directly and never create a
/// clientAdmin instance.
/// </summary>
public class clientAdmin
{
    /// <summary>
    /// A single record instance shared by every caller in the process; it is created once when the
    /// type is first used.
    /// </summary>
    public static db.clientAdmin dataFromSelector = new db.clientAdmin();

    /// <summary>
    /// Every request puts the auth string after a comma in the last path segment, behind the id, so
    /// the server receives "id,auth" as one segment.
    /// </summary>
    public class api
    {
        private static readonly HttpClient sharedHttpClient = new HttpClient();

        public class getData
        {
            /// <summary>
            /// Sends a GET for one record by its Id and parses the response body with Newtonsoft;
            /// it returns null when the request or the parsing throws.
            /// </summary>
            public static async Task<db.clientAdmin> byId(long Id, string authString)
            {
                {
                    // Example: with Id 42 and authString "abc" the path ends in
                    // "/api/clientAdmin/42,abc".
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/" + Id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                // The status code is not checked; the body is parsed as is, and
                                // text that does not parse as a record throws into the catch
                                // below.
                                return JsonConvert.DeserializeObject<db.clientAdmin>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    

                }

                // This line is reached only after a caught exception or a null body, so a null
                // result means nothing usable came back.
                return null;
            }
            
            /// <summary>
            /// Gets every admin record of one company, whatever its duty flags, through the web
            /// service; it returns null on any failure.
            /// </summary>
            public static async Task<List<db.clientAdmin>> allByClientId(long id, string authString)
            {
                {
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/byClientId/all/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.clientAdmin>>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    

                }

                return null;
            }
            
            /// <summary>
            /// Gets a company's IT admin records, first-line or not; the universalAdminCheck
            /// methods are built on this list.
            /// </summary>
            public static async Task<List<db.clientAdmin>> allITByClientId(long id, string authString)
            {
                {
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/byClientId/all/it/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.clientAdmin>>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    

                }

                return null;
            }
            
            /// <summary>
            /// Gets only a company's first-line IT admins; ITAdminCheck and ITAdmin2Check search
            /// this list.
            /// </summary>
            public static async Task<List<db.clientAdmin>> allFirstLineITByClientId(long id, string authString)
            {
                {
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/byClientId/it/all/firstLine/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.clientAdmin>>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    

                }

                return null;
            }
            
            public static async Task<List<db.clientAdmin>> allFirstLine1cByClientId(long id, string authString)
            {
                {
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/byClientId/1c/all/firstLine/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.clientAdmin>>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    

                }

                return null;
            }
            
            /// <summary>
            /// Gets a company's first-line admins from the route that sits outside the IT and 1c
            /// sub-routes.
            /// </summary>
            public static async Task<List<db.clientAdmin>> allFirstLineByClientId(long id, string authString)
            {
                {
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/byClientId/all/firstLine/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.clientAdmin>>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    

                }

                return null;
            }
            
            /// <summary>
            /// The id here is a clientUserId, so the list holds one person's IT records across
            /// companies rather than one company's admins.
            /// </summary>
            public static async Task<List<db.clientAdmin>> itOnly(long id, string authString)
            {
                {
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/byClientUserId/it/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.clientAdmin>>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    

                }

                return null;
            }
            
            /// <summary>
            /// Gets one person's records from the multyVPN route; the id is again a clientUserId.
            /// </summary>
            public static async Task<List<db.clientAdmin>> multyOnly(long id, string authString)
            {
                {
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/byClientUserId/multyVPN/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.clientAdmin>>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    

                }

                return null;
            }
            
            /// <summary>
            /// Gets every record of one person, one per company they serve; comboBoxs.all builds
            /// its picker from this list.
            /// </summary>
            public static async Task<List<db.clientAdmin>> byClientUserId(long id, string authString)
            {
                {
                    var requestUrl = globalConst.apiSrvCurrent() + "/api/clientAdmin/byClientUserId/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedHttpClient.GetAsync(requestUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.clientAdmin>>(data);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                }

                return null;
            }
            
        }//end getData

        /// <summary>
        /// Unlike the reads, these writes catch nothing, so network errors and unparsable responses
        /// reach the caller as exceptions.
        /// </summary>
        public class putData
        {
            public static async Task<db.clientAdmin> putNewAsync(db.clientAdmin inc, string authString)
            {
                // The record's ToString text goes into the path ahead of the comma and auth
                // string, and the record itself travels as the JSON body.
                string requestUri = globalConst.apiSrvCurrent() + "/api/clientAdmin/new/" + inc?.ToString() + "," + authString;
                // PostAsJsonAsync serialises the body with System.Text.Json, while the reply is
                // parsed with Newtonsoft below; the record comes back as the server returns it.
                using HttpResponseMessage res = await sharedHttpClient.PostAsJsonAsync(requestUri, inc);
                using (HttpContent content = res.Content)
                {
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<db.clientAdmin>(data);
                    }
                }
                return null;
            }
            
            public static async Task<db.clientAdmin> putModifyAsync(db.clientAdmin inc, string authString)
            {
                // The URL has the same shape as in putNewAsync, differing only in the "modify"
                // route.
                string requestUri = globalConst.apiSrvCurrent() + "/api/clientAdmin/modify/" + inc?.ToString() + "," + authString;
                // Modification uses PUT where creation uses POST.
                using HttpResponseMessage res = await sharedHttpClient.PutAsJsonAsync(requestUri, inc);
                using (HttpContent content = res.Content)
                {
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<db.clientAdmin>(data);
                    }
                }
                return null;
            }
            
        }//end putData

        public class delete
        {
            /// <summary>
            /// Sends a DELETE for the record with this Id and parses whatever record the server
            /// returns; any exception is logged to the console and yields null.
            /// </summary>
            public static async Task<db.clientAdmin> init(long inc, string authString)
            {
                string requestUri = globalConst.apiSrvCurrent() + "/api/clientAdmin/delete/byId/" + inc.ToString() + "," + authString;
                try
                {
                    using (HttpResponseMessage res = await sharedHttpClient.DeleteAsync(requestUri))
                    using (HttpContent content = res.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.clientAdmin>(data);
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
        }//end delete
    }
    
    /// <summary>
    /// Support-rights checks: each one fetches a company's admin list through api.getData and looks
    /// for the person's clientUserId in it.
    /// </summary>
    public class func
    {
        /// <summary>
        /// Returns the companies for which the given person holds an IT admin record, in the order
        /// the client service lists them.
        /// </summary>
        public static async Task<List<cybetix.client.db.client>> all(long incClientUserId, string authStr)
        {
            List<cybetix.client.db.client> subClients = await cybetix.client.func.client.api.getData.all(authStr);

            List<cybetix.client.db.client> toReturn = new List<cybetix.client.db.client>();
            
            foreach (cybetix.client.db.client tClient in subClients)
            {
                // The companies are checked one after another, so a list of n companies costs n
                // IT-admin requests, plus a retry each time a request gives null.
                if (await universalAdminCheckIT1(incClientUserId: incClientUserId, incClientId: tClient.Id, authStr: authStr))
                {
                    toReturn.Add(tClient);
                }
            }
            
            return toReturn;
        }
        
        /// <summary>
        /// True when the person is among the company's first-line IT admins; the request always
        /// uses the current user's web-API auth string.
        /// </summary>
        public static async Task<bool> ITAdminCheck(long incClientUserId, long incClientId)
        {
            var q = await api.getData.allFirstLineITByClientId(id: incClientId, authString: cybetix.auth.currentUserWebApiAuthString);
            if (q == null)
            {
                // A null list means the request failed, so the method waits one second and asks
                // once more; if that also fails it returns false.
                await Task.Delay(1000);
                q = await api.getData.allFirstLineITByClientId(id: incClientId, authString: cybetix.auth.currentUserWebApiAuthString);
                if (q == null)
                {
                    return false;
                }
            }
            foreach (var admin in q)
            {
                if (incClientUserId == admin.clientUserId)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Uses the same first-line IT list as ITAdminCheck but also requires the forIT2 flag on
        /// the matching record.
        /// </summary>
        public static async Task<bool> ITAdmin2Check(long incClientUserId, long incClientId)
        {
            var q = await api.getData.allFirstLineITByClientId(id: incClientId, authString: cybetix.auth.currentUserWebApiAuthString);
            if (q == null)
            {
                await Task.Delay(1000);
                q = await api.getData.allFirstLineITByClientId(id: incClientId, authString: cybetix.auth.currentUserWebApiAuthString);
                if (q == null)
                {
                    return false;
                }
            }
            foreach (var admin in q)
            {
                // A person may hold several records for one company; one record with both forIT2
                // and the matching id is enough.
                if (admin.forIT2 && incClientUserId == admin.clientUserId)
                {
                    return true;
                }
            }
            return false;
        }
        
        
        /// <summary>
        /// Searches all IT admins of the company, not only first-line ones, using the auth string
        /// the caller passes.
        /// </summary>
        public static async Task<bool> universalAdminCheckIT1(long incClientUserId, long incClientId, string authStr)
        {
            var q = await api.getData.allITByClientId(id: incClientId, authString: authStr);
            if (q == null)
            {
                await Task.Delay(1000);
                // It retries once in the same way as ITAdminCheck, so a lasting failure gives
                // false.
                q = await api.getData.allITByClientId(id: incClientId, authString: authStr);
                if (q == null)
                {
                    return false;
                }
            }
            foreach (var admin in q)
            {
                if (incClientUserId == admin.clientUserId)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Same search as universalAdminCheckIT1, but the matching record must also have forIT2
        /// set.
        /// </summary>
        public static async Task<bool> universalAdminCheckIT2(long incClientUserId, long incClientId, string authStr)
        {
            var q = await api.getData.allITByClientId(id: incClientId, authString: authStr);
            if (q == null)
            {
                await Task.Delay(1000);
                q = await api.getData.allITByClientId(id: incClientId, authString: authStr);
                if (q == null)
                {
                    return false;
                }
            }
            foreach (var admin in q)
            {
                if (incClientUserId == admin.clientUserId && admin.forIT2)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Checks a person against their own company (incClientUser.clientId); a null person gives
        /// false without any request.
        /// </summary>
        public static async Task<bool> universalAdminCheckIT1(cybetix.client.db.clientUser incClientUser)
        {
            if (incClientUser == null)
            {
                return false;
            }
            
            // The current user's auth string is the default; it is used to read the person's
            // settings and stays in use if they hold no auth string of their own.
            string authStr = cybetix.auth.currentUserWebApiAuthString;
            var cus = await cybetix.client.func.clientUserSetting.api.getData.byId(incClientUser.Id, authStr);
            if (cus != null)
            {
                if (!string.IsNullOrEmpty(cus.authStr))
                {
                    // When the person's settings carry a non-empty auth string, the IT-admin list
                    // is fetched with the person's own credentials instead.
                    authStr = cus.authStr;
                }
            }
            
            return await universalAdminCheckIT1(incClientUser.Id, incClientUser.clientId, authStr);
        }
        
        /// <summary>
        /// This mirrors the overload above but ends in the forIT2 check.
        /// </summary>
        public static async Task<bool> universalAdminCheckIT2(cybetix.client.db.clientUser incClientUser)
        {
            if (incClientUser == null)
            {
                return false;
            }
            
            string authStr = cybetix.auth.currentUserWebApiAuthString;
            var cus = await cybetix.client.func.clientUserSetting.api.getData.byId(incClientUser.Id, authStr);
            if (cus != null)
            {
                if (!string.IsNullOrEmpty(cus.authStr))
                {
                    authStr = cus.authStr;
                }
            }
            
            return await universalAdminCheckIT2(incClientUser.Id, incClientUser.clientId, authStr);
        }
        
    }

    /// <summary>
    /// Direct database update that bypasses the web service.
    /// </summary>
    public class modify
    {
        public static async Task<bool> initAsync(db.clientAdmin Inc)
        {
            // Task.Run moves the blocking SaveChanges call onto a pool thread, so the awaiting
            // caller is not blocked.
            return await Task.Run(() => init(Inc));
        }
        private static bool init(db.clientAdmin Inc)
        {
            // The context comes from db.func.load.context(); when it yields null nothing is saved
            // and the method returns false.
            model conn = db.func.load.context();
            if (conn == null)
            {
                return false;
            }

            // Marking the whole entity Modified makes SaveChanges write every mapped column, so
            // Inc must carry its key and the full current values, because any property left unset
            // overwrites the stored value.
            conn.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            // Returns true once SaveChanges finishes; an exception from the database passes
            // straight to the caller.
            conn.SaveChanges();

            return true;
        }
        
    }//end modify

    /// <summary>
    /// Direct database delete: each call opens a new model context for the operation.
    /// </summary>
    public class del
    {
        public static async Task initAsync(db.clientAdmin Inc)
        {
            model conn = new model();
            // Remove attaches a record this context does not track in the Deleted state, so only
            // its key has to be correct for the matching row to be deleted.
            conn.clientAdmins.Remove(Inc);
            await conn.SaveChangesAsync();
        }
        /// <summary>
        /// Synchronous twin of initAsync, with the same rules.
        /// </summary>
        public static void init(db.clientAdmin Inc)
        {
            model conn = new model();
            conn.clientAdmins.Remove(Inc);
            conn.SaveChanges();
        }
    }//end del

    public class add
    {
        /// <summary>
        /// The collection initializer calls Add on the clientAdmins set, so inc is tracked as Added
        /// before SaveChanges inserts it.
        /// </summary>
        public static db.clientAdmin init(db.clientAdmin inc)
        {
            model conn = new model
            {
                clientAdmins = { inc }
            };
            conn.SaveChanges();
            // Returns the same instance rather than a reloaded copy, so only values that EF writes
            // back on save are refreshed on it.
            return inc;
        }
        
        public static async Task<db.clientAdmin> initAsync(db.clientAdmin inc)
        {
            model conn = new model
            {
                clientAdmins = { inc }
            };
            await conn.SaveChangesAsync();
            return inc;
        }
        
    }//end add

    /// <summary>
    /// Each query opens its own model context, so the entities it returns are not tracked by any
    /// context the caller holds; modify and del attach them again in their own contexts.
    /// </summary>
    public class load
    {
        private static db.clientAdmin byId(long incId)
        {
            model db = new model();
            // Yields null when no row has this Id.
            return db.clientAdmins.Where(w => w.Id == incId).FirstOrDefault();
        }
        public static async Task<db.clientAdmin> byIdAsync(long incId)
        {
            return await Task.Run(() => byId(incId));
        }
        
        private static List<db.clientAdmin> allObject(long incClientId)
        {
            model conn = new model();
            // Sorting by Id in descending order puts the highest Id first; for example, Ids 3, 7
            // and 5 come back as 7, 5, 3.
            return conn.clientAdmins.Where(w => w.clientId == incClientId).OrderByDescending(OD => OD.Id).ToList();
        }
        
        public static async Task<List<db.clientAdmin>> allByClientId(long incId)
        {
            return await Task.Run(() => allObject(incId));
        }
        
        /// <summary>
        /// Runs the same query as allByClientId, but with EF's own async ToListAsync instead of
        /// Task.Run.
        /// </summary>
        public static async Task<List<db.clientAdmin>> allByClientIdAsync(long incClientId)
        {
            model conn = new model();
            return await conn.clientAdmins.Where(w => w.clientId == incClientId).OrderByDescending(OD => OD.Id).ToListAsync();
        }
        
        public static async Task<List<db.clientAdmin>> allByClientIdITOnlyAsync(long incClientId)
        {
            model conn = new model();
            // This is the company list narrowed to records whose forIT flag is true, keeping the
            // same descending Id order.
            return await conn.clientAdmins.Where(w => w.clientId == incClientId && w.forIT == true).OrderByDescending(OD => OD.Id).ToListAsync();
        }
        
        public static async Task<List<db.clientAdmin>> allByClientUserIdAsync(long incClientUserId)
        {
            model conn = new model();
            // Returns one person's records across all companies, with no ordering applied.
            return await conn.clientAdmins.Where(w => w.clientUserId == incClientUserId).ToListAsync();
        }
        
        private static List<db.clientAdmin> byClientIdAll(long incClientId)
        {
            model conn = new model();
            // Leaves out the company's records that have forVPNMultyUse set.
            return conn.clientAdmins.Where(w => w.clientId == incClientId && w.forVPNMultyUse == false).ToList();
        }
        public static async Task<List<db.clientAdmin>> byClientIdAllAsync(long inc)
        {
            return await Task.Run(() => byClientIdAll(inc));
        }
        
        
        /// <summary>
        /// Filters by clientUserId, the person, and keeps only their forIT records, even though the
        /// public wrapper's name says ClientId.
        /// </summary>
        private static List<db.clientAdmin> byClientUserdItOnly(long incClientUserId)
        {
            model conn = new model();
            return conn.clientAdmins.Where(w => w.clientUserId == incClientUserId && w.forIT == true).ToList();
        }
        public static async Task<List<db.clientAdmin>> byClientIdItOnlyAsync(long inc)
        {
            return await Task.Run(() => byClientUserdItOnly(inc));
        }
        
        private static List<db.clientAdmin> byClientIdMultyOnly(long incClientUserId)
        {
            model conn = new model();
            // Keeps one person's records that have forVPNMultyUse set.
            return conn.clientAdmins.Where(w => w.clientUserId == incClientUserId && w.forVPNMultyUse == true).ToList();
        }
        public static async Task<List<db.clientAdmin>> byClientIdMultyOnlyAsync(long inc)
        {
            return await Task.Run(() => byClientIdMultyOnly(inc));
        }
        
        private static List<db.clientAdmin> allObjectByClientIdFirstLineTech(long incClientId)
        {
            model conn = new model();
            // First-line records of a company in any duty area, with no check on the IT or 1c
            // flags.
            return conn.clientAdmins.Where(w => w.clientId == incClientId && w.firstLine == true).ToList();
        }
        public static async Task<List<db.clientAdmin>> allFisrtLine(long inc)
        {
            return await Task.Run(() => allObjectByClientIdFirstLineTech(inc));
        }
        
        private static List<db.clientAdmin> allITFirstLineByClientId(long incClientId)
        {
            model conn = new model();
            // A record must have both firstLine and forIT set to be included.
            return conn.clientAdmins.Where(w => w.clientId == incClientId && w.firstLine == true && w.forIT == true).ToList();
        }
        public static async Task<List<db.clientAdmin>> allITFirstLineByClientIdAsync(long inc)
        {
            return await Task.Run(() => allITFirstLineByClientId(inc));
        }
        
        private static List<db.clientAdmin> all1cFirstLineByClientId(long incClientId)
        {
            model conn = new model();
            // A record must have both firstLine and for1c set to be included.
            return conn.clientAdmins.Where(w => w.clientId == incClientId && w.firstLine == true && w.for1c == true).ToList();
        }
        public static async Task<List<db.clientAdmin>> all1cFirstLineByClientIdAsync(long inc)
        {
            return await Task.Run(() => all1cFirstLineByClientId(inc));
        }
    }//end load
    
    
    /// <summary>
    /// Row shape for showing admins in a grid: the record number and the person's full name.
    /// </summary>
    public class dataGridView
    {
        public class main
        {
            /// <summary>
            /// DisplayName sets the column header a bound grid shows in place of the property name.
            /// </summary>
            [System.ComponentModel.DisplayName("№")]
            public long Id { get; set; }
            [System.ComponentModel.DisplayName("ФИО")]
            public string FIO { get; set; }

        }//end main
    }

    public class comboBoxs
    {
        /// <summary>
        /// Builds a picker list of the companies a person serves: one item per company name, sorted
        /// by name, with a blank item first; any exception yields null.
        /// </summary>
        public static async Task<List<ComboboxItem>> all(long id, string authString)
        {
            try
            {
                // The full client list is loaded once, and each admin record's clientId is then
                // looked up in memory.
                var allClients = await cybetix.client.func.client.api.getData.all(authString);
                List<ComboboxItem> items = new List<ComboboxItem>();
                // These are the person's admin records, one for each company they serve, fetched
                // with the same auth string.
                var adminRecords = await api.getData.byClientUserId(id, authString);
                foreach (var adminRecord in adminRecords)
                {
                    cybetix.client.db.client client =
                        allClients.Where(w => w.Id == adminRecord.clientId).FirstOrDefault();
                
                    // Items are de-duplicated by company name, and the first record seen for a
                    // name wins; records for companies B, A, B give items B and A before sorting.
                    if (items.Where(w => w.Value == client.name).Count() == 0)
                    {
                        ComboboxItem item = new ComboboxItem();
                        // The item's ID is the clientAdmin record's Id, not the company's Id.
                        item.ID = adminRecord.Id;
                        item.Value = client.name;
                        items.Add(item);
                    }
                }

                ///Fill Comboboxes
                var sorted = from O in items
                    orderby O.Value
                    select O;
                // The items are sorted by company name in ascending order, so B, A becomes A, B.
                items = sorted
                    .Select(s => s)
                    .ToList();

                ComboboxItem blankItem = new ComboboxItem();
                blankItem.ID = "0";
                blankItem.Value = "";
                // The blank entry with ID "0" goes in after sorting, so it always sits at index 0,
                // ahead of the first name.
                items.Insert(0, blankItem);
                
                return items;
            }
            catch (Exception)
            {
                // Any failure, in either request or while building the list, returns null instead
                // of a partial list.
                return null;
            }
        }//end all
        
    }//end comboBoxs
    
}//end clientAdmin
