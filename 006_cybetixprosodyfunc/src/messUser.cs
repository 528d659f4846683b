/*
 * Wraps a backend REST API for user records and one local database insert. Each getData, putData
 * and delete method first asks globalConst.apiSrvCurrent for a base address, appends a route plus
 * path arguments and authString joined by commas, sends the request on one shared HttpClient and
 * deserializes the response body with Newtonsoft.Json into db.messUser or a list of them. add
 * writes a record straight to the database through a model context, and the dataGridView classes
 * are flat row types whose DisplayName attributes supply column headers.
 */
using System.ComponentModel;
using System.Net.Http.Json;
using Newtonsoft.Json;
using cybetix.prosody.db;

namespace cybetix.prosody.func;

public class messUser
{
    /// <summary>
    /// Every HTTP call in the nested classes goes through the one static HttpClient below, so
    /// connections are reused between requests.
    /// </summary>
    public class api
    {
        private static readonly HttpClient sharedHttpClient = new HttpClient();

        public class getData
        {
            /// <summary>
            /// Builds base + /api/messUser/byId/ + id + "," + authString, so id 42 with auth abc
            /// gives .../byId/42,abc. The body is deserialized whatever the status code; exceptions
            /// from the request or JSON parsing are printed to the console and null is returned.
            /// </summary>
            public static async Task<db.messUser?> byId(long id, string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/byId/" + 
                                      id.ToString() + "," + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            // An empty body deserializes to null.
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.messUser>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }

            /// <summary>
            /// Same flow as byId; the login goes into the path exactly as given, without URL
            /// encoding, before the comma and authString.
            /// </summary>
            public static async Task<db.messUser?> byLogin(string login, string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/byLogin/" + 
                                   login + "," + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.messUser>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;
            }

            /// <summary>
            /// The route takes only authString; returns the deserialized list, or null after an
            /// empty body or a caught exception.
            /// </summary>
            public static async Task<List<db.messUser>?> all(string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/all/" + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.messUser>>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }

            /// <summary>
            /// Same flow as all, on the allInGAL route.
            /// </summary>
            public static async Task<List<db.messUser>?> allInGAL(string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/allInGAL/" + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.messUser>>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }

            /// <summary>
            /// Same flow as all, on the allNotRegistered route.
            /// </summary>
            public static async Task<List<db.messUser>?> allNotRegistered(string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/allNotRegistered/" + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.messUser>>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }

            /// <summary>
            /// Same flow as all; how many rows come back is decided by the server route.
            /// </summary>
            public static async Task<List<db.messUser>?> take100(string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/take100/" + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.messUser>>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }
            
            /// <summary>
            /// takeCount goes into the path before the comma, so 25 with abc gives .../take/25,abc;
            /// there is no range check here, so zero or negative values are passed on unchanged.
            /// </summary>
            public static async Task<List<db.messUser>?> take(int takeCount, string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/take/" + 
                                   takeCount.ToString() + "," + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.messUser>>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }

            /// <summary>
            /// value goes into the path before the comma; the selection is made on the server, with
            /// the same error handling as byId.
            /// </summary>
            public static async Task<List<db.messUser>?> byAssignments(long value, string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/byAssignments/" + 
                                   value.ToString() + "," + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.messUser>>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }

            /// <summary>
            /// Same pattern as byAssignments on the byUser route.
            /// </summary>
            public static async Task<List<db.messUser>?> byUser(long value, string authString)
            {
                string calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/byUser/" + 
                                   value.ToString() + "," + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.GetAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.messUser>>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }
        }

        /// <summary>
        /// Unlike getData, these methods have no try/catch, so request and JSON errors reach the
        /// caller.
        /// </summary>
        public class putData
        {
            /// <summary>
            /// The record's ToString() text is placed in the URL before authString, and the record
            /// itself is posted as a JSON body serialized by System.Net.Http.Json, while the reply
            /// is read with Newtonsoft; a null inc leaves an empty URL segment and posts null.
            /// </summary>
            public static async Task<db.messUser?> putNewAsync(db.messUser inc, string authString)
            {
                var urlString = globalConst.apiSrvCurrent() + "/api/messUser/new/" + inc?.ToString() + "," + authString;
                
                using HttpResponseMessage response = await sharedHttpClient.PostAsJsonAsync<db.messUser?>(urlString, inc);
                using (HttpContent content = response.Content)
                {
                    var data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<db.messUser>(data);
                    }
                }

                return null;                
            }
            
            /// <summary>
            /// Same as putNewAsync but issues a PUT to the modify route.
            /// </summary>
            public static async Task<db.messUser?> putModifyAsync(db.messUser inc,  string authString)
            {
                var urlString = globalConst.apiSrvCurrent() + "/api/messUser/modify/" + inc?.ToString() + "," + authString;
                
                using HttpResponseMessage response = await sharedHttpClient.PutAsJsonAsync<db.messUser?>(urlString, inc);
                using (HttpContent content = response.Content)
                {
                    var data = await content.ReadAsStringAsync();
                    if (data != null)
                    {
                        return JsonConvert.DeserializeObject<db.messUser>(data);
                    }
                }

                return null;                
            }
        }

        public class delete
        {
            /// <summary>
            /// Sends DELETE for the id and returns whatever record the server puts in the body, or
            /// null after an empty body or a caught exception.
            /// </summary>
            public static async Task<db.messUser?> init(long inc, string authString)
            {
                var calledUrl = globalConst.apiSrvCurrent() + "/api/messUser/delete/byId/" + 
                                inc.ToString() + "," + authString;
                
                try
                {
                    using (var res = await sharedHttpClient.DeleteAsync(calledUrl))
                    {
                        using (var content = res.Content)
                        {
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.messUser>(data);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception Hit------------");
                    System.Console.WriteLine(e);
                }

                return null;            
            }            
        }
    }

    public class add
    {
        /// <summary>
        /// Adds the record to a new model context and saves it; the same instance that was passed
        /// in is returned, the context is disposed when the method ends, and errors from
        /// SaveChangesAsync reach the caller.
        /// </summary>
        public static async Task<db.messUser?> initAsync(db.messUser inc)
        {
            using var context = new model();

            context.messUsers.Add(inc);
            await context.SaveChangesAsync();

            return inc;
        }
    }

    public class dataGridView
    {
        /// <summary>
        /// Row shape for a user grid; the DisplayName headers read number, full name and login.
        /// </summary>
        public class main
        {
            [DisplayName("№")]
            public long Id { get; set; }
            [DisplayName("ФИО")]
            public string name { set; get; }
            [DisplayName("Логин")]
            public string login { set; get; }            
        }

        /// <summary>
        /// Row shape for a photo report grid; the DisplayName headers read number, photo type,
        /// order, counterparty and photo upload date.
        /// </summary>
        public class report
        {
            [DisplayName("№")]
            public long Id { get; set; }
            [DisplayName("Тип фото")]
            public string type { set; get; }
            [DisplayName("Заказ")]
            public string manOrder { set; get; }
            [DisplayName("Конграгент")]
            public string contragent { set; get; }
            [DisplayName("Дата загрузки фото")]
            public DateTime dt { set; get; }            
        }        
    }


    public class comboBox
    {
    }
}
