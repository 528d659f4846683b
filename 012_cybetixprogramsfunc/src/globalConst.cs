/*
 * Picks the base address used by every API call by probing health URLs. The second server is tried
 * first, and the first server only when that probe fails. The empty string is returned when
 * neither answers with a success status. The class also holds the updater download address.
 */
using System;

namespace cybetix.programs.func
{
    public class globalConst
    {
        
        static string apiProdSrv01 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://programs.api.example";
        static string apiProdSrv02 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://programs.2.api.example";
        static string apiProdSrvCheckLink1 = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://programs.api.example") + "/owhealthz";
        static string apiProdSrvCheckLink2 = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://programs.2.api.example") + "/owhealthz";
        
        public static string currentUpdaterDownloadLink = "https://downloads.example/files/updater.zip";

        /// <summary>
        /// A probe counts as failed on a non-success status, an HttpRequestException or the
        /// TaskCanceledException from a timeout; any other exception leaves this method.
        /// </summary>
        public static async Task<string> apiSrvCurrent()
        {
            // Stays empty unless one of the probes succeeds, so callers then build paths with no
            // host.
            string ret = "";
            using (HttpClient client = new HttpClient())
            {
                bool error = false;
                try
                {
                    HttpResponseMessage response = await client.GetAsync(apiProdSrvCheckLink2);
                    if (response.IsSuccessStatusCode)
                    {
                        string content = await response.Content.ReadAsStringAsync();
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
                    error = false;
                    try
                    {
                        HttpResponseMessage response = await client.GetAsync(apiProdSrvCheckLink1);
                        if (response.IsSuccessStatusCode)
                        {
                            string content = await response.Content.ReadAsStringAsync();
                            ret = apiProdSrv01;
                        }
                        else
                        {
                            error = true;
                        }
                    }
                    catch (HttpRequestException e)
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
    }
}
