/*
 * Reads, creates and updates client user access entries through the web service, and also reads
 * and writes the same entries directly in the local database. The nested api classes build URLs
 * from globalConst.apiSrvCurrent(), send them with a shared HttpClient, and turn the JSON reply
 * into entries with Newtonsoft.Json. func uses the read calls to decide whether a client user
 * appears in a client's access lists, and to narrow the client list to those the user may manage.
 * modify, del, add and load go straight through Entity Framework Core contexts instead of the
 * service. dataGridView and comboBoxs shape the data for grid and drop-down controls.
 */
using static itLib.db.func;
using System.Net.Http.Json;
using Microsoft.EntityFrameworkCore;

namespace itLib.func
{
    /// <summary>
    /// Static nested classes only, so nothing here needs an instance; callers reach each operation
    /// by its path, for example clientUserAccessList.api.getData.byId.
    /// </summary>
    public class clientUserAccessList
    {
        /// <summary>
        /// A single shared entry for the whole process, created empty at type load; whatever one
        /// caller stores here is seen by every other caller.
        /// </summary>
        public static db.clientUserAccessList dataFromSelector = new db.clientUserAccessList();
        /// <summary>
        /// Calls to the web service; getData reads and putData writes.
        /// </summary>
        public class api
        {
            private static readonly HttpClient sharedClient = new HttpClient();
            /// <summary>
            /// Every method here follows the same steps: build the URL, GET it, read the body as a
            /// string, and deserialize it. On any exception it writes the exception to the console
            /// and returns null, so callers see a null result instead of an error.
            /// </summary>
            public class getData
            {

