/*
 * Fetches and saves secureSetting records through the remote web API instead of the database.
 * getData.byId and getData.all send GET requests; on any exception they log it to the console and
 * return null. putData.putNewAsync sends a POST and putData.putModifyAsync sends a PUT, each with
 * the record as a JSON body, and neither catches exceptions. Every request URL starts with
 * globalConst.apiSrvCurrent() and ends with authString, joined by a comma when an id or record
 * text comes before it. Replies are parsed with Newtonsoft.Json.
 */
using passSystemLib.db;
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace passSystemLib.func
{
    public partial class secureSetting
    {
        public partial class api
        {
            public class getData
            {
                public static async Task<passSystemLib.db.secureSetting> byId(Int64 id, string authString)
                {
                    // For id 42 the path becomes /api/secureSetting/byId/42, then a comma, then
                    // authString.
                    string query = globalConst.apiSrvCurrent() + "/api/secureSetting/byId/" + id.ToString() + "," + authString;

                    try
                    {
                        using HttpClient _http = new HttpClient();

                        using (HttpResponseMessage response = await _http.GetAsync(query))
                        using (HttpContent cont = response.Content)
                        {
                            string data = await cont.ReadAsStringAsync();

                            if (data != null)
                            {
                                // The body is parsed as a single secureSetting, and a JSON null
                                // body gives null.
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.secureSetting>(data);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Network, URL and JSON failures all end here, so the caller sees only a
                        // null result, the same as for a null body.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }

                    return null;
                }


                public static async Task<List<passSystemLib.db.secureSetting>> all(string authString)
                {
                    // There is no id here, so authString follows the path directly, as in
                    // /api/secureSetting/all/ followed by authString.
                    string query = globalConst.apiSrvCurrent() + "/api/secureSetting/all/" + authString;

                    try
                    {
                        using HttpClient _http = new HttpClient();

                        using (HttpResponseMessage response = await _http.GetAsync(query))
                        using (HttpContent cont = response.Content)
                        {
                            string data = await cont.ReadAsStringAsync();

                            if (data != null)
                            {
                                // The body is parsed as a JSON array, so an empty array gives an
                                // empty list while any failure gives null.
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<passSystemLib.db.secureSetting>>(data);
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
                public static async Task<passSystemLib.db.secureSetting> putNewAsync(passSystemLib.db.secureSetting inc, string authString)
                {
                    using HttpClient cl = new HttpClient();
                    // inc?.ToString() adds the text of inc to the path. secureSetting does not
                    // override ToString, so this is its full type name
                    // passSystemLib.db.secureSetting, or nothing when inc is null. The record
                    // itself travels as the JSON body.
                    var query = globalConst.apiSrvCurrent() + "/api/secureSetting/new/"+ inc?.ToString() + "," + authString;
                    // Unlike the getData methods there is no try/catch here, so network and JSON
                    // errors reach the caller as exceptions.
                    using var responseMessage = await cl.PostAsJsonAsync(query, inc);

                    using (HttpContent cont = responseMessage.Content)
                    {
                        string data = await cont.ReadAsStringAsync();

                        if (data != null)
                        {
                            // The server's reply is returned as a new object rather than inc, so
                            // any values the server fills in appear only in the returned object.
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.secureSetting>(data);
                        }
                    }

                    return null;
                }

                public static async Task<passSystemLib.db.secureSetting> putModifyAsync(passSystemLib.db.secureSetting inc, string authString)
                {
                    using HttpClient cl = new HttpClient();
                    // Same URL shape as putNewAsync, but under /modify/ and sent with PUT.
                    var query = globalConst.apiSrvCurrent() + "/api/secureSetting/modify/"+ inc?.ToString() + "," + authString;
                    var responseMessage = await cl.PutAsJsonAsync(query, inc);

                    using (HttpContent cont = responseMessage.Content)
                    {
                        string data = await cont.ReadAsStringAsync();

                        if (data != null)
                        {
                            return Newtonsoft.Json.JsonConvert.DeserializeObject<passSystemLib.db.secureSetting>(data);
                        }
                    }

                    return null;
                }
            }
        }
    }
}
