using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace backend.Tests;

/// <summary>
/// Runs Debian's prosody on loopback for the XMPP tests: a temp folder for its data, pid, log and a
/// test certificate for localhost (trusted through SSL_CERT_FILE), the accounts made with prosodyctl,
/// the server started with tests/prosody/prosody.cfg.lua and stopped by its process id.
/// </summary>
public class prosodyFixture : IDisposable
{
    public readonly int port = settings.freePort(), tlsPort = settings.freePort();
    public readonly string dir = Path.Combine(Path.GetTempPath(), "prosody-" + Guid.NewGuid().ToString("N"));
    public static readonly (string user, string password)[] accounts = { ("alice", "alice-pw"), ("bob", "bob-pw") };
    readonly int pid;

    public prosodyFixture()
    {
        Directory.CreateDirectory(dir);
        using (var rsa = RSA.Create(2048))
        {
            var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            File.WriteAllText(Path.Combine(dir, "localhost.crt"), cert.ExportCertificatePem());
            File.WriteAllText(Path.Combine(dir, "localhost.key"), rsa.ExportPkcs8PrivateKeyPem());
        }
        // set in the process itself: .NET reads SSL_CERT_FILE through libc when it first loads the trusted roots
        setenv("SSL_CERT_FILE", Path.Combine(dir, "localhost.crt"), 1);

        foreach (var (user, password) in accounts)
            using (var p = start("prosodyctl", "register", user, "localhost", password))
                if (!p.WaitForExit(20000) || p.ExitCode != 0) throw new Exception("prosodyctl register " + user + " failed");
        using (var server = start("prosody", "-F"))
            pid = server.Id;

        var deadline = DateTime.Now.AddSeconds(20);
        while (true)
        {
            try { using var c = new TcpClient(); c.Connect("127.0.0.1", port); return; }
            catch (SocketException) when (DateTime.Now < deadline) { Thread.Sleep(100); }
        }
    }

    [DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    Process start(string program, params string[] args)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "backend.sln"))) root = Path.GetDirectoryName(root);
        var info = new ProcessStartInfo(program) { UseShellExecute = false };
        info.ArgumentList.Add("--config");
        info.ArgumentList.Add(Path.Combine(root, "tests", "prosody", "prosody.cfg.lua"));
        foreach (var a in args) info.ArgumentList.Add(a);
        info.Environment["PROSODY_DIR"] = dir;
        info.Environment["PROSODY_C2S"] = port.ToString();
        info.Environment["PROSODY_TLS"] = tlsPort.ToString();
        return Process.Start(info);
    }

    public void Dispose()
    {
        using (var server = Process.GetProcessById(pid))
        {
            server.Kill();
            server.WaitForExit(10000);
        }
        Directory.Delete(dir, true);
    }
}