                /// <summary>
                /// Returns one entry by its own key, or null when the request or parsing fails.
                /// </summary>
                public static async Task<db.clientUserAccessList?> byId(long Id, string authString)
                {
                    // The key and the auth string are joined by a comma in the last path segment,
                    // for example Id 42 gives ".../api/clientUserAccessList/42,<authString>".
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/" + Id + "," + authString;
                    try
                    {
                        // The reply status is not inspected, so the result depends only on whether
                        // the body parses as the expected JSON.
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    // An empty body or the JSON literal null deserializes to null,
                                    // so that case also ends in a null result.
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<db.clientUserAccessList>(data);
                                }
                                else { return null; }

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures from the network, from reading the body or from parsing all
                        // land here.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    // Reached only after an exception, because both branches inside the try
                    // return.
                    return null;
                }
                /// <summary>
                /// Returns every entry for one client, keyed by client id, with the same
                /// comma-joined last segment as byId.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> allByClientId(long id, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/byClientId/all/" + id + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }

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
                /// Returns a client's entries on the "it" route; func.universalAdminCheck treats
                /// any client user found in this list as an administrator of that client.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> allITByClientId(long id, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/byClientId/all/it/" + id + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }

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
                /// Returns every entry for all clients; comboBoxs.all builds its list from this.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> all(string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/all/" + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }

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
                /// Returns a client's first-line entries on the "it" route; func.ITAdminCheck
                /// searches this list.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> allFirstLineITByClientId(long id, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/byClientId/it/all/firstLine/" + id + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }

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
                /// The same first-line query on the "1c" route for a client.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> allFirstLine1cByClientId(long id, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/byClientId/1c/all/firstLine/" + id + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }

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
                /// First-line entries for a client without the "it" or "1c" segment in the route.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> allFirstLineByClientId(long id, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/byClientId/all/firstLine/" + id + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }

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
                /// Unlike the methods above, the id here is a client user id, and the reply is that
                /// user's entries on the "it" route.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> itOnly(long id, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/byClientUserId/it/" + id + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }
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
                /// A client user's entries on the "multyVPN" route.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> multyOnly(long id, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/byClientUserId/multyVPN/" + id + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }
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
                /// Every entry for one client user, keyed by client user id.
                /// </summary>
                public static async Task<List<db.clientUserAccessList>?> byClientUserId(long id, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/byClientUserId/" + id + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(uri))
                        {
                            using (HttpContent content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                if (data != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.clientUserAccessList>>(data);
                                }
                                else { return null; }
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
            /// These methods have no try/catch, so network and parsing errors reach the caller.
            /// Each returns the entry the service sends back.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// Sends the entry as the JSON body of a POST. The same object is also joined into
                /// the URL text ahead of the auth string.
                /// </summary>
                public static async Task<db.clientUserAccessList?> putNewAsync(db.clientUserAccessList inc, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/new/" + inc + "," + authString;
                    // PostAsJsonAsync uses System.Text.Json for the body, while the reply is read
                    // with Newtonsoft.Json.
                    using HttpResponseMessage httpResponse = await sharedClient.PostAsJsonAsync(uri, inc);
                    using (HttpContent content = httpResponse.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.clientUserAccessList>(data);
                        }
                    }
                    // Reached only if the body string is null; otherwise the deserialized reply,
                    // which may itself be null, is returned above.
                    return null;
                }
                /// <summary>
                /// Same steps as putNewAsync, but sends the body with PUT to the "modify" route.
                /// </summary>
                public static async Task<db.clientUserAccessList?> putModifyAsync(db.clientUserAccessList inc, string authString)
                {
                    var uri = globalConst.apiSrvCurrent() + "/api/clientUserAccessList/modify/" + inc + "," + authString;
                    using HttpResponseMessage httpResponse = await sharedClient.PutAsJsonAsync(uri, inc);
                    using (HttpContent content = httpResponse.Content)
                    {
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<db.clientUserAccessList>(data);
                        }
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Access checks built on the getData calls.
        /// </summary>
        public class func
        {
            /// <summary>
            /// Filters the full client list down to the clients whose "it" list contains the given
            /// client user.
            /// </summary>
            public static async Task<List<cybetix.client.db.client>> all(long incClientUserId, string authStr)
            {
                List<cybetix.client.db.client> toReturn = new List<cybetix.client.db.client>();
                var ds = await cybetix.client.func.client.api.getData.all(authStr);
                // Clients are checked one after another, so each client costs one request, and a
                // failed request leaves that client out.
                foreach (var tClient in ds)
                {
                    // Passes the caller's auth string through, so the check runs with the same
                    // rights as the list request.
                    var isAdmin = await universalAdminCheck(incClientUserId, tClient.Id, authStr);
                    if (isAdmin == true)
                    {
                        toReturn.Add(tClient);
                    }
                }
                return toReturn;
            }
            /// <summary>
            /// True when the client user appears in the client's first-line "it" list. It always
            /// uses the current user's auth string and takes none from the caller.
            /// </summary>
            public static async Task<bool> ITAdminCheck(long incClientUserId, long incClientId)
            {
                // can user just manage our it?
                var entries = await clientUserAccessList.api.getData.allFirstLineITByClientId(incClientId, cybetix.auth.currentUserWebApiAuthString);
                // A null reply means the request or parsing failed, and the method then returns
                // false.
                if (entries == null)
                {
                    return false;
                }
                // A linear scan on clientUserId. An empty list gives false.
                foreach (var entry in entries)
                {
                    if (incClientUserId == entry.clientUserId)
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Same pattern as ITAdminCheck, but it searches the full "it" list from
            /// allITByClientId with the auth string the caller gives.
            /// </summary>
            public static async Task<bool> universalAdminCheck(long incClientUserId, long incClientId, string authStr)
            {
                // can user just manage our it?
                var entries = await clientUserAccessList.api.getData.allITByClientId(incClientId, authStr);
                // As in ITAdminCheck, a failed request gives false.
                if (entries == null)
                {
                    return false;
                }
                foreach (var entry in entries)
                {
                    if (incClientUserId == entry.clientUserId)
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Takes the user's own key and client id from the object. A null user gives false
            /// without any request.
            /// </summary>
            public static async Task<bool> universalAdminCheck(cybetix.client.db.clientUser? incClientUser, string authStr)
            {
                if (incClientUser == null) { return false; }
                return await universalAdminCheck(incClientUser.Id, incClientUser.clientId, authStr);
            }
            /// <summary>
            /// Picks which auth string to use before running the check: the current user's by
            /// default, or the one stored in the user's settings when that one is set.
            /// </summary>
            public static async Task<bool> universalAdminCheck(cybetix.client.db.clientUser? incClientUser)
            {
                if (incClientUser == null) { return false; }

                // The default, kept when no settings record comes back or its authStr is empty.
                string authStr = cybetix.auth.currentUserWebApiAuthString;
                var ds = await cybetix.client.func.clientUserSetting.api.getData.byId(incClientUser.Id, authStr);
                if (ds != null)
                {
                    // A null or empty stored authStr is ignored, so the current user's string
                    // stays in use.
                    if (ds.authStr != "" && ds.authStr != null)
                    {
                        authStr = ds.authStr;
                    }
                }
                // The settings lookup and the access check are two separate requests, made in
                // order.
                return await universalAdminCheck(incClientUser.Id, incClientUser.clientId, authStr);
            }
        }

        /// <summary>
        /// Writes changes to an existing entry straight to the database.
        /// </summary>
        public class modify
        {
            public static async Task<bool> initAsync(db.clientUserAccessList Inc)
            {
                // Runs the synchronous save on a thread-pool thread, so the caller's thread is not
                // blocked while it waits.
                return await Task.Run(() => init(Inc));
            }
            private static bool init(db.clientUserAccessList Inc)
            {
                // Gets its context from itLib.db.func.load. A null context gives false, and
                // nothing is saved in that case.
                using var m = itLib.db.func.load.context();
                if (m == null) { return false; }
                // Attaches the entry and marks the whole row as modified. EF Core then writes
                // every mapped column from this object, so the entry's key must match an existing
                // row.
                m.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                m.SaveChanges();
                return true;
            }
        }
        /// <summary>
        /// Deletes an entry through a new context. Remove attaches an untracked entry as deleted,
        /// and EF Core throws on save if no row with that key exists.
        /// </summary>
        public class del
        {
            public static async Task initAsync(db.clientUserAccessList Inc)
            {
                using model m = new model();
                // Only the key is needed to locate the row. The other values of the object do not
                // matter for the delete.
                m.clientUserAccessLists.Remove(Inc);
                await m.SaveChangesAsync();
            }
            public static void init(db.clientUserAccessList Inc)
            {
                using model m = new model();
                m.clientUserAccessLists.Remove(Inc);
                m.SaveChanges();
            }
        }
        /// <summary>
        /// Inserts the entry through a new context and returns the same object.
        /// </summary>
        public class add
        {
            public static db.clientUserAccessList init(db.clientUserAccessList inc)
            {
                using var m = new model();
                m.clientUserAccessLists.Add(inc);
                m.SaveChanges();
                // This is the instance that was saved, so any key the store generates has been
                // written back into it by EF Core.
                return inc;
            }
            public static async Task<db.clientUserAccessList> initAsync(db.clientUserAccessList inc)
            {
                using var m = new model();
                m.clientUserAccessLists.Add(inc);
                await m.SaveChangesAsync();
                return inc;
            }
        }
        /// <summary>
        /// Reads entries straight from the database. Each call opens its own model context.
        /// </summary>
        public class load
        {
            /// <summary>
            /// Returns the first entry with the given key, or null when there is none.
            /// </summary>
            private static db.clientUserAccessList? byId(long incId)
            {
                using var m = new model();
                return m.clientUserAccessLists.Where(w => w.Id == incId).FirstOrDefault();
            }
            public static async Task<db.clientUserAccessList?> byIdAsync(long incId)
            {
                // Runs the synchronous query on a thread-pool thread, giving an awaitable wrapper
                // around byId.
                return await Task.Run(() => byId(incId));
            }
            public static async Task<List<db.clientUserAccessList>> allByClientUserIdAsync(long incClientUserId)
            {
                using var m = new model();
                // Returns an empty list when the client user has no entries.
                return await m.clientUserAccessLists.Where(w => w.clientUserId == incClientUserId).ToListAsync();
            }
            public static async Task<List<db.clientUserAccessList>> all()
            {
                using var m = new model();
                return await m.clientUserAccessLists.ToListAsync();
            }
        }
        /// <summary>
        /// Row shape for a grid. The DisplayName attributes set the column header text.
        /// </summary>
        public class dataGridView
        {
            public class main
            {
                /// <summary>
                /// The header text a grid shows for the Id column.
                /// </summary>
                [System.ComponentModel.DisplayName("№")] 
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("ФИО")]
                public string? FIO { get; set; }
            }
        }
        /// <summary>
        /// Drop-down item lists built from the access entries.
        /// </summary>
        public class comboBoxs
        {
            /// <summary>
            /// Builds one item per distinct type value, sorted by that value, with a blank first
            /// item. Any exception, including a null list from the service, gives null instead of a
            /// list.
            /// </summary>
            public static async Task<List<cybetix.tools.cB.ComboboxItem>?> all(string authString)
            {
                try
                {
                    await cybetix.client.func.client.api.getData.all(authString);

                    List<cybetix.tools.cB.ComboboxItem> toReturn = new List<cybetix.tools.cB.ComboboxItem>();
                    var ds = await itLib.func.clientUserAccessList.api.getData.all(authString);
                    foreach (var ta in ds)
                    {
                        // Keeps only the first entry seen for each type, so the item's ID is that
                        // entry's Id. For example, types "b", "a", "b" give two items: "b" with
                        // the first entry's Id and "a".
                        if (toReturn.Where(w => w.Value == ta.type).Count() == 0)
                        {
                            cybetix.tools.cB.ComboboxItem t = new cybetix.tools.cB.ComboboxItem();
                            t.ID = ta.Id;
                            t.Value = ta.type;
                            toReturn.Add(t);
                        }
                    }
                    // Sorts by the type text. For the example above, the order becomes "a" then
                    // "b".
                    toReturn = toReturn.OrderBy(O => O.Value).Select(s => s).ToList();
                    cybetix.tools.cB.ComboboxItem ts = new cybetix.tools.cB.ComboboxItem();
                    ts.ID = "0";
                    ts.Value = "";
                    // The blank item at index 0 lets a drop-down show "no selection", with ID "0".
                    toReturn.Insert(0, ts);
                    return toReturn;
                }
                catch (Exception) { return null; }
            }
        }
    }
}
