/*
 * Chooses which of two production mail API servers to use by probing their health-check links.
 * apiSrvCurrent asks the second server first and tries the first only when that probe fails,
 * throws HttpRequestException or times out. It returns the base address of whichever server answered with a
 * success status. Every method in msgQuery.api calls it before each request, so each backend call
 * costs up to two extra HTTP round trips.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;

namespace cybetix.mail.func
{
    public class globalConst
    {
        private static string apiProdSrv01 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://mail.api.tech.example"; // Prod server
        private static string apiProdSrv02 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://mail.2.api.tech.example";
        private static string apiProdSrvCheckLink1 = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://mail.api.tech.example") + "/owhealthz";
        private static string apiProdSrvCheckLink2 = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://mail.2.api.tech.example") + "/owhealthz";

        public static async System.Threading.Tasks.Task<string> apiSrvCurrent()
        {
            string ret = "";


            using (var client = new System.Net.Http.HttpClient())
            {
                bool error = false;
                // Prod link #2

                try
                {
                    // HttpRequestException and a timeout are caught here and in the second probe;
                    // any other exception from a probe reaches the caller.
                    System.Net.Http.HttpResponseMessage response = await client.GetAsync(apiProdSrvCheckLink2);

                    if (response.IsSuccessStatusCode)
                    {
                        string responseBody = await response.Content.ReadAsStringAsync();
                        ret = apiProdSrv02;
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

                // Prod link #1
                if (error == true)
                {
                    // Cleared so that the flag reflects only the first server's probe.
                    error = false;
                    try
                    {
                        System.Net.Http.HttpResponseMessage response = await client.GetAsync(apiProdSrvCheckLink1);

                        if (response.IsSuccessStatusCode)
                        {
                            string responseBody = await response.Content.ReadAsStringAsync();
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

            // Stays an empty string when neither probe succeeded.
            return ret;
        }

    }
}
