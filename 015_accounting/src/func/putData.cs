/*
 * Sends a bill to the web service, as a new record with POST or as a change with PUT, and returns
 * the bill the service replies with, or null on an error status. Both methods put the bill in the
 * JSON body and also append its ToString() text and authString to the route, joined by a comma.
 * Neither catches exceptions, so network and parse errors reach the caller, unlike the getData and
 * delete methods.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using cybetix.client.func;

namespace accounting.func
{
    public partial class billToPay
    {
        public partial class api
        {
            public class putData
            {
                public static async Task<accounting.db.billToPay?> putNewAsync(accounting.db.billToPay inc, string authString)
                {
                    using var client = new HttpClient();
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/new/" + inc + "," + authString;
                    // PostAsJsonAsync serializes inc with System.Text.Json, while the reply is
                    // parsed with Newtonsoft.Json.
                    var response = await client.PostAsJsonAsync(q, inc);
                    if (!response.IsSuccessStatusCode) return null;
                    using (HttpContent content = response.Content)
                    {
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<accounting.db.billToPay>(obj);
                    }
                    return null;
                }
                public static async Task<accounting.db.billToPay?> putModifyAsync(accounting.db.billToPay inc, string authString)
                {
                    using var client = new HttpClient();
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/modify/" + inc + "," + authString;
                    var response = await client.PutAsJsonAsync(q, inc);
                    if (!response.IsSuccessStatusCode) return null;
                    using (HttpContent content = response.Content)
                    {
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<accounting.db.billToPay>(obj);
                    }
                    return null;
                }
            }
        }
    }
}
