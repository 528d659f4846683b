/*
 * Wraps one kind of record, the link between a client user and a work group with a moderator flag,
 * in two parallel paths. The api classes build URLs from the base address returned by
 * pLib.globalConst.apiSrvCurrent(true), call the remote service over HTTP and parse the JSON reply
 * with Newtonsoft. The remaining classes talk to the local database through a fresh clientModel
 * context per call, so nothing is tracked between calls. func.initNew ties them together locally
 * by checking exists before choosing add or load, and dataGridView.all is a separate flat shape
 * for binding rows to a grid.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.ComponentModel;
using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore;
using cybetix.client.db;

namespace cybetix.client.func
{
    public class workGroupTeam
    {
        public class api
        {
            /// <summary>
            /// Every getter follows the same steps: build a GET URL with the arguments appended to
            /// the path, read the whole body as text, deserialize it, and return null if anything
            /// throws.
            /// </summary>
            public class getData
            {
                public static async Task<cybetix.client.db.workGroupTeam> byId(Int64 id, String authString)
                {
                    // The id and authString travel in the path joined by a comma, so id 42 with
                    // token abc ends the URL with "/byId/42,abc".
                    var url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/workGroupTeam/byId/" + id + "," + authString;
                    try
                    {
                        var client = new HttpClient();
                        using (var response = await client.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                // An error reply is not handed to the deserializer: it gives null.
                                var result = await content.ReadAsStringAsync();
                                if (response.IsSuccessStatusCode && result != null)
                                {
                                    return JsonConvert.DeserializeObject<cybetix.client.db.workGroupTeam>(result);
                                }
                            }
                        }
                    }
                    catch (Exception f)
                    {
                        // Failures are only written to the console; callers see them as a null
                        // result and cannot tell a network fault from a missing record.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(f);
                    }
                    return null;
                }
                /// <summary>
                /// Same request pattern as byId, but the route is byUserId and the reply is parsed
                /// as a list of memberships for that user.
                /// </summary>
                public static async Task<List<cybetix.client.db.workGroupTeam>> byUserId(Int64 id, String authString)
                {
                    var url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/workGroupTeam/byUserId/" + id + "," + authString;
                    try
                    {
                        var client = new HttpClient();
                        using (var response = await client.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var result = await content.ReadAsStringAsync();
                                if (result != null)
                                {
                                    return JsonConvert.DeserializeObject<List<cybetix.client.db.workGroupTeam>>(result);
                                }
                            }
                        }
                    }
                    catch (Exception f)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(f);
                    }
                    return null;
                }
                /// <summary>
                /// Same request pattern, keyed by work group id, returning the list of memberships
                /// in that group.
                /// </summary>
                public static async Task<List<cybetix.client.db.workGroupTeam>> byWGId(Int64 id, String authString)
                {
                    var url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/workGroupTeam/byWGId/" + id + "," + authString;
                    try
                    {
                        var client = new HttpClient();
                        using (var response = await client.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var result = await content.ReadAsStringAsync();
                                if (result != null)
                                {
                                    return JsonConvert.DeserializeObject<List<cybetix.client.db.workGroupTeam>>(result);
                                }
                            }
                        }
                    }
                    catch (Exception f)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(f);
                    }
                    return null;
                }
                /// <summary>
                /// Only authString follows the route here, with no id or comma before it.
                /// </summary>
                public static async Task<List<cybetix.client.db.workGroupTeam>> all(String authString)
                {
                    var url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/workGroupTeam/all/" + authString;
                    try
                    {
                        var client = new HttpClient();
                        using (var response = await client.GetAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var result = await content.ReadAsStringAsync();
                                if (result != null)
                                {
                                    return JsonConvert.DeserializeObject<List<cybetix.client.db.workGroupTeam>>(result);
                                }
                            }
                        }
                    }
                    catch (Exception f)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(f);
                    }
                    return null;
                }
            }
            public class putData
            {
                /// <summary>
                /// Sends a new membership to the service and returns the record parsed from the
                /// reply.
                /// </summary>
                public static async Task<cybetix.client.db.workGroupTeam> putNewAsync(cybetix.client.db.workGroupTeam inc, String authString)
                {
                    var client = new HttpClient();
                    // inc?.ToString() puts the object's string form into the path in addition to
                    // the JSON body; with a null inc that segment is empty and the body is JSON
                    // null.
                    var url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/workGroupTeam/new/" + inc?.ToString() + "," + authString;
                    // PostAsJsonAsync serializes with System.Text.Json, while the reply is parsed
                    // with Newtonsoft, so both serializers must agree on the field names.
                    var response = await client.PostAsJsonAsync(url, inc);
                    // Unlike the getters, nothing here is caught, so a network or JSON failure
                    // propagates to the caller.
                    using (var content = response.Content)
                    {
                        var result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<cybetix.client.db.workGroupTeam>(result);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Same shape as putNewAsync but uses HTTP PUT on the modify route.
                /// </summary>
                public static async Task<cybetix.client.db.workGroupTeam> putModifyAsync(cybetix.client.db.workGroupTeam inc, String authString)
                {
                    var client = new HttpClient();
                    var url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/workGroupTeam/modify/" + inc?.ToString() + "," + authString;
                    var response = await client.PutAsJsonAsync(url, inc);
                    using (var content = response.Content)
                    {
                        var result = await content.ReadAsStringAsync();
                        if (result != null)
                        {
                            return JsonConvert.DeserializeObject<cybetix.client.db.workGroupTeam>(result);
                        }
                    }
                    return null;
                }
            }
            public class delete
            {
                /// <summary>
                /// Asks the service to delete the membership with id inc and parses whatever JSON
                /// the reply body holds as a workGroupTeam.
                /// </summary>
                public static async Task<cybetix.client.db.workGroupTeam> init(Int64 inc, String authString)
                {
                    var client = new HttpClient();
                    // The id and authString are joined with a comma in the path, as in the
                    // getters.
                    var url = await pLib.globalConst.apiSrvCurrent(true) + "/api/client/workGroupTeam/delete/" + inc + "," + authString;
                    try
                    {
                        using (var response = await client.DeleteAsync(url))
                        {
                            using (var content = response.Content)
                            {
                                var result = await content.ReadAsStringAsync();
                                if (result != null)
                                {
                                    return JsonConvert.DeserializeObject<cybetix.client.db.workGroupTeam>(result);
                                }
                            }
                        }
                    }
                    catch (Exception f)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(f);
                    }
                    return null;
                }
            }
        }
        public class func
        {
            /// <summary>
            /// Returns the stored membership for the user and group pair, inserting it first when
            /// absent.
            /// </summary>
            public static cybetix.client.db.workGroupTeam initNew(Int64 incClientUserId, Int64 incWGId, Boolean moderator)
            {
                var o = new cybetix.client.db.workGroupTeam();
                o.clientUserId = incClientUserId;
                o.workGroupId = incWGId;
                o.moderator = moderator;
                // When the pair already exists the stored row is returned unchanged, so the
                // moderator argument is ignored; calling with user 7, group 3 and true returns the
                // old row even if its flag is false.
                if (exists.byGUID(o.clientUserId, o.workGroupId) is false) { return workGroupTeam.add.init(o); }
                else { return load.byGUID(o.clientUserId, o.workGroupId); }
            }
        }
        public class exists
        {
            /// <summary>
            /// incClientUserId is matched against clientUserId and incWGId against
            /// workGroupId.
            /// </summary>
            public static Boolean byGUID(Int64 incClientUserId, Int64 incWGId)
            {
                clientModel cCtx = new clientModel();
                // All matching rows are loaded into a list just to count them; zero rows means
                // false, and one or more means true.
                if (cCtx.workGroupTeams.Where(w => w.clientUserId == incClientUserId && w.workGroupId == incWGId).ToList().Count == 0) { return false; }
                return true;
            }
        }
        public class add
        {
            /// <summary>
            /// Inserts the membership with a new context and returns the same instance after
            /// saving.
            /// </summary>
            public static async Task<cybetix.client.db.workGroupTeam> initAsync(cybetix.client.db.workGroupTeam inc)
            {
                var cCtx = new clientModel();
                // Clearing the navigation keeps EF Core from also tracking a group object
                // reachable from inc when the row is added.
                inc.workGroup = null;
                cCtx.workGroupTeams.Add(inc);
                await cCtx.SaveChangesAsync();
                return inc;
            }
            /// <summary>
            /// Synchronous insert used by func.initNew.
            /// </summary>
            public static cybetix.client.db.workGroupTeam init(cybetix.client.db.workGroupTeam inc)
            {
                // The collection initializer calls Add on the workGroupTeams set, so inc is
                // tracked as Added; workGroup is not cleared here as it is in initAsync.
                var cCtx = new clientModel
                {
                    workGroupTeams =
                    {
                        inc
                    }
                };
                cCtx.SaveChanges();
                return inc;
            }
        }
        public class del
        {
            /// <summary>
            /// Remove on a fresh context attaches inc and marks it Deleted, so the delete is issued
            /// by its key; if no row matches, EF Core throws a concurrency exception on save.
            /// </summary>
            public static async Task initAsync(cybetix.client.db.workGroupTeam Inc)
            {
                var cCtx = new clientModel();
                cCtx.workGroupTeams.Remove(Inc);
                await cCtx.SaveChangesAsync();
            }
            public static void init(cybetix.client.db.workGroupTeam Inc)
            {
                var cCtx = new clientModel();
                cCtx.workGroupTeams.Remove(Inc);
                cCtx.SaveChanges();
            }
        }
        public class modify
        {
            /// <summary>
            /// Marking the entry Modified attaches inc and flags every property, so SaveChanges
            /// overwrites the whole row by key with inc's current values.
            /// </summary>
            public static void init(cybetix.client.db.workGroupTeam Inc)
            {
                var cCtx = new clientModel();
                if(cCtx is null) { return; }
                cCtx.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                cCtx.SaveChanges();
            }
            /// <summary>
            /// Same update as init, but returns the instance that was saved.
            /// </summary>
            public static cybetix.client.db.workGroupTeam? initD(cybetix.client.db.workGroupTeam Inc)
            {
                var cCtx = new clientModel();
                if(cCtx is null) { return null; }
                cCtx.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                cCtx.SaveChanges();
                return Inc;
            }
        }
        public class load
        {
            /// <summary>
            /// Returns every membership row from the local table.
            /// </summary>
            public static List<cybetix.client.db.workGroupTeam> all()
            {
                var cCtx = new clientModel();
                return cCtx.workGroupTeams.ToList();
            }
            public static async Task<List<cybetix.client.db.workGroupTeam>> allAsync()
            {
                // Runs the synchronous query on a thread pool thread instead of using an async EF
                // Core query.
                return await Task.Run(() => { return all(); });
            }
            public static List<cybetix.client.db.workGroupTeam> byWG(Int64 incWGID)
            {
                var cCtx = new clientModel();
                return cCtx.workGroupTeams.Where(w => w.workGroupId == incWGID).ToList();
            }
            /// <summary>
            /// Uses EF Core's ToListAsync, unlike allAsync and byIdAsync, which wrap their
            /// synchronous versions in Task.Run.
            /// </summary>
            public static async Task<List<cybetix.client.db.workGroupTeam>> byWGIDAsync(Int64 incWGID)
            {
                var cCtx = new clientModel();
                return await cCtx.workGroupTeams.Where(w => w.workGroupId == incWGID).ToListAsync();
            }
            /// <summary>
            /// Filters by clientUserId; an unknown user gives an empty list, never null.
            /// </summary>
            public static List<cybetix.client.db.workGroupTeam> byUser(Int64 incUserID)
            {
                var cCtx = new clientModel();
                return cCtx.workGroupTeams.Where(w => w.clientUserId == incUserID).ToList();
            }
            public static async Task<List<cybetix.client.db.workGroupTeam>> byUserAsync(Int64 incUserID)
            {
                var cCtx = new clientModel();
                return await cCtx.workGroupTeams.Where(w => w.clientUserId == incUserID).ToListAsync();
            }
            /// <summary>
            /// Returns null when no row has that Id.
            /// </summary>
            public static cybetix.client.db.workGroupTeam? byId(Int64 incId)
            {
                var cCtx = new clientModel();
                return cCtx.workGroupTeams.Where(w => w.Id == incId).FirstOrDefault();
            }
            /// <summary>
            /// Wraps byId in Task.Run, so the query still runs synchronously on a pool thread.
            /// </summary>
            public static async Task<cybetix.client.db.workGroupTeam?> byIdAsync(Int64 incId)
            {
                return await Task.Run(() => { return byId(incId); });
            }
            /// <summary>
            /// Finds the row for a user and group pair, with the same parameter meaning as
            /// exists.byGUID; if the pair occurs more than once, only the first row is returned.
            /// </summary>
            public static cybetix.client.db.workGroupTeam? byGUID(Int64 incClientUserId, Int64 incWGId)
            {
                clientModel cCtx = new clientModel();
                return cCtx.workGroupTeams.Where(w => w.clientUserId == incClientUserId && w.workGroupId == incWGId).FirstOrDefault();
            }
        }
        /// <summary>
        /// Flat row shape for grid display, holding an id and a display name rather than a full
        /// membership record.
        /// </summary>
        public class dataGridView
        {
            public class all
            {
                /// <summary>
                /// DisplayName sets the column header text when this type is bound to a grid
                /// through component model data binding.
                /// </summary>
                [DisplayName("№")]
                public Int64 Id { get; set; }
                [DisplayName("ФИО")]
                public String? name { get; set; }
            }
        }
    }
}
