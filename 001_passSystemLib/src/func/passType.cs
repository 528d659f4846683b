/*
 * Works with pass types the same way the pass code works with passes: API calls that build
 * "route/value,auth" URLs and parse the reply with Newtonsoft.Json, plus direct EF Core reads and
 * inserts through a new `model` context per call. The reads and delete return null on failure, and
 * the writes let exceptions through. `comboBox.allTypes` builds on the per-client API read and
 * turns one client's types into a sorted drop-down list with no repeated names and a blank first
 * entry. `dataGridView.main` is a grid row shape whose column headers come from `DisplayName`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace passSystemLib.func
{
    public class passType
    {
        private static readonly HttpClient sharedClient = new HttpClient();

        public class api
        {
            public class getData
            {
                /// <summary>
                /// Fetches one pass type by id over GET. Exceptions are logged to the console and
                /// give null.
                /// </summary>
                static public async Task<passSystemLib.db.passType?> byId(long id, string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        // For id 3 the path ends in "/api/passType/byId/3," followed by the auth
                        // string. The status code is not checked before the body is parsed.
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/passType/byId/" + id.ToString() + "," + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.passType>(result);
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exp);
                    }

                    return null;
                }

                /// <summary>
                /// Fetches every pass type. `pass.func.telegramSendStringReport1` relies on this
                /// call, and on a null from it that method goes on with an empty list.
                /// </summary>
                static public async Task<List<passSystemLib.db.passType>?> all(string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/passType/all/" + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<passSystemLib.db.passType>>(result);
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exp);
                    }

                    return null;
                }

                /// <summary>
                /// Fetches a batch through the take100 route. The database version is
                /// `load.take100Async`.
                /// </summary>
                static public async Task<List<passSystemLib.db.passType>?> take100(string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/passType/take100/" + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<passSystemLib.db.passType>>(result);
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exp);
                    }

                    return null;
                }

                /// <summary>
                /// An overload of `all` that takes a client id and returns only that client's pass
                /// types. `comboBox.allTypes` uses this one.
                /// </summary>
                static public async Task<List<passSystemLib.db.passType>?> all(long value, string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        // For client 5 the path ends in "/api/passType/all/clientId/5," followed
                        // by the auth string.
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/passType/all/clientId/" + value.ToString() + "," + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<passSystemLib.db.passType>>(result);
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exp);
                    }

                    return null;
                }

            }

            public class putData
            {
                /// <summary>
                /// POSTs a new pass type as JSON and returns the server's copy. With no try/catch
                /// here, failures reach the caller as exceptions.
                /// </summary>
                static public async Task<passSystemLib.db.passType?> putNewAsync(passSystemLib.db.passType inc, string authString)  //task
                {
                    // The URL puts `inc?.ToString()` and the auth string into the path, and the
                    // body carries the full pass type.
                    string url = globalConst.apiSrvCurrent() + "/api/passType/new/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage response = await sharedClient.PostAsJsonAsync(url, inc);

                    using (var content = response.Content)
                    {
                        // Read the string.
                        string? result = await content.ReadAsStringAsync();

                        if (result != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.passType>(result);
                        }
                    }

                    return null;
                }

                /// <summary>
                /// PUTs a changed pass type to the modify route and parses the reply the same way
                /// as `putNewAsync`.
                /// </summary>
                static public async Task<passSystemLib.db.passType?> putModifyAsync(passSystemLib.db.passType inc, string authString)  //task
                {
                    string url = globalConst.apiSrvCurrent() + "/api/passType/modify/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage response = await sharedClient.PutAsJsonAsync(url, inc);

                    using (var content = response.Content)
                    {
                        // Read the string.
                        string? result = await content.ReadAsStringAsync();

                        if (result != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.passType>(result);
                        }
                    }

                    return null;
                }
            }

            public class delete
            {
                /// <summary>
                /// Deletes a pass type by id with an HTTP DELETE and returns the parsed reply. Any
                /// exception is logged and gives null.
                /// </summary>
                static public async Task<passSystemLib.db.passType?> init(long inc, string authString)  //task
                {

                    string url = globalConst.apiSrvCurrent() + "/api/passType/delete/byId/" + inc.ToString() + "," + authString;

                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        using (HttpResponseMessage response = await sharedClient.DeleteAsync(url))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.passType>(result);
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exp);
                    }

                    return null;
                }
            }
        }

        public class add
        {
            /// <summary>
            /// Inserts the pass type through a new context. Unlike the pass insert, it does not
            /// clear any reference first, so whatever `inc` points to is tracked together with it.
            /// </summary>
            static public async Task<passSystemLib.db.passType> initAsync(passSystemLib.db.passType inc)
            {
                using passSystemLib.model mdl = new model();
                mdl.passTypes.Add(inc);
                await mdl.SaveChangesAsync();

                return inc;
            }
        }

        public class load
        {
            /// <summary>
            /// Loads every pass type with no filter or order.
            /// </summary>
            static public async Task<List<passSystemLib.db.passType>> allAsync()
            {
                using passSystemLib.model mdl = new model();
                return await mdl.passTypes.ToListAsync();
            }

            /// <summary>
            /// An overload that keeps only the rows whose `clientId` matches. An unknown client
            /// gives an empty list.
            /// </summary>
            static public async Task<List<passSystemLib.db.passType>> allAsync(long incClientId)
            {
                using passSystemLib.model mdl = new model();
                return await mdl.passTypes.Where(w => w.clientId == incClientId).ToListAsync();
            }

            static public async Task<List<passSystemLib.db.passType>> take100Async()
            {
                using passSystemLib.model mdl = new model();
                // The 100 rows with the largest `Id`, highest first.
                return await mdl.passTypes.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }

            static public async Task<passSystemLib.db.passType?> byIdAsync(long incId)
            {
                using passSystemLib.model mdl = new model();
                // The pass type with that `Id`, or null if there is none.
                return await mdl.passTypes.Where(w => w.Id == incId).FirstOrDefaultAsync();
            }
        }

        public class dataGridView
        {

            /// <summary>
            /// Grid row with number, arrival date, contractor, waybill, document weight and
            /// document sum columns, named by the `DisplayName` headers.
            /// </summary>
            public class main
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }

                [System.ComponentModel.DisplayName("Дата поступления")]
                public DateTime docDate { get; set; }

                [System.ComponentModel.DisplayName("Контрагент")]
                public string? contragent { get; set; }

                [System.ComponentModel.DisplayName("Накладная")]
                public string? document { get; set; }

                [System.ComponentModel.DisplayName("Вес Док.")]
                public double incDocWeght { get; set; }

                [System.ComponentModel.DisplayName("Сумма по документу")]
                public double docPrice { get; set; }
            }
        }

        public class comboBox
        {
            /// <summary>
            /// Builds the drop-down items for one client's pass types. It keeps one item per
            /// distinct name, sorts by name and puts a placeholder item first. Any exception makes
            /// it return null instead of a partial list.
            /// </summary>
            static public async Task<List<cybetix.tools.cB.ComboboxItem>?> allTypes(long clientId, string authString)
            {
                try
                {
                    List<cybetix.tools.cB.ComboboxItem> passTypes = new();   
                    // If the API call returns null, enumerating it throws. The catch below then
                    // turns that into a null result.
                    foreach (var passType in await api.getData.all(clientId, authString))
                    {
                        // An item is added only when no earlier item has the same name, so for
                        // repeated names the first type's `Id` is the one kept.
                        if (passTypes.Where(w=> w.Value == passType.name).Count() == 0)
                        {
                            cybetix.tools.cB.ComboboxItem newItem = new();
                            newItem.ID = passType.Id;
                            newItem.Value = passType.name;
                            passTypes.Add(newItem);
                        }
                    }

                    // Orders the items by `Value`, the type name. Example: types (1,"B"), (2,"A"),
                    // (3,"B") become (1,"B"), (2,"A") after removing repeats, then (2,"A"),
                    // (1,"B") after sorting.
                    passTypes = passTypes.OrderBy(O => O.Value).Select(s => s).ToList();

                    // The placeholder has ID "0" and a blank `Value`. It is inserted at index 0
                    // after the sort, so it stays first whatever the names are. The example list
                    // becomes (0,blank), (2,"A"), (1,"B").
                    cybetix.tools.cB.ComboboxItem blank = new cybetix.tools.cB.ComboboxItem();
                    blank.ID = "0";
                    blank.Value = "";
                    passTypes.Insert(0, blank);

                    return passTypes;
                }
                catch (Exception)
                {
                    // The exception is dropped without logging, so a null result is the only sign
                    // of failure.
                    return null;
                }
                
            }
        }
    }
    
}
