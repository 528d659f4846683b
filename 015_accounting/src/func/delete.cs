/*
 * Deletes one bill by key through the web service with an HTTP DELETE and returns whatever bill
 * the reply body holds.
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
            public class delete
            {
                public static async Task<accounting.db.billToPay?> init(long inc, string authString)
                {
                    using var client = new HttpClient();
                    // The key and authString are joined by a comma in the path, so key 7 requests
                    // .../delete/byId/7,token.
                    string q = globalConst.apiSrvCurrent() + "/api/accounting/billToPay/delete/byId/" + inc + "," + authString;
                    try
                    {
                        using HttpResponseMessage response = await client.DeleteAsync(q);
                        using HttpContent content = response.Content;
                        var obj = await content.ReadAsStringAsync();
                        if (obj != null) return JsonConvert.DeserializeObject<accounting.db.billToPay>(obj);
                    }
                    catch (Exception er)
                    {
                        // Any failure is logged to the console and the method returns null, the
                        // same null it gives for an empty reply.
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(er);
                    }
                    return null;
                }
            }
        }
    }
}
