/*
 * Talks to a remote web service and the local database about router interface-list records, and
 * turns router command output into port fields. Every remote call first awaits
 * globalConst.apiSrvCurrent() for the base address. It then appends a route and packs the
 * arguments, ending with the auth string, into one comma-separated path segment. Read calls catch
 * every failure and return null. Create and update calls send the record as JSON and let
 * exceptions reach the caller. The drop-down builder reads from the all call, and the grid classes
 * only carry column headers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using cybetix.mikrotik.db;
using cybetix.mikrotik.func;
using System;
using System.ComponentModel;
using cybetix.tools;

namespace cybetix.mikrotik.func
{
    public class interfaceList
    {
        /// <summary>
        /// Fills the eight out values from one split line by finding each known keyword and taking
        /// the word right after it. For example, ["name","ether1","running","true"] gives etherName
        /// "ether1", etherRunning "true", and "" for the other six. Keywords are matched exactly
        /// and are case-sensitive. A field whose keyword is absent stays "". It is not null.
        /// </summary>
        public static void portFill(string[] lineWords, out string etherName, out string etherMacAddress, out string etherAutoNegotation, out string etherAdvertise, out string etherFullDuplex, out string etherRunning, out string etherDisabled, out string etherComment)
        {
            etherName = "";
            etherMacAddress = "";
            etherAutoNegotation = "";
            etherAdvertise = "";
            etherFullDuplex = "";
            etherRunning = "";
            etherDisabled = "";
            etherComment = "";

            // Every word that has a word after it is tested against all eight keywords, and
            // nothing stops at the first match. If a keyword appears twice, the later value wins.
            for (int q = 0; q < lineWords.Length - 1; q++)
            {
                if (lineWords[q] == "name")
                {
                    etherName = lineWords[q + 1];
                }
                if (lineWords[q] == "mac-address")
                {
                    etherMacAddress = lineWords[q + 1];
                }
                if (lineWords[q] == "auto-negotiation")
                {
                    etherAutoNegotation = lineWords[q + 1];
                }
                if (lineWords[q] == "advertise")
                {
                    etherAdvertise = lineWords[q + 1];
                }
                if (lineWords[q] == "full-duplex")
                {
                    etherFullDuplex = lineWords[q + 1];
                }
                if (lineWords[q] == "running")
                {
                    etherRunning = lineWords[q + 1];
                }
                if (lineWords[q] == "disabled")
                {
                    etherDisabled = lineWords[q + 1];
                }
                if (lineWords[q] == "comment")
                {
                    etherComment = lineWords[q + 1];
                }
            }
        }

        #region api
        public class api
        {
            public class getData
            {
                /// <summary>
                /// Fetches every interface-list record; the auth string is the last path segment.
                /// The body text goes straight to Newtonsoft deserialization. The status code is
                /// not read, so an error body that isn't a JSON array throws and ends in the catch,
                /// which returns null.
                /// </summary>
                public static async Task<List<db.interfaceList>?> all(string authString)
                {
                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/interfaceList/all/" + authString;
                    try
                    {
                        HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.interfaceList>>(data)!;
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // The failure is only written to the console. The caller receives null and
                        // can't tell a network error from a bad body.
                        System.Console.WriteLine("Exception Hit------------");
                        System.Console.WriteLine(exception);
                    }
                    return null;
                }
                /// <summary>
                /// The id and auth string share one segment, joined by a comma. For example, id 7
                /// with token "t" requests ".../interfaceList/all/byClientId/7,t".
                /// </summary>
                public static async Task<List<db.interfaceList>?> byClientId(long id, string authString)
                {

                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/interfaceList/all/byClientId/" + id.ToString() + "," + authString;
                    try
                    {
                        HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.interfaceList>>(data)!;
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        System.Console.WriteLine("Exception Hit------------");
                        System.Console.WriteLine(exception);
                    }
                    return null;
                }
                /// <summary>
                /// Requests a single record, for example ".../interfaceList/byId/42,t" for id 42.
                /// The result is the deserialized object, or null on any failure.
                /// </summary>
                public static async Task<db.interfaceList?> byId(long id, string authString)
                {
                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/interfaceList/byId/" + id.ToString() + "," + authString;

                    try
                    {
                      
                        HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.interfaceList>(data)!;
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // Cuts authString.Length characters off the end of the URL, so the logged
                        // message has the path and id but not the token. If authString is null,
                        // nothing is cut; the concatenation added nothing for it either.
                        await log.init("pelnoTecConnector", "Ошибка: " + baseUrl.Substring(0, baseUrl.Length - (authString?.Length ?? 0)), 0, "");
                        System.Console.WriteLine("Exception Hit------------");
                        System.Console.WriteLine(exception);
                    }
                    return null;
                }
                /// <summary>
                /// Looks up one interface by device id and interface name, in the form
                /// ".../byEtherNameAndDeviceId/3,ether1,t". etherName is inserted as it stands, so
                /// a comma inside it would add another comma-separated value to the segment.
                /// </summary>
                public static async Task<db.interfaceList?> byEtherNameAndDeviceId(long deviceId, string etherName, string authString)
                {

                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/interfaceList/byEtherNameAndDeviceId/" + deviceId.ToString() + "," + etherName + "," + authString;
                    try
                    {
                        HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.interfaceList>(data)!;
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        await log.init("pelnoTecConnector", "Ошибка: " + baseUrl.Substring(0, baseUrl.Length - (authString?.Length ?? 0)), 0, "");
                        System.Console.WriteLine("Exception Hit------------");
                        System.Console.WriteLine(exception);
                    }
                    return null;
                }
                /// <summary>
                /// This route starts "/api/interfaceList/" and has no "mikrotik" segment, unlike
                /// the other interface-list reads.
                /// </summary>
                public static async Task<List<db.interfaceList>?> byDeviceId(long id, string authString)
                {
                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/interfaceList/byDeviceId/" + id.ToString() + "," + authString;
                    try
                    {
                        HttpClient httpClient = new HttpClient();
                        using (HttpResponseMessage res = await httpClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.interfaceList>>(data)!;
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        System.Console.WriteLine("Exception Hit------------");
                        System.Console.WriteLine(exception);
                    }
                    return null;
                }
            }
            public class putData
            {
                /// <summary>
                /// Posts the record as JSON with System.Net.Http.Json and reads the service's reply
                /// with Newtonsoft. The URL segment holds inc's ToString text, then a comma and the
                /// auth string. There is no try/catch, so network or parse exceptions reach the
                /// caller.
                /// </summary>
                public static async Task<db.interfaceList?> putNewAsync(db.interfaceList inc, string authString)
                {
                    var client = new HttpClient();

                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/interfaceList/new/" + inc?.ToString() + "," + authString;
                    var response = await client.PostAsJsonAsync(baseUrl, inc);
                    using (HttpContent content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.interfaceList>(data)!;
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Works the same way as putNewAsync, but sends an HTTP PUT to the "modify" route.
                /// The reply is read back as the stored record.
                /// </summary>
                public static async Task<db.interfaceList?> putModifyAsync(db.interfaceList inc, string authString)
                {
                    var client = new HttpClient();

                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/interfaceList/modify/" + inc?.ToString() + "," + authString;
                    var response = await client.PutAsJsonAsync(baseUrl, inc);
                    using (HttpContent content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.interfaceList>(data)!;
                        }
                    }
                    return null;
                }
            }
        }
        #endregion
        #region add
        public class add
        {
            /// <summary>
            /// Saves the record through a new model context, synchronously. Anything the record
            /// references that the context isn't tracking is added with it.
            /// </summary>
            public static void init(db.interfaceList inc)
            {
                using model db = new model();
                db.interfaceLists.Add(inc);
                db.SaveChanges();
            }
            public static async Task initAsync(db.interfaceList inc)
            {
                using model db = new model();
                // Clearing the device navigation before Add keeps EF Core from marking a
                // referenced device object as a new entity. SaveChangesAsync then inserts only
                // this record.
                inc.device = null;
                db.interfaceLists.Add(inc);
                await db.SaveChangesAsync();
            }
        }
        #endregion
        #region comboBox
        public class comboBoxs
        {
            /// <summary>
            /// Builds drop-down items from all records. Names are unique, sorted, and a blank entry
            /// comes first; for example, names ether2, ether1, ether2 give "", ether1, ether2. If
            /// the fetch returns null, the dereference throws, and that or any other exception
            /// gives null instead of a list.
            /// </summary>
            public static async Task<List<cB.ComboboxItem>> all(string authStr)
            {
                try
                {
                    List<cB.ComboboxItem> list = new List<cB.ComboboxItem>();

                    List<db.interfaceList>? dataList = await interfaceList.api.getData.all(authStr);
                    foreach (var item in dataList!)
                    {
                        // Skips a name already in the list, so each name keeps the Id of its first
                        // record.
                        var sameName = list.Where(w => w.Value == item.name);
                        if (sameName.Count() == 0)
                        {
                            cB.ComboboxItem newItem = new cB.ComboboxItem();
                            newItem.ID = item.Id;
                            newItem.Value = item.name!;
                            list.Add(newItem);
                        }
                    }
                    var sorted = from o in list
                                 orderby o.Value
                                 select o;
                    list = sorted.ToList();
                    // The blank item with ID "0" is inserted after sorting, so it always stays at
                    // index 0 and the list can start with no selection.
                    cB.ComboboxItem blankItem = new cB.ComboboxItem();
                    blankItem.ID = "0";
                    blankItem.Value = "";
                    list.Insert(0, blankItem);

                    return list;
                }
                catch (System.Exception)
                {
                    return null;
                }
            }
        }
        #endregion
        #region dgView
        /// <summary>
        /// These are display-only row shapes. The DisplayName attributes set the column headers
        /// that a bound grid shows.
        /// </summary>
        public class dgView
        {
            public class main
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("IP")]
                public string? IP { get; set; }
                [DisplayName("Серийный номер")]
                public string? serialNumber { get; set; }
                [DisplayName("Модель")]
                public string? model { get; set; }
                [DisplayName("CPU")]
                public string? cpu { get; set; }
                [DisplayName("Версия")]
                public string? version { get; set; }
                [DisplayName("Роутер")]
                public bool router { get; set; }
                [DisplayName("Заметка")]
                public string? note { get; set; }
            }
            /// <summary>
            /// A two-column row holding only the number and the identity.
            /// </summary>
            public class _short
            {
                [DisplayName("№")]
                public long Id { get; set; }
                [DisplayName("identity")]
                public string? identity { get; set; }
            }
        }
        #endregion
    }
}
