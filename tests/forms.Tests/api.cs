using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace forms.Tests;

/// <summary>
/// Runs the REST back-end stand-in (stubs/api, net10.0) as its own process on a free port, with
/// BACKEND_DB at a new folder, and points BACKEND_API of this process at it: IClassFixture&lt;api&gt;.
/// </summary>
public class api
{
    private static readonly Lazy<string> url = new Lazy<string>(() =>
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string folder = Path.Combine(Path.GetTempPath(), "forms-tests-" + Guid.NewGuid().ToString("N"));
        string dll = typeof(api).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "stubApi").Value;
        ui.withThisProcess($"env BACKEND_DB={folder} BACKEND_API={address} dotnet {dll} {address}");
        Environment.SetEnvironmentVariable("BACKEND_API", address);
        using (var client = new HttpClient())
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    if (client.GetAsync(address + "/healthz").Result.IsSuccessStatusCode)
                        return address;
                }
                catch (AggregateException) { }
                Thread.Sleep(100);
            }
        throw new TimeoutException("stubs/api did not start");
    });

    public api()
    {
        _ = url.Value;
    }
}
