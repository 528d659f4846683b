/*
 * Fetches bills awaiting payment from the web service as JSON and turns them into
 * accounting.db.billToPay objects, one request per call. Every method builds its URL from
 * globalConst.apiSrvCurrent(), a fixed route and its arguments, joined by a comma to authString.
 * It then sends a GET through a fresh HttpClient and deserializes the body with Newtonsoft.Json.
 * The methods share no state and may be called in any order. Each one catches any exception,
 * writes it to the console and returns null, so callers of the list methods must also check for
 * null before iterating.
 */
using cybetix.client.func;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace accounting.func
{
    public partial class billToPay
    {
        public partial class api
        {
            public class getData
            {
                /// <summary>
                /// Returns the single bill with the given key; the path is byId/{id},{authString},
                /// so id 42 with auth "token" requests .../byId/42,token.
                /// </summary>
                public static async Task<accounting.db.billToPay?> byId(long id, string authString)
                {
                    string apiUrl = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/byId/" + id.ToString() + "," + authString;
                    try
                    {
                        // The client, response and content are disposed when the try block ends,
                        // after the body has been read and parsed.
                        using var client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(apiUrl);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        // Newtonsoft.Json returns null for an empty body, so an empty reply also
                        // ends as null; malformed JSON throws and is caught below.
                        if (obj != null) return JsonConvert.DeserializeObject<accounting.db.billToPay>(obj);
                    }
                    catch (Exception er)
                    {
                        // Failures of the request, the read or the parsing all end here; the
                        // exception is only logged, not rethrown.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    // Reached after a caught exception; null tells the caller that no bill could
                    // be obtained.
                    return null;
                }
                /// <summary>
                /// Same as byId, but looks the bill up by its number; the string goes into the path
                /// as given, joined to authString by a comma.
                /// </summary>
                public static async Task<accounting.db.billToPay?> byNumber(string id, string authString)
                {
                    string apiUrl = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/byNumber/" + id + "," + authString;
                    try
                    {
                        using var client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(apiUrl);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<accounting.db.billToPay>(obj);
                    }
                    catch (Exception er)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    return null;
                }
                /// <summary>
                /// Fetches every bill; this route takes authString alone, with no comma-separated
                /// argument.
                /// </summary>
                public static async Task<List<accounting.db.billToPay>> all(string authString)
                {
                    string apiUrl = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/all/" + authString;
                    try
                    {
                        using var client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(apiUrl);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        // Any failure leaves null, and comboBox.allProjects iterates this result
                        // directly, so there a null turns into a caught exception and a null list.
                        if (obj != null) return JsonConvert.DeserializeObject<List<accounting.db.billToPay>>(obj);
                    }
                    catch (Exception er)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    return null;
                }
                public static async Task<List<accounting.db.billToPay>> allActive(string authString)
                {
                    string apiUrl = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/allActive/" + authString;
                    try
                    {
                        using var client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(apiUrl);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<List<accounting.db.billToPay>>(obj);
                    }
                    catch (Exception er)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    return null;
                }
                /// <summary>
                /// The route name matches load.allInWork, which reads the bills that are neither
                /// disabled nor paid straight from the database instead of through the service.
                /// </summary>
                public static async Task<List<accounting.db.billToPay>> allInWork(string authString)
                {
                    string apiUrl = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/allInWork/" + authString;
                    try
                    {
                        using var client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(apiUrl);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<List<accounting.db.billToPay>>(obj);
                    }
                    catch (Exception er)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    return null;
                }
                /// <summary>
                /// The count is fixed in this route, while take below passes it as an argument.
                /// </summary>
                public static async Task<List<accounting.db.billToPay>> take100(string authString)
                {
                    string apiUrl = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/take100/" + authString;
                    try
                    {
                        using var client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(apiUrl);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<List<accounting.db.billToPay>>(obj);
                    }
                    catch (Exception er)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    return null;
                }
                /// <summary>
                /// takeCount goes into the path before the comma, so take(25, "token") requests
                /// .../take/25,token; the database counterpart load.take returns the newest
                /// takeCount bills by descending Id.
                /// </summary>
                public static async Task<List<accounting.db.billToPay>> take(int takeCount, string authString)
                {
                    string apiUrl = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/take/" + takeCount.ToString() + "," + authString;
                    try
                    {
                        using var client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(apiUrl);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<List<accounting.db.billToPay>>(obj);
                    }
                    catch (Exception er)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    return null;
                }
                /// <summary>
                /// Lists the bills of one client; its route sits under all/byClient, and
                /// comboBox.allContragent builds its counterparty list from this result.
                /// </summary>
                public static async Task<List<accounting.db.billToPay>> byClient(long value, string authString)
                {
                    string apiUrl = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/all/byClient/" + value.ToString() + "," + authString;
                    try
                    {
                        using var client = new HttpClient();
                        using HttpResponseMessage response = await client.GetAsync(apiUrl);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<List<accounting.db.billToPay>>(obj);
                    }
                    catch (Exception er)
                    {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    // null marks failure; an empty list only comes from an empty JSON array in the
                    // reply.
                    return null;
                }
            }
        }
    }
}
