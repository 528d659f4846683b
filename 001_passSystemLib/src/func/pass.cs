/*
 * Gives the pass features two ways to reach the data: over a web API, or straight from the
 * database through the EF Core context `model`. The nested `api` classes build each request URL
 * from `globalConst.apiSrvCurrent()`, a route, the arguments and the auth string joined by a
 * comma. They parse the JSON reply with Newtonsoft.Json. The read calls and the delete call return
 * null on any failure. The `add` and `load` classes open a fresh `model` context on every call, so
 * calls share no state and need no set order. `func` turns one pass into notification text and
 * looks up the type name through the pass-type API. The `dataGridView` classes are flat row shapes
 * whose `DisplayName` attributes supply the column headers.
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
    public class pass
    {
        public class func
        {
            /// <summary>
            /// Builds the notification text for one pass. It loads every pass type to turn
            /// `passTypeId` into a name, then puts a command line before the name, contractor,
            /// document and shipment date, one per line.
            /// </summary>
            static public async Task<string> telegramSendStringReport1(passSystemLib.db.pass tPass, string authStr)
            {
                // The full pass-type list comes from the API. That method returns null on any
                // request or parse failure, and that null is handled below.
                List<passSystemLib.db.passType>? passTypes = await passType.api.getData.all(authStr);

                // On a null list it goes on with an empty list, so the type name line is left
                // blank.
                if (passTypes == null)
                {
                    passTypes = new List<passSystemLib.db.passType>();
                }

                string s = "";

                // Takes the name of the first pass type whose `Id` equals the pass's `passTypeId`.
                // With no matching type the name line is left blank.
                s += passTypes.Where(w => w.Id == tPass.passTypeId).FirstOrDefault()?.name + "\n";
                s += tPass.contragent + "\n";
                s += tPass.document + "\n";
                // `ToShortDateString` formats the date with the current culture, so the same date
                // can read differently on machines with different regional settings.
                s += "Дата отгрузки: " + tPass.onDate.ToShortDateString() + "\n";


                // Example: a pass with Id 42 gives "/PassSystem_open_42" on the first line, then
                // the type name, contractor, document and date lines built above.
                return "/PassSystem_open_" + tPass.Id.ToString() + "\n" + s;
            }
        }

        public class api
        {
            private static readonly HttpClient sharedClient = new HttpClient();

            /// <summary>
            /// Read calls to the pass endpoints. Each one does a GET, reads the whole body as text
            /// and parses it with Newtonsoft.Json. It logs any exception to the console and returns
            /// null, so callers cannot tell a network failure from a body that does not parse.
            /// </summary>
            public class getData
            {
                /// <summary>
                /// Fetches one pass by id. The id and the auth string travel in the URL path, not
                /// in headers or a query string.
                /// </summary>
                static public async Task<passSystemLib.db.pass?> byId(long id, string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        // For id 42 the request goes to apiSrvCurrent() + "/api/pass/byId/42,"
                        // followed by the auth string. The response status code is not checked, so
                        // whatever body comes back is parsed.
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/pass/byId/" + id.ToString() + "," + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    // Newtonsoft maps the JSON fields onto
                                    // `passSystemLib.db.pass`. A body that is not a pass object
                                    // throws, and the catch below turns that into null.
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.pass>(result);
                                }
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        // Writes a marker line and then the exception text to the console. Nothing
                        // is rethrown, so execution goes on to the null return.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(exp);
                    }

                    // Reached after an exception, and the only way null leaves this method apart
                    // from a null parse result.
                    return null;
                }

                /// <summary>
                /// Fetches every pass. The route carries only the auth string after
                /// "/api/pass/all/".
                /// </summary>
                static public async Task<List<passSystemLib.db.pass>?> all(string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/pass/all/" + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<passSystemLib.db.pass>>(result);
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
                /// Fetches the passes that are not finished, through a separate route. Which passes
                /// count as not finished is left to the server, and `load.allNotFinishedAsync`
                /// shows the matching database filter.
                /// </summary>
                static public async Task<List<passSystemLib.db.pass>?> allNotFinished(string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/pass/all/notFinished/" + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<passSystemLib.db.pass>>(result);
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
                /// Fetches a batch through the take100 route. What the batch contains is left to
                /// the server, and `load.take100Async` is the database version of the same call.
                /// </summary>
                static public async Task<List<passSystemLib.db.pass>?> take100(string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/pass/take100/" + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<passSystemLib.db.pass>>(result);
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
                /// Fetches the passes for one object. The numeric `value` comes before the auth
                /// string in the path, in the same "value,auth" form as `byId`.
                /// </summary>
                static public async Task<List<passSystemLib.db.pass>?> byObject(long value, string authString)  //task
                {
                    // Call asynchronous network methods in a try/catch block to handle exceptions.
                    try
                    {
                        // For value 7 the path ends in "/api/pass/all/byObject/7," followed by the
                        // auth string.
                        using (HttpResponseMessage response = await sharedClient.GetAsync(globalConst.apiSrvCurrent() + "/api/pass/all/byObject/" + value.ToString() + "," + authString))
                        {
                            using (HttpContent content = response.Content)
                            {
                                // Read the string.
                                string? result = await content.ReadAsStringAsync();

                                if (result != null)
                                {
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<passSystemLib.db.pass>>(result);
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

            /// <summary>
            /// Write calls. These have no try/catch, unlike the read calls, so network and parse
            /// exceptions reach the caller.
            /// </summary>
            public class putData
            {
                /// <summary>
                /// Sends a new pass as a JSON body with POST and returns the pass the server sends
                /// back, parsed with Newtonsoft.
                /// </summary>
                static public async Task<passSystemLib.db.pass?> putNewAsync(passSystemLib.db.pass inc, string authString)  //task
                {
                    // The URL also carries `inc?.ToString()` before the comma and the auth string,
                    // while the full pass goes in the body.
                    string url = globalConst.apiSrvCurrent() + "/api/pass/new/" + inc?.ToString() + "," + authString;
                    // `PostAsJsonAsync` writes the body with System.Text.Json, but the reply is
                    // read with Newtonsoft. Both libraries must therefore agree on the pass's
                    // field names.
                    HttpResponseMessage response = await sharedClient.PostAsJsonAsync(url, inc);

                    using (var content = response.Content)
                    {
                        // Read the string.
                        string? result = await content.ReadAsStringAsync();

                        if (result != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.pass>(result);
                        }
                    }

                    return null;
                }

                /// <summary>
                /// Sends a changed pass with PUT to the modify route and returns the server's copy.
                /// It has the same URL layout and exception behaviour as `putNewAsync`.
                /// </summary>
                static public async Task<passSystemLib.db.pass?> putModifyAsync(passSystemLib.db.pass inc, string authString)  //task
                {
                    string url = globalConst.apiSrvCurrent() + "/api/pass/modify/" + inc?.ToString() + "," + authString;
                    HttpResponseMessage response = await sharedClient.PutAsJsonAsync(url, inc);

                    using (var content = response.Content)
                    {
                        // Read the string.
                        string? result = await content.ReadAsStringAsync();

                        if (result != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.pass>(result);
                        }
                    }

                    return null;
                }
            }

            public class delete
            {
                /// <summary>
                /// Deletes a pass by id with an HTTP DELETE and parses the reply body as a pass.
                /// Like the read calls, it returns null after any exception.
                /// </summary>
                static public async Task<passSystemLib.db.pass?> init(long inc, string authString)  //task
                {

                    // For id 42 the path ends in "/api/pass/delete/byId/42," followed by the auth
                    // string.
                    string url = globalConst.apiSrvCurrent() + "/api/pass/delete/byId/" + inc.ToString() + "," + authString;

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
                                    return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.pass>(result);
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

        /// <summary>
        /// Database insert that skips the API.
        /// </summary>
        public class add
        {
            /// <summary>
            /// Inserts `inc` through a new context and returns the same instance once
            /// `SaveChangesAsync` has finished.
            /// </summary>
            static public async Task<passSystemLib.db.pass> initAsync(passSystemLib.db.pass inc)
            {
                passSystemLib.model mdl = new model();
                // Clearing the `@object` and `passType` references means `Add` tracks the pass
                // alone, so the linked object and type are not added along with it. The links stay
                // in the pass's id fields, such as `objectId` and `passTypeId`.
                inc.@object = null;
                inc.passType = null;
                mdl.passes.Add(inc);
                // Nothing reaches the database until this save, and an exception from it goes
                // straight to the caller.
                await mdl.SaveChangesAsync();

                return inc;
            }
        }

        /// <summary>
        /// Database reads. Each one creates its own `model` context, so the results are not shared
        /// with any other call.
        /// </summary>
        public class load
        {
            /// <summary>
            /// Loads the whole passes table with no filter or order.
            /// </summary>
            static public async Task<List<passSystemLib.db.pass>> allAsync()
            {
                passSystemLib.model mdl = new model();
                return await mdl.passes.ToListAsync();
            }

            static public async Task<List<passSystemLib.db.pass>> allNotFinishedAsync()
            {
                passSystemLib.model mdl = new model();
                // Keeps only rows whose `trigFinished` flag is false. The filter runs in the
                // database query, not in memory.
                return await mdl.passes.Where(w => w.trigFinished == false).ToListAsync();
            }

            static public async Task<List<passSystemLib.db.pass>> take100Async()
            {
                passSystemLib.model mdl = new model();
                // Sorts by `Id` from highest to lowest before taking 100, so the result holds the
                // 100 largest ids with the highest first. Fewer rows give a shorter list.
                return await mdl.passes.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }

            static public async Task<List<passSystemLib.db.pass>> byObject(long value)
            {
                passSystemLib.model mdl = new model();
                // Passes whose `objectId` equals `value`, highest `Id` first. An unknown object
                // gives an empty list, not null.
                return await mdl.passes.Where(w => w.objectId == value).OrderByDescending(ob => ob.Id).ToListAsync();
            }

            static public async Task<passSystemLib.db.pass?> byIdAsync(long incId)
            {
                passSystemLib.model mdl = new model();
                // Returns the single pass with that `Id`, or null if there is none.
                return await mdl.passes.Where(w => w.Id == incId).FirstOrDefaultAsync();
            }
        }

        /// <summary>
        /// Flat row models for grids. Properties show up as columns under their `DisplayName`
        /// headers, and dates and times are strings so they can be formatted in advance.
        /// </summary>
        public class dataGridView
        {

            /// <summary>
            /// The full pass row: number, date, time, type name, contractor, document, driver,
            /// vehicle, comment and the person who issued it. `dtCreated` stays a `DateTime`,
            /// unlike the other date fields.
            /// </summary>
            public class main
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }

                [System.ComponentModel.DisplayName("На дату")]
                public string? docDate { get; set; }

                [System.ComponentModel.DisplayName("На время")]
                public string? onTime { get; set; }

                [System.ComponentModel.DisplayName("Тип пропуска")]
                public string? tyoe { get; set; }

                [System.ComponentModel.DisplayName("Контрагент")]
                public string? contragent { get; set; }

                [System.ComponentModel.DisplayName("Документ")]
                public string? document { get; set; }

                [System.ComponentModel.DisplayName("ФИО водителя")]
                public string? driverFIO { get; set; }

                [System.ComponentModel.DisplayName("Авто")]
                public string? auto { get; set; }

                [System.ComponentModel.DisplayName("Марка авто")]
                public string? autoMark { get; set; }

                [System.ComponentModel.DisplayName("Комментарий")]
                public string? comment { get; set; }

                [System.ComponentModel.DisplayName("Оформил")]
                public string? manager { get; set; }

                [System.ComponentModel.DisplayName("Создан")]
                public DateTime dtCreated { get; set; }
            }

            /// <summary>
            /// A shorter row with only number, date, type, contractor and document.
            /// </summary>
            public class passSelector
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }

                [System.ComponentModel.DisplayName("На дату")]
                public string? docDate { get; set; }

                [System.ComponentModel.DisplayName("Тип пропуска")]
                public string? tyoe { get; set; }

                [System.ComponentModel.DisplayName("Контрагент")]
                public string? contragent { get; set; }

                [System.ComponentModel.DisplayName("Документ")]
                public string? document { get; set; }
            }

            /// <summary>
            /// A one-column row holding just a date string.
            /// </summary>
            public class forReport1
            {
                [System.ComponentModel.DisplayName("На дату")]
                public string? docDate { get; set; }
            }

            /// <summary>
            /// A report row like `main`, but with `incS` and `outS` strings under the entry and
            /// exit headers, and without the time, comment and creation columns.
            /// </summary>
            public class forReport1_1
            {
                [System.ComponentModel.DisplayName("№")]
                public long Id { get; set; }

                [System.ComponentModel.DisplayName("На дату")]
                public string? docDate { get; set; }

                [System.ComponentModel.DisplayName("Тип пропуска")]
                public string? tyoe { get; set; }

                [System.ComponentModel.DisplayName("Контрагент")]
                public string? contragent { get; set; }

                [System.ComponentModel.DisplayName("Документ")]
                public string? document { get; set; }

                [System.ComponentModel.DisplayName("ФИО водителя")]
                public string? driverFIO { get; set; }

                [System.ComponentModel.DisplayName("Авто")]
                public string? auto { get; set; }

                [System.ComponentModel.DisplayName("Марка авто")]
                public string? autoMark { get; set; }

                [System.ComponentModel.DisplayName("Въезд")]
                public string? incS { get; set; }

                [System.ComponentModel.DisplayName("Выезд")]
                public string? outS { get; set; }

                [System.ComponentModel.DisplayName("Оформил")]
                public string? manager { get; set; }


            }
        }
    }
}
