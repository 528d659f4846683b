using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace backend.Tests;

/// <summary>
/// Points the settings at this machine before any test runs: BACKEND_DB at a new folder,
/// BACKEND_API at a free port on 127.0.0.1.
/// </summary>
public static class settings
{
    public static string apiUrl;
    public static string telegramUrl;

    [ModuleInitializer]
    public static void init()
    {
        string folder = Path.Combine(Path.GetTempPath(), "backend-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("BACKEND_DB", folder);
        apiUrl = "http://127.0.0.1:" + freePort();
        Environment.SetEnvironmentVariable("BACKEND_API", apiUrl);
        telegramUrl = "http://127.0.0.1:" + freePort();
        Environment.SetEnvironmentVariable("TELEGRAM_API", telegramUrl);
    }

    public static int freePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
