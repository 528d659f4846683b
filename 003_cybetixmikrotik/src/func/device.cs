/*
 * Device records through the REST back end, in the shape of the other api classes.
 */
using System.Net.Http.Json;
using Newtonsoft.Json;

namespace cybetix.mikrotik.func
{
    /// <summary>
    /// Sends a changed device record to the REST back end with a PUT and returns the record the
    /// server sends back, parsed with Newtonsoft.Json. The server address comes from
    /// globalConst.apiSrvCurrent, and the nested api.putData class holds this one call.
    /// </summary>
    public class device
    {
        public class api
        {
            public class putData
            {
                public static async Task<db.device?> putModifyAsync(db.device inc, string authString)
                {
                    var client = new HttpClient();

                    // The last path segment holds the record's ToString text and the auth string,
                    // joined by a comma.
                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/device/modify/" + inc?.ToString() + "," + authString;
                    var response = await client.PutAsJsonAsync(baseUrl, inc);
                    using (HttpContent content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            // A reply of {} parses to a device with default fields, not to null.
                            return JsonConvert.DeserializeObject<db.device>(data)!;
                        }
                    }
                    return null;
                }
            }
        }
    }
}
