/*
 * Calls the web service for site records and turns its JSON replies into db.@object values. Every
 * method builds its URL from globalConst.apiSrvCurrent(), a fixed route and the id or value joined
 * to authString by a comma. It sends one request through a shared HttpClient and deserializes the
 * response body with Newtonsoft.Json. getData and delete catch every exception, print it and
 * return null, while putData lets exceptions reach the caller. The comboBox class reads its lists
 * through getData.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.tools;
using cybetix.tools.cB;
using passSystemLib.db;
using System.Net.Http.Json;

namespace passSystemLib.func;

public partial class object_
{
    public class api
    {
        // One HttpClient is shared by every method and reused across calls.
        private static readonly HttpClient sharedHttpClient = new HttpClient();

        public class getData
        {
            public static async Task<passSystemLib.db.@object?> byId(long id, string authString)
            {
                // For example, id 42 and authString "abc" give apiSrvCurrent() +
                // "/api/object/byId/42,abc"; the auth string travels in the path after a comma,
                // not in a header.
                var url = globalConst.apiSrvCurrent() + "/api/object/byId/" + id + "," + authString;
                try
                {
                    // The status code is never checked, so the body of an error response goes to
                    // the deserializer like a success body; if it does not parse as an object, the
                    // exception lands in the catch below.
                    using (var response = await sharedHttpClient.GetAsync(url))
                    {
                        using (HttpContent content = response.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<passSystemLib.db.@object>(data);
                            }
                        }
                    }
                }
                catch (Exception Error)
                {
                    // A network, HTTP or JSON failure is only written to the console; the caller
                    // sees just the null returned after the block.
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(Error);
                }
                return null;
            }

            public static async Task<List<passSystemLib.db.@object>?> all(string authString)
            {
                // The list routes carry only the auth string, so the server alone decides which
                // rows come back.
                var url = globalConst.apiSrvCurrent() + "/api/object/all/" + authString;
                try
                {
                    using (var response = await sharedHttpClient.GetAsync(url))
                    {
                        using (HttpContent content = response.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<passSystemLib.db.@object>>(data);
                            }
                        }
                    }
                }
                catch (Exception Error)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(Error);
                }
                return null;
            }

            public static async Task<List<passSystemLib.db.@object>?> take100(string authString)
            {
                // This method uses the same request, parse and error flow as all; only the route
                // segment differs.
                var url = globalConst.apiSrvCurrent() + "/api/object/take100/" + authString;
                try
                {
                    using (var response = await sharedHttpClient.GetAsync(url))
                    {
                        using (HttpContent content = response.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<passSystemLib.db.@object>>(data);
                            }
                        }
                    }
                }
                catch (Exception Error)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(Error);
                }
                return null;
            }

            public static async Task<List<passSystemLib.db.@object>?> byClientId(long value, string authString)
            {
                // value is the client id, so value 7 with "abc" makes the path end in
                // "/byClientId/7,abc".
                var url = globalConst.apiSrvCurrent() + "/api/object/byClientId/" + value + "," + authString;
                try
                {
                    using (var response = await sharedHttpClient.GetAsync(url))
                    {
                        using (HttpContent content = response.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<passSystemLib.db.@object>>(data);
                            }
                        }
                    }
                }
                catch (Exception Error)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(Error);
                }
                return null;
            }
        }

        public class putData
        {
            public static async Task<passSystemLib.db.@object?> putNewAsync(passSystemLib.db.@object inc, string authString)
            {
                // Concatenating inc calls its ToString(), so what lands in the path depends on how
                // the object type formats itself. The same object is also sent as the JSON body,
                // serialized by System.Net.Http.Json, while the reply is read with Newtonsoft.
                String url = globalConst.apiSrvCurrent() + "/api/object/new/" + inc + "," + authString;
                // Unlike the get and delete methods there is no try block here, so a network or
                // JSON failure reaches the caller as an exception.
                var response = await sharedHttpClient.PostAsJsonAsync(url, inc);
                using (HttpContent content = response.Content)
                {
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<passSystemLib.db.@object>(data);
                    }
                }
                return null;
            }


            public static async Task<passSystemLib.db.@object?> putModifyAsync(passSystemLib.db.@object inc, string authString)
            {
                String url = globalConst.apiSrvCurrent() + "/api/object/modify/" + inc + "," + authString;
                // This follows putNewAsync but sends PUT to the modify route; the result is a new
                // object parsed from the server's reply, not inc itself.
                var response = await sharedHttpClient.PutAsJsonAsync(url, inc);
                using (HttpContent content = response.Content)
                {
                    string data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<passSystemLib.db.@object>(data);
                    }
                }
                return null;

            }
        }

        public class delete
        {
            public static async Task<passSystemLib.db.@object?> init(long inc, string authString)
            {
                // The id goes into the path after "delete/byId/", so id 42 with "abc" ends in
                // "/api/object/delete/byId/42,abc"; the reply body is parsed as an object.
                String url = globalConst.apiSrvCurrent() + "/api/object/delete/byId/" + inc + "," + authString;
                try
                {
                    using (var response = await sharedHttpClient.DeleteAsync(url))
                    {
                        using (HttpContent content = response.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if(data != null){
                                return JsonConvert.DeserializeObject<passSystemLib.db.@object>(data);
                            }
                            
                        }

                    }
                }
                catch (Exception Error)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(Error);
                }
                return null;
            }
        }
    }
}
