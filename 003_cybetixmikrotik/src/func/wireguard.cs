/*
 * Fetches, creates and updates router WireGuard records through the remote web service, and turns
 * router command output into port fields. Each remote call awaits globalConst.apiSrvCurrent() for
 * the base address. Its arguments and the auth string go into one comma-separated path segment.
 * The reads catch every failure and return null. The create and update calls send JSON and let
 * exceptions reach the caller. The grid classes only supply column headers.
 */
using System.Collections.Generic;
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
using System.Net.NetworkInformation;
using cybetix.tools;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace cybetix.mikrotik.func
{
    public class wireguard
    {
        /// <summary>
        /// Reads the same eight port keywords, in the same way, as the interface-list parser. Each
        /// field takes the word after its keyword, for example ["disabled","false"] sets
        /// etherDisabled to "false". Missing keywords leave "", and a repeated keyword keeps its
        /// last value.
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
                private static readonly HttpClient sharedClient = new HttpClient();

                /// <summary>
                /// Fetches every WireGuard record and deserializes the body with Newtonsoft without
                /// reading the status code. Any exception, such as a non-JSON body, is written to
                /// the console and turns into null.
                /// </summary>
                public static async Task<List<db.wireguard>?> all(string authString)
                {
                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/wireguard/all/" + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.wireguard>>(data)!;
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
                /// This route has no "mikrotik" segment. It asks for
                /// ".../api/wireguard/byDeviceId/5,t" for device 5, and the records come back as a
                /// list.
                /// </summary>
                public static async Task<List<db.wireguard>?> byDeviceId(long id, string authString)
                {
                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/wireguard/byDeviceId/" + id.ToString() + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<List<db.wireguard>>(data)!;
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
                /// Fetches one record by id, for example ".../wireguard/byId/9,t". On failure it
                /// logs and returns null.
                /// </summary>
                public static async Task<db.wireguard?> byId(long id, string authString)
                {
                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/wireguard/byId/" + id.ToString() + "," + authString;

                    try
                    {

                        using (HttpResponseMessage res = await sharedClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.wireguard>(data)!;
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // The log message is the URL with authString.Length characters removed
                        // from its end, so the token is left out. A null token removes nothing.
                        await log.init("pelnoTecConnector", "Ошибка: " + baseUrl.Substring(0, baseUrl.Length - (authString?.Length ?? 0)), 0, "");
                        System.Console.WriteLine("Exception Hit------------");
                        System.Console.WriteLine(exception);
                    }
                    return null;
                }
                /// <summary>
                /// Finds one record by device id and name. The name goes into the comma-separated
                /// segment without escaping, as in ".../3,wg0,t".
                /// </summary>
                public static async Task<db.wireguard?> byEtherNameAndDeviceId(long deviceId, string etherName, string authString)
                {

                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/wireguard/byEtherNameAndDeviceId/" + deviceId.ToString() + "," + etherName + "," + authString;
                    try
                    {
                        using (HttpResponseMessage res = await sharedClient.GetAsync(baseUrl))
                        using (HttpContent content = res.Content)
                        {
                            string data = await content.ReadAsStringAsync();
                            if (data != null)
                            {
                                return JsonConvert.DeserializeObject<db.wireguard>(data)!;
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
            }
            public class putData
            {
                /// <summary>
                /// POSTs the record as JSON. The URL holds inc's ToString text and the auth string.
                /// The reply body becomes the returned record. No exception is caught here.
                /// </summary>
                public static async Task<db.wireguard?> putNewAsync(db.wireguard inc, string authString)
                {
                    using var client = new HttpClient();

                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/wireguard/new/" + inc?.ToString() + "," + authString;
                    using var response = await client.PostAsJsonAsync(baseUrl, inc);
                    using (HttpContent content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.wireguard>(data)!;
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Same steps as putNewAsync, sent as an HTTP PUT to the "modify" route.
                /// </summary>
                public static async Task<db.wireguard?> putModifyAsync(db.wireguard inc, string authString)
                {
                    using var client = new HttpClient();

                    string baseUrl = await globalConst.apiSrvCurrent() + "/api/mikrotik/wireguard/modify/" + inc?.ToString() + "," + authString;
                    using var response = await client.PutAsJsonAsync(baseUrl, inc);
                    using (HttpContent content = response.Content)
                    {
                        string data = await content.ReadAsStringAsync();
                        if (data != null)
                        {
                            return JsonConvert.DeserializeObject<db.wireguard>(data)!;
                        }
                    }
                    return null;
                }
            }
        }
        #endregion        
        #region comboBox
        public class comboBoxs
        {
            public comboBoxs()
            {

            }
        }
        #endregion
        #region dgView
        /// <summary>
        /// Grid row shapes whose DisplayName attributes supply the column headers. _short shows
        /// only the number and the identity.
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
