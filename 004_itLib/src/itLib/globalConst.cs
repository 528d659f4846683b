/*
 * Holds process-wide settings: the two API hosts with their health-check addresses, a list of
 * allowed user ids, and static access flags that start false and that other code can change at run
 * time. apiSrvCurrent picks the host that the API wrappers put in front of every request path.
 */
using System.Net;


namespace itLib
{
  public class globalConst
  {
    #region Настройки облака
    static string apiProdSrv01 { get; } = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://it.api.example";
    static string apiProdSrv02 { get; } = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://it.2.api.example";
    static string apiProdSrvCheckLink1 { get; } = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://it.api.example") + "/healthz";
    static string apiProdSrvCheckLink2 { get; } = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://it.2.api.example") + "/healthz";

    /// <summary>
    /// Sends a HEAD request to the second host's health check first and falls back to the first
    /// host on a WebException. HttpWebRequest raises that exception on a connection failure or an
    /// error status. If both probes fail, the result is an empty string.
    /// </summary>
    public static string apiSrvCurrent()
    {
      var result = "";

      var request = WebRequest.Create(apiProdSrvCheckLink2) as HttpWebRequest;
      request.AllowAutoRedirect = false;
      request.Method = "HEAD";
      try
      {
        var response = request.GetResponse();
        response.Close();
        result = apiProdSrv02;
      }
      catch (WebException ex)
      {
        var request2 = WebRequest.Create(apiProdSrvCheckLink1) as HttpWebRequest;
        request2.AllowAutoRedirect = false;
        request2.Method = "HEAD";
        try
        {
          var responce = request2.GetResponse();
          responce.Close();
          result = apiProdSrv01;

        }

        catch (WebException)
        {

        }
      }

      return result;
    }

    #endregion

    public static long[] allowedTGUsers = new long[] { 1024612422, 892527187 };
    public static bool viewAllClientsData = false; // can user view all client data

    public static bool userITAdmin = false;
    public static bool userITAdmin2 = false;
    public static bool userITAdmin3 = false;


  }
}
