/*
 * Wraps a remote user API and a local Entity Framework database behind nested static classes.
 * api.getData sends GET requests built from the awaited base address from
 * globalConst.apiSrvCurrent, a route and the caller's authString, then parses the reply body with
 * Newtonsoft.Json into one record or a list. Any failure there is logged to the console and
 * returned as null. api.putData and api.delete send POST, PUT and DELETE requests the same way,
 * while add and load go to clientModel directly. Three static fields hold shared form state, and
 * dataGridView gives the row shapes for user grids.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;
using cybetix.client.db;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using pLib;


namespace cybetix.client.func;



/// <summary>
/// Serves only as a container: all work is in static members and nested classes, so no instance is
/// needed to call any of them.
/// </summary>
public class clientUser
{
    public clientUser() {}
    /// <summary>
    /// The record type is fully qualified because the enclosing class is also named clientUser, so
    /// the bare name would mean this helper class. The field is static and shared by every caller
    /// in the process, and it starts as an empty record rather than null, so readers can use it
    /// before anything is chosen.
    /// </summary>
    public static cybetix.client.db.clientUser dataFromSelector = new cybetix.client.db.clientUser();
    /// <summary>
    /// Same sharing rule as dataFromSelector: one record for the whole process, empty until
    /// something assigns it.
    /// </summary>
    public static cybetix.client.db.clientUser dataToEditForm = new cybetix.client.db.clientUser();
    /// <summary>
    /// A flag for the whole process that starts false; nothing in this class reads or changes it.
    /// </summary>
    public static bool allowToEditDataAtEditForm = false;
    //******************************************************************
    public class api
    {
        public api() {}
        //******************************************************************
        public class getData
        {
            /// <summary>
            /// Fetches the user that matches authString from the auth route, e.g. authString "abc"
            /// gives base + "/api/auth/abc". The string goes into the path as given, so it must
            /// hold nothing with special meaning in a URL path.
            /// </summary>
            public static async Task<cybetix.client.db.clientUser?> forAuth(string authString)
            {
                //------------------------------------------
                string url  = await pLib.globalConst.apiSrvCurrent(true) + "/api/auth/" + authString;
                // Network, read and parse steps all sit inside this try, so the method does not
                // throw for them and reports failure only as null.
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        // The status code is not checked, so the body of any reply, success or
                        // error, goes on to the parser. A body that is not a user object makes
                        // DeserializeObject throw into the catch.
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            // A body that is JSON null yields null here, which falls through to
                            // the final return null.
                            var responseItem = JsonConvert.DeserializeObject<cybetix.client.db.clientUser>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------                    
                }
                catch (Exception e)
                {
                    // The exception is only written to standard output, so the caller gets the
                    // same null for a failed request as for a missing user.
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            } 

            //******************************************************************
            public static async Task<List<cybetix.client.db.clientUser>?> getAll(string authString)
            {
                //------------------------------------------
                string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/" + authString;
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            var responseItem = JsonConvert.DeserializeObject<List<cybetix.client.db.clientUser>>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------  
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            } 

            //******************************************************************
            public static async Task<List<cybetix.client.db.clientUser>?> getAllEnabled(string authString)
            {
                //------------------------------------------
                string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/all/enabled/" + authString;
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            var responseItem = JsonConvert.DeserializeObject<List<cybetix.client.db.clientUser>>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------  
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            } 
            //******************************************************************
            public static async Task<cybetix.client.db.clientUser?> getClientUser(long Id, string authString)
            {
                //------------------------------------------
                string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/" + Id.ToString() + "," + authString;
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            var responseItem = JsonConvert.DeserializeObject<cybetix.client.db.clientUser>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------                    
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }
            //******************************************************************
            public static async Task<List<cybetix.client.db.clientUser>?> byClientId(long Id, string authString)
            {
                //------------------------------------------
                string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/byClientId/" + Id.ToString() + "," + authString;
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            var responseItem = JsonConvert.DeserializeObject<List<cybetix.client.db.clientUser>>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------                    
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            } 
              //******************************************************************
            public static async Task<List<cybetix.client.db.clientUser>?> byClientIdEnabled(long Id, string authString)
            {
                //------------------------------------------
                string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/byClientId/enabled/" + Id.ToString() + "," + authString;
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            var responseItem = JsonConvert.DeserializeObject<List<cybetix.client.db.clientUser>>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------                    
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            } 
           //******************************************************************
            public static async Task<cybetix.client.db.clientUser?> byTelegramChatId(long Id, string authString)
            {
                //------------------------------------------
                string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/byTelegramChatId/" + Id.ToString() + "," + authString;
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            var responseItem = JsonConvert.DeserializeObject<cybetix.client.db.clientUser>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------                    
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }

              //******************************************************************
            public static async Task<cybetix.client.db.clientUser?> byEmail(string email, string authString)
            {
                //------------------------------------------
                string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/byEmail/" + email + "," + authString;
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            var responseItem = JsonConvert.DeserializeObject<cybetix.client.db.clientUser>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------                    
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }
              //******************************************************************
            public static async Task<cybetix.client.db.clientUser?> byEncryptedPasswordAndEmail(string email, string password, string authString)
            {
                //------------------------------------------
                string url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/byEncryptedPasswordAndEmail/" + authString + "?email=" + Uri.EscapeDataString(email ?? "") + "&password=" + Uri.EscapeDataString(password ?? "");
                try
                {
                    //------------------------------------------
                        var client   = new HttpClient();
                        using var response = await client.GetAsync(url);
                        using var content = response.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            var responseItem = JsonConvert.DeserializeObject<cybetix.client.db.clientUser>(data);
                            if (responseItem != null)
                            {
                                return responseItem;
                            }
                        }
                    //------------------------------------------                    
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                return null;
            }
        } //End getData
        //******************************************************************
        public class putData    
        {
            /// <summary>
            /// Creates a user remotely by POSTing inc and returns the record the server sends back,
            /// or null when the server answers with an error status.
            /// Unlike getData there is no try/catch, so network errors and unparseable bodies throw
            /// to the caller instead of giving null.
            /// </summary>
            public static async Task<cybetix.client.db.clientUser?> putNewAsync(cybetix.client.db.clientUser inc, string authString)
            {
                HttpClient client  = new HttpClient();

                // The path segment before the comma is whatever inc.ToString() returns, or empty
                // when inc is null; authString follows the comma.
                string url  = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/new/" + inc?.ToString() + "," + authString;
                // The request body is written by System.Net.Http.Json, but the reply is read by
                // Newtonsoft.Json, so property names must round-trip through both serializers.
                var response = await client.PostAsJsonAsync(url, inc);
                using var content = response.Content;
                var data = await content.ReadAsStringAsync();
                // An error reply is not handed to the deserializer: it gives null.
                if (response.IsSuccessStatusCode && data != null)
                {
                    var responseItem = JsonConvert.DeserializeObject<cybetix.client.db.clientUser>(data);
                    return responseItem;
                }
                return null;

            }
            //******************************************************************
            public static async Task<cybetix.client.db.clientUser?> putModifyAsync(cybetix.client.db.clientUser inc, string authString)
            {
                HttpClient client  = new HttpClient();

                string url  = await pLib.globalConst.apiSrvCurrent(true)+ "/api/clientUser/modify/" + inc?.ToString() + "," + authString;
                var response = await client.PutAsJsonAsync(url, inc);
                using var content = response.Content;
                var data = await content.ReadAsStringAsync();
                if (data != null)
                {
                    var responseItem = JsonConvert.DeserializeObject<cybetix.client.db.clientUser>(data);
                    return responseItem;
                }
                return null;

            }
        } //End putData
        //******************************************************************
        public class delete
        {
            /// <summary>
            /// Deletes the user with id inc by sending DELETE to
            /// "/api/clientUser/byId/{inc},{authString}" and returns whatever record the server
            /// puts in the reply body. Unlike the put methods, failures are caught, logged and
            /// turned into null.
            /// </summary>
            public static async Task<cybetix.client.db.clientUser?> init(long inc, string authString)
            {
                HttpClient client  = new HttpClient();

                string url  = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientUser/byId/" + inc.ToString() + "," + authString;
                try
                {
                    // The nested using blocks release the content and the response when the method
                    // leaves them, including through the early return inside.
                    using (var response = await client.DeleteAsync(url))
                    {
                        using (var content = response.Content)
                        {
                            //-------------------------------------------------------------
                            var data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                var responseItem = JsonConvert.DeserializeObject<cybetix.client.db.clientUser>(data);
                                return responseItem;
                            }
                            //-------------------------------------------------------------
                        }//using content
                    } //using response
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception Hit------------");
                    Console.WriteLine(e);
                }
                //------------------------------------------------------------            
                return null;
            }
        }  //End delete
    } //End api
    //******************************************************************
    public class add
    {
        /// <summary>
        /// Adds inc to a new clientModel through the collection initializer, which calls Add on
        /// clientUsers and marks the entity for insertion. SaveChangesAsync then writes it and
        /// fills any key generated by the store back into inc. Database exceptions reach the
        /// caller.
        /// </summary>
        public static async Task initAsync(cybetix.client.db.clientUser inc)
        {
            var db = new clientModel() { clientUsers = { inc } };
            await db.SaveChangesAsync();
        }
    }
    //******************************************************************
    public class load
    {
        
        /// <summary>
        /// Runs a blocking query on a new context and returns the first user with the given Id, or
        /// null when none matches. Outside code can reach it only through byIdAsync.
        /// </summary>
        private static cybetix.client.db.clientUser? byId( long inc )
        {
            var db = new clientModel();
            var item = (
                            from  w in db.clientUsers   
                            where w.Id == inc 
                            select w
                        ).FirstOrDefault();

            return item;
        }
        //******************************************************************
        public static async Task<cybetix.client.db.clientUser?> byIdAsync( long inc ) 
        {
            // Task.Run moves the blocking query onto a thread-pool thread, so the awaiting caller
            // is not held while it runs.
            return await Task.Run(() => byId(inc));
        }
        //******************************************************************
        public static async Task<cybetix.client.db.clientUser?> clientUserByEncryptedPasswordAndEmailAsync(string email, string password) 
        {
                // Returns the first local user whose stored password1 equals password and whose
                // email equals email, or null if none does. The comparison is plain equality
                // inside the query, so password must already be in the same form as the stored
                // value; nothing here transforms it.
                var db = new clientModel();
                cybetix.client.db.clientUser? dat =  await (
                                                        from   w in db.clientUsers 
                                                        where  w.password1 == password && 
                                                               w.email == email
                                                        select w
                                                     ).FirstOrDefaultAsync();

                return dat;
        }
    } //End load
    //******************************************************************
    public class dataGridView
    {
        public dataGridView() {}
        //----------------------------------
        public class all
        {
            /// <summary>
            /// DisplayName gives the column caption shown by grids that read DisplayNameAttribute
            /// instead of the property name. This short form holds only Id and name.
            /// </summary>
            [DisplayName("№")]
            public long    Id    { get; set; }
            [DisplayName("Имя")]
            public string? name { get; set; }      // user name
        }
        //******************************************************************
        public class selector
        {
            /// <summary>
            /// The selector form adds email to Id and name, each with its own DisplayName caption,
            /// so a user can be picked by address as well as by name.
            /// </summary>
            [DisplayName("№")]
            public long    Id    { get; set; }
            [DisplayName("Почта")]
            public string? email   { get; set; }   // work e-mail
            [DisplayName("Имя")]
            public string? name    { get; set; }   // user name
        }
    } //end dataGridView
} //end namespace
