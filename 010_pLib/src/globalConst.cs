/*
 * Holds process-wide mutable static settings in nested classes and chooses a base address for API
 * calls by probing health endpoints. apiSrvCurrent(true) probes the second auth server and falls
 * back to the first. The parameterless overload does the same with the two production servers, and
 * apiSrvCurrent(false) simply delegates to it. Both return an empty string when neither probe
 * succeeds, so callers must check for that. checkSettingsFile reads a number from the first line
 * of a settings file inside a program folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace pLib
{
    public class globalConst
    {
        public class loader
        {
            /// <summary>
            /// These are public static fields with no locking, so any caller in the process can
            /// overwrite them at any time.
            /// </summary>
            public static string progName = "";
            public static long progVersion = 0;
            /// <summary>
            /// args starts with two empty entries, so indexes 0 and 1 can be read before anything
            /// assigns the array.
            /// </summary>
            public static string[] args = new string[] { "", "" };
        }
        public class version
        {
            public static int backUpTool = 5;
            public static int owerp = 377;
            public static int itSupport = 90;
            public static int updater = 131;
            public static int nvrServer = 2;
        }
        public class serviceVuersion
        {
            /// <summary>
            /// Service versions are kept as dotted strings, unlike the int values in the version
            /// class.
            /// </summary>
            public static string versionMainProccServer = "2.2.1";
            public static string versionMailSystem = "0.7.1";
        }
        public class folders
        {
            public static string pathToOWProgramms = @"C:\ow";
            /// <summary>
            /// These two paths begin with a backslash, so they can be concatenated directly onto
            /// another folder path.
            /// </summary>
            public static string pathToNvr = @"\nvr";
            public static string pathToNvrVideo = @"\video";
        }

        /// <summary>
        /// The updater auto-close fields start off and at zero until some caller sets them.
        /// </summary>
        public static bool updaterAutoClose = false;
        public static long updaterAutoCloseProgId = 0;
        public static long updaterAutoCloseVersion = 0;
        public static string apiKeyForDockerBot = "<docker-bot-api-key>";
        public static string currentUpdaterDownloadLink = "https://downloads.example/files/updater.zip";

        /// <summary>
        /// Each base address pairs with a health link below that is the same address plus the
        /// health path. Changing a server therefore means editing both fields.
        /// </summary>
        private static string apiProdSrv01 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://old.api.example";
        private static string apiProdSrv02 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://old.2.api.example";
        private static string apiWebAuth1 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://auth.api.example";
        private static string apiWebAuth2 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://auth.2.api.example";

        private static string apiWebAuth1CheckLink = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://auth.api.example") + "/owhealthz";
        private static string apiWebAuth2CheckLink = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://auth.2.api.example") + "/owhealthz";
        private static string apiProdSRV1CheckLink = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://old.api.example") + "/owhealthz";
        private static string apiProdSRV2CheckLink = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://old.2.api.example") + "/owhealthz";

        /// <summary>
        /// Only a success status picks a server; the content read does not affect the choice. With
        /// auth true the result is the second auth server, else the first, else an empty string.
        /// </summary>
        public async static Task<string> apiSrvCurrent(bool auth)
        {
            string ret = "";

            if (!auth)
            {
                ret = await apiSrvCurrent();
            }
            else
            {
                // A new HttpClient is made per call and disposed at the end of the using block,
                // and both probes share it.
                using (var client = new HttpClient())
                {
                    bool error = false;
                    try
                    {
                        var response = await client.GetAsync(apiWebAuth2CheckLink);

                        if (response.IsSuccessStatusCode)
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            ret = apiWebAuth2;
                        }
                        else
                        {
                            error = true;
                            // A non-success status is logged with its code and reason and marks
                            // the error, so the first auth server is tried next.
                            Console.WriteLine($"HTTP Error: {(int)response.StatusCode} {response.ReasonPhrase}");

                        }
                    }
                    catch (HttpRequestException e)
                    {
                        error = true;
                        Console.WriteLine("Request error: " + e.Message);
                    }
                    catch (TaskCanceledException e)
                    {
                        error = true;
                        Console.WriteLine("Request error: " + e.Message);
                    }
                    // The first auth server is probed only after the second one failed. If it
                    // fails too, ret stays empty.
                    if (error)
                    {
                        try
                        {
                            var response = await client.GetAsync(apiWebAuth1CheckLink);

                            if (response.IsSuccessStatusCode)
                            {
                                var content = await response.Content.ReadAsStringAsync();
                                ret = apiWebAuth1;
                            }
                            else
                            {
                                error = true;
                                Console.WriteLine($"HTTP Error: {(int)response.StatusCode} {response.ReasonPhrase}");

                            }
                        }
                        catch (HttpRequestException e)
                        {
                            error = true;
                            Console.WriteLine("Request error: " + e.Message);
                        }
                        catch (TaskCanceledException e)
                        {
                            error = true;
                            Console.WriteLine("Request error: " + e.Message);
                        }
                    }



                }
            }
            return ret;
        }
        /// <summary>
        /// This overload follows the same order for the production pair, second server then first,
        /// without writing anything to the console.
        /// </summary>
        public async static Task<string> apiSrvCurrent()
        {
            string ret = "";
            using (var client = new HttpClient())
            {
                bool error = false;
                try
                {
                    var response = await client.GetAsync(apiProdSRV2CheckLink);

                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        ret = apiProdSrv02;
                    }
                    else
                    {
                        error = true;
                    }
                }
                catch (HttpRequestException)
                {
                    error = true;
                }
                catch (TaskCanceledException)
                {
                    error = true;
                }
                if (error)
                {
                    // The flag is reset so that after this block it reflects only the outcome of
                    // the fallback probe.
                    error = false;
                    try
                    {
                        var response = await client.GetAsync(apiProdSRV1CheckLink);

                        if (response.IsSuccessStatusCode)
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            ret = apiProdSrv01;
                        }
                        else
                        {
                            error = true;
                        }
                    }
                    catch (HttpRequestException)
                    {
                        error = true;
                    }
                    catch (TaskCanceledException)
                    {
                        error = true;
                    }
                }



            }
            return ret;
        }

        /// <summary>
        /// The file is s.ttt inside the folder, on Windows and Linux alike. A missing file or an
        /// empty file gives 0. Otherwise the first line is parsed as an int and widened to long.
        /// Example: a file whose first line is 42 returns 42. A non-numeric line throws
        /// FormatException, and a value outside the int range throws OverflowException.
        /// </summary>
        public static long checkSettingsFile(string progFolder)
        {
            string fileSetPath = "s.ttt";
            // The folder is created before the existence check, so it exists after the call even
            // when the method returns 0.
            Directory.CreateDirectory(progFolder);
            string path = Path.Combine(progFolder, fileSetPath);
            if (!File.Exists(path))
                return 0;


            var text = File.ReadAllLines(path);

            long value = 0;
            if (text.Count() >= 1)
            {
                value = Convert.ToInt32(text[0]);
            }
            return value;
        }

    }
}
