/*
 * Picks which of two API servers the client talks to by probing a health address on each, and
 * holds static settings shared by every caller in the process.
 */
using cybetix.tools;

namespace accounting
{
    public class globalConst
    {
        public static string apiSrvCurrent()
        {
            string currentApiSrvUrl = "";
            // A HEAD request with redirects off asks only for headers. If GetResponse throws a
            // WebException, server 1 counts as down.
            System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(apiProdSrvCheckLink1);
            webRequest.AllowAutoRedirect = false;
            webRequest.Method = "HEAD";

            try
            {
                webRequest.GetResponse().Dispose();
                currentApiSrvUrl = apiProdSrv01;
            }
            catch (System.Net.WebException)
            {
                // Server 2 is probed only after server 1 fails, so server 1 wins whenever both
                // answer.
                System.Net.HttpWebRequest webRequest2 = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(apiProdSrvCheckLink2);
                webRequest2.AllowAutoRedirect = false;
                webRequest2.Method = "HEAD";
                try
                {
                    webRequest2.GetResponse().Dispose();
                    currentApiSrvUrl = apiProdSrv02;
                }
                catch (System.Net.WebException)
                {
                   
                }
            }
            // Empty when both probes fail, and callers then append their path to an empty base.
            return currentApiSrvUrl;
        }

        private static string apiProdSrv01 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://acc.api.service.example";
        private static string apiProdSrv02 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://acc.2.api.service.example";
        private static string apiProdSrvCheckLink1 = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://acc.api.service.example") + "/owhealthz";
        private static string apiProdSrvCheckLink2 = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://acc.2.api.service.example") + "/owhealthz";
        //Глобальные настройки пользователя в рамках системы
        public static db.clientUserSecuretySetting accountingSettings = new db.clientUserSecuretySetting();
    }

}
