/*
 * Picks the backend base address by sending HEAD requests to a health path, preferring the second
 * server and falling back to the first; when BACKEND_API is set both addresses take its value,
 * otherwise built-in defaults.
 */
using System.Net;

namespace cybetix.prosody.func;

public class globalConst
{
    private static string apiProdSrv01 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://chat-api.example";
    private static string apiProdSrv02 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://chat-api-2.example";

    private static string apiProdSrvCheckLink1 = apiProdSrv01 + "/healthz";
    private static string apiProdSrvCheckLink2 = apiProdSrv02 + "/healthz";
    
    /// <summary>
    /// Returns an empty string when both probes throw WebException; every call repeats the probes
    /// and blocks the caller while they run.
    /// </summary>
    public static string apiSrvCurrent()
    {
        string result = "";
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(apiProdSrvCheckLink2);
        req.AllowAutoRedirect = false;
        req.Method = "HEAD";
        try
        {
            req.GetResponse().Dispose();
            result = apiProdSrv02;
        }
        catch (WebException ex)
        {
            req = (HttpWebRequest)WebRequest.Create(apiProdSrvCheckLink1);
            req.AllowAutoRedirect = false;
            req.Method = "HEAD";
            try
            {
                req.GetResponse().Dispose();
                result = apiProdSrv01;
            }
            catch (WebException)
            {
            }
        }

        return result;
    }
}
