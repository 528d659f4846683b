/*
 * Reads, creates, changes and deletes records that link a client user to a client whose bills that
 * user may pay, either through HTTP calls to the accounting API or directly through the Entity
 * Framework Core context. The API readers all build a URL from the current API server, an action
 * path and comma-joined arguments ending with the auth string, then deserialize the response body
 * with Newtonsoft.Json. The database loaders open a fresh context per call and query the same set
 * with filters, ordering and limits. The combo-box builder joins API results for clients and
 * permissions into a sorted, de-duplicated list with a blank first entry. Two nested classes
 * define grid row layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace accounting.func
{
    /// <summary>
    /// Groups the API, database and UI helpers for this record type; it holds no state, so every
    /// call is independent.
    /// </summary>
    public class clientUserAllowedClientBillToPay
    {
        /// <summary>
        /// Every method here depends on globalConst.apiSrvCurrent() for the server base, so calls
        /// always go to whatever server that returns at the time of the call.
        /// </summary>
        public class api
        {
            /// <summary>
            /// Read calls share one pattern: on any network or deserialization exception they write
            /// the exception to the console and return null, so callers cannot tell a failure from
            /// an empty or missing result.
            /// </summary>
            public class getData
            {
                /// <summary>
                /// Looks up one record by its key; for id 42 the request path ends in byId/42
                /// followed by a comma and the auth string.
                /// </summary>
                public static async Task<accounting.db.clientUserAllowedClientBillToPay?> byId(long id, string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/byId/" + id + "," + authString;
                    try
                    {
                        using (HttpClient httpClient = new HttpClient())
                        {
                            using (HttpResponseMessage response = await httpClient.GetAsync(q))
                            {
                                using (HttpContent content = response.Content)
                                {
                                    string result = await content.ReadAsStringAsync();
                                    // The body is deserialized whatever the HTTP status code is,
                                    // so an error body that does not fit the record shape ends in
                                    // the catch block and yields null.
                                    if (result != null)
                                        return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.clientUserAllowedClientBillToPay?>(result);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(e);
                    }
                    // Reached only when an exception was caught, because ReadAsStringAsync gives a
                    // string and the branch above returns.
                    return null;
                }

                /// <summary>
                /// Looks up a record by two values passed in order as id then id2; in the database
                /// counterpart the pair is client user then client.
                /// </summary>
                public static async Task<accounting.db.clientUserAllowedClientBillToPay?> byValues(long id, long id2, string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/byValues/" + id + "," + id2 + "," + authString;
                    try
                    {
                        using (HttpClient httpClient = new HttpClient())
                        {
                            using (HttpResponseMessage response = await httpClient.GetAsync(q))
                            {
                                using (HttpContent content = response.Content)
                                {
                                    string result = await content.ReadAsStringAsync();
                                    if (result != null)
                                        return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.clientUserAllowedClientBillToPay?>(result);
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
                /// Fetches every record with no filter, so the response size grows with the table.
                /// </summary>
                public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>?> all(string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/all/" + authString;
                    try
                    {
                        using (HttpClient httpClient = new HttpClient())
                        {
                            using (HttpResponseMessage response = await httpClient.GetAsync(q))
                            {
                                using (HttpContent content = response.Content)
                                {
                                    string result = await content.ReadAsStringAsync();
                                    if (result != null)
                                        return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.clientUserAllowedClientBillToPay>?>(result);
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
                /// This overload limits the list to one client user's records; the combo-box
                /// builder calls it with its clientUser argument.
                /// </summary>
                public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>?> all(long value, string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/all/byClientUser/" + value + "," + authString;
                    try
                    {
                        using (HttpClient httpClient = new HttpClient())
                        {
                            using (HttpResponseMessage response = await httpClient.GetAsync(q))
                            {
                                using (HttpContent content = response.Content)
                                {
                                    string result = await content.ReadAsStringAsync();
                                    if (result != null)
                                        return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.clientUserAllowedClientBillToPay>?>(result);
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
                /// Takes no count argument and sends none, so the server alone decides which
                /// records and how many come back.
                /// </summary>
                public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>?> take100(string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/take100/" + authString;
                    try
                    {
                        using (HttpClient httpClient = new HttpClient())
                        {
                            using (HttpResponseMessage response = await httpClient.GetAsync(q))
                            {
                                using (HttpContent content = response.Content)
                                {
                                    string result = await content.ReadAsStringAsync();
                                    if (result != null)
                                        return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.clientUserAllowedClientBillToPay>?>(result);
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
                /// The count becomes part of the path, so takeCount 25 ends the path in take/25
                /// followed by a comma and the auth string.
                /// </summary>
                public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>?> take(int takeCount, string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/take/" + takeCount + "," + authString;
                    try
                    {
                        using (HttpClient httpClient = new HttpClient())
                        {
                            using (HttpResponseMessage response = await httpClient.GetAsync(q))
                            {
                                using (HttpContent content = response.Content)
                                {
                                    string result = await content.ReadAsStringAsync();
                                    if (result != null)
                                        return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.clientUserAllowedClientBillToPay>?>(result);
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
                /// Calls the all/billToPay route with one numeric value; the result has the same
                /// list shape and null-on-error handling as the other readers.
                /// </summary>
                public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>?> billToPay(long value, string authString)
                {
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/all/billToPay/" + value + "," + authString;
                    try
                    {
                        using (HttpClient httpClient = new HttpClient())
                        {
                            using (HttpResponseMessage response = await httpClient.GetAsync(q))
                            {
                                using (HttpContent content = response.Content)
                                {
                                    string result = await content.ReadAsStringAsync();
                                    if (result != null)
                                        return Newtonsoft.Json.JsonConvert.DeserializeObject<List<accounting.db.clientUserAllowedClientBillToPay>?>(result);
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

            /// <summary>
            /// Unlike the readers, these writers have no try/catch, so network and deserialization
            /// exceptions reach the caller.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// Posts the record as JSON and returns the record the server sends back, which
                /// lets the caller pick up values the server sets.
                /// </summary>
                public static async Task<accounting.db.clientUserAllowedClientBillToPay?> putNewAsync(accounting.db.clientUserAllowedClientBillToPay inc, string authString)
                {
                    using HttpClient client = new();
                    // The path carries the record's ToString() text besides the JSON body, so the
                    // server sees both.
                    string putUrl = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/new/" + inc?.ToString() + "," + authString;
                    // PostAsJsonAsync serializes with System.Text.Json, while the response is read
                    // with Newtonsoft.Json, so property names must match under both serializers.
                    var result = await client.PostAsJsonAsync(putUrl, inc);
                    using (HttpContent content = result.Content)
                    {
                        string resultText = await content.ReadAsStringAsync();
                        // A non-success status still reaches deserialization, and a body of
                        // another shape makes Newtonsoft.Json throw to the caller.
                        if (resultText != null)
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.clientUserAllowedClientBillToPay?>(resultText);
                    }
                    return null;
                }

                /// <summary>
                /// Sends the full record with PUT to the modify route and returns the server's
                /// version of it.
                /// </summary>
                public static async Task<accounting.db.clientUserAllowedClientBillToPay?> putModifyAsync(accounting.db.clientUserAllowedClientBillToPay inc, string authString)
                {
                    using HttpClient client = new();
                    string putUrl = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/modify/" + inc?.ToString() + "," + authString;
                    // Uses the same System.Text.Json body and Newtonsoft.Json response pairing as
                    // putNewAsync.
                    var result = await client.PutAsJsonAsync(putUrl, inc);
                    using (HttpContent content = result.Content)
                    {
                        string resultText = await content.ReadAsStringAsync();
                        if (resultText != null)
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.clientUserAllowedClientBillToPay?>(resultText);
                    }
                    return null;
                }
            }

            /// <summary>
            /// Removes a record through the API by key.
            /// </summary>
            public class delete
            {
                /// <summary>
                /// Returns the server's reply read as the deleted record, or null after a logged
                /// exception.
                /// </summary>
                public static async Task<accounting.db.clientUserAllowedClientBillToPay?> init(long inc, string authString)
                {
                    using HttpClient Client = new HttpClient();
                    string deleteUrl = globalConst.apiSrvCurrent() + "/api/accounting/clientUserAllowedClientBillToPay/delete/byId/" + inc + "," + authString;
                    try
                    {
                        using (HttpResponseMessage responseMessage = await Client.DeleteAsync(deleteUrl))
                        {
                            using (HttpContent content = responseMessage.Content)
                            {
                                string deletedText = await content.ReadAsStringAsync();
                                if (deletedText != null)
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<accounting.db.clientUserAllowedClientBillToPay?>(deletedText);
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
        }

        /// <summary>
        /// Writes straight to the database without the API.
        /// </summary>
        public class add
        {
            /// <summary>
            /// Returns the same instance it was given, after EF Core has written any
            /// store-generated key back onto it.
            /// </summary>
            public static async Task<accounting.db.clientUserAllowedClientBillToPay> initAsync(accounting.db.clientUserAllowedClientBillToPay inc)
            {
                // The collection initializer calls Add on the set, so the record is tracked as
                // Added in this new context.
                using var resultContext = new accounting.model() { clientUserAllowedClientBillToPays = { inc } };
                // Without this save the record would stay only in the tracker and never be
                // inserted.
                await resultContext.SaveChangesAsync();
                return inc;
            }
        }

        /// <summary>
        /// Reads straight from the database; each method opens its own context, so tracked entities
        /// are not shared between calls.
        /// </summary>
        public class load
        {
            /// <summary>
            /// Runs synchronously and loads the whole table; allAsync is its public entry point.
            /// </summary>
            private static List<accounting.db.clientUserAllowedClientBillToPay> all()
            {
                using var resultContext = new accounting.model();
                return resultContext.clientUserAllowedClientBillToPays.ToList();
            }

            /// <summary>
            /// Filters on clientUserId in the query, so only that user's rows leave the database.
            /// </summary>
            public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>> all(long clientUserId)
            {
                using var resultContext = new accounting.model();
                return await resultContext.clientUserAllowedClientBillToPays
                    .Where(w => w.clientUserId == clientUserId)
                    .ToListAsync();
            }

            /// <summary>
            /// Runs the synchronous load on a thread-pool thread so the calling thread is not
            /// blocked.
            /// </summary>
            public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>> allAsync()
            {
                return await Task.Run(() =>
                {
                    return all();
                });
            }

            /// <summary>
            /// Ordering by Id descending before Take gives the highest keys first, so with keys 1
            /// to 250 it returns 250 down to 151.
            /// </summary>
            public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>> take100Async()
            {
                using var resultContext = new accounting.model();
                return await resultContext.clientUserAllowedClientBillToPays.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }

            /// <summary>
            /// Same ordering as take100Async with a caller-chosen limit; a takeCount of 0 yields an
            /// empty list.
            /// </summary>
            public static async Task<List<accounting.db.clientUserAllowedClientBillToPay>> take(int takeCount)
            {
                using var resultContext = new accounting.model();
                return await resultContext.clientUserAllowedClientBillToPays.OrderByDescending(ob => ob.Id).Take(takeCount).ToListAsync();
            }

            /// <summary>
            /// Synchronous single-row lookup that returns null when no row has that key.
            /// </summary>
            public static accounting.db.clientUserAllowedClientBillToPay? byId(long incId)
            {
                using var resultContext = new accounting.model();
                return resultContext.clientUserAllowedClientBillToPays.Where(w => w.Id == incId).FirstOrDefault();
            }

            /// <summary>
            /// Matches both columns together; if several rows share the pair, FirstOrDefaultAsync
            /// returns one with no defined order.
            /// </summary>
            public static async Task<accounting.db.clientUserAllowedClientBillToPay?> byValues(long clientUserId, long clientId)
            {
                using var resultContext = new accounting.model();
                return await resultContext.clientUserAllowedClientBillToPays
                                                                        .Where(w =>
                                                                                        w.clientUserId == clientUserId &&
                                                                                        w.clientId == clientId
                                                                        )
                                                                        .FirstOrDefaultAsync();
            }

            /// <summary>
            /// Wraps the synchronous byId in Task.Run rather than querying asynchronously.
            /// </summary>
            public static async Task<accounting.db.clientUserAllowedClientBillToPay?> byIdAsync(long incId)
            {
                return await Task.Run(() =>
                {
                    return byId(incId);
                });
            }
        }

        /// <summary>
        /// Builds selection-box items from API data, not from the database.
        /// </summary>
        public class comboBox
        {
            /// <summary>
            /// Returns the clients that one client user may pay bills for, as items sorted by
            /// client name with a blank entry first, or null if any step throws.
            /// </summary>
            public static async Task<List<cybetix.tools.cB.ComboboxItem>?> allClients(long clientUser, string authString)
            {
                try
                {
                    // Loads every client once so each permission can be matched to its client name
                    // in memory.
                    var clientList = await cybetix.client.func.client.api.getData.all(authString);
                    List<cybetix.tools.cB.ComboboxItem> cbItems = new List<cybetix.tools.cB.ComboboxItem>();
                    // Uses the API reader filtered by client user, so the list holds only that
                    // user's permissions.
                    var all = await accounting.func.clientUserAllowedClientBillToPay.api.getData.all(clientUser, authString);
                    foreach (var item in all)
                    {
                        // Finds the permission's client by comparing the client's Id with the
                        // permission's clientId.
                        var client = clientList.Where(w => w.Id == item.clientId).FirstOrDefault();
                        // Keeps only the first permission seen for each client name, so two rows
                        // for the same client, or two clients with equal names, give one item.
                        if (cbItems.Where(w => w.Value == client.name).Count() == 0)
                        {
                            // The item's ID is the permission row's Id, not the client's Id, so a
                            // selection identifies the permission record.
                            cbItems.Add(new cybetix.tools.cB.ComboboxItem() { ID = item.Id, Value = client.name });
                        }
                    }
                    // Sorts by the display name with the default string comparer; permissions for
                    // Beta, Alpha and Beta give the items Alpha then Beta.
                    var result = from O in cbItems
                                 orderby O.Value
                                 select O;
                    cbItems = (from s in result select s).ToList();

                    // Builds the empty choice with ID "0" and a blank name.
                    cybetix.tools.cB.ComboboxItem emptyItem = new cybetix.tools.cB.ComboboxItem();
                    emptyItem.ID = "0";
                    emptyItem.Value = "";
                    // Inserting after sorting keeps the blank item at the top, so the example
                    // above becomes blank, Alpha, Beta.
                    cbItems.Insert(0, emptyItem);
                    return cbItems;
                }
                catch (Exception)
                {
                    // Any exception, including one from a permission whose client is not in the
                    // client list, makes the whole method return null rather than a partial list.
                    return null;
                }
            }
        }

        /// <summary>
        /// Row types for binding to grids; the DisplayName attributes supply the column headers,
        /// and property order sets the default column order.
        /// </summary>
        public class dataGridView
        {
            /// <summary>
            /// Row with a number, a file name and the date it was added.
            /// </summary>
            public class main
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("Название файла")]
                public string name { get; set; }
                [System.ComponentModel.DisplayName("добавлен")]
                public System.DateTime dtAdded { get; set; }
            }

            /// <summary>
            /// Row with a number, photo type, order, counterparty text and photo upload date.
            /// </summary>
            public class report
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }
                [System.ComponentModel.DisplayName("Тип фото")]
                public string type { get; set; }
                [System.ComponentModel.DisplayName("Заказ")]
                public string manOrder { get; set; }
                [System.ComponentModel.DisplayName("Конграгент")]
                public string contragent { get; set; }
                [System.ComponentModel.DisplayName("Дата загрузки фото")]
                public DateTime dt { get; set; }
            }
        }
    }
}
