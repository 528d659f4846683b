/*
 * Starts a local prosody XMPP server once per fixture and removes it afterwards. The constructor
 * copies the certificate pair, registers each account with prosodyctl, starts the server and waits
 * until its client port accepts TCP; Dispose kills that process and deletes the folder. Both tools
 * are launched through start, so they get the same config file and environment.
 */
using System.Diagnostics;
using System.Net.Sockets;

namespace backend.Tests;

/// <summary>
/// Runs Debian's prosody on loopback for the XMPP tests: a temp folder for its data, pid, log and the
/// run's test certificate (testCertificate), the accounts made with prosodyctl,
/// the server started with tests/prosody/prosody.cfg.lua and stopped by its process id.
/// </summary>
public class prosodyFixture : IDisposable
{
    /// <summary>
    /// Two ports from settings.freePort, handed to the config as PROSODY_C2S and PROSODY_TLS.
    /// </summary>
    public readonly int port = settings.freePort(), tlsPort = settings.freePort();
    public readonly string dir = Path.Combine(Path.GetTempPath(), "prosody-" + Guid.NewGuid().ToString("N"));
    public static readonly (string user, string password)[] accounts = { ("alice", "alice-pw"), ("bob", "bob-pw"), ("dave", "dave-pw") };
    readonly int pid;

    public prosodyFixture()
    {
        Directory.CreateDirectory(dir);
        File.Copy(testCertificate.cert, Path.Combine(dir, "localhost.crt"));
        File.Copy(testCertificate.key, Path.Combine(dir, "localhost.key"));

        // Each account must register within 20 s with exit code 0, or the fixture throws before
        // the server starts.
        foreach (var (user, password) in accounts)
            using (var p = start("prosodyctl", "register", user, "localhost", password))
                if (!p.WaitForExit(20000) || p.ExitCode != 0) throw new Exception("prosodyctl register " + user + " failed");
        // Only the pid is kept; the Process object is disposed at once, and Dispose looks the
        // server up again by that pid.
        using (var server = start("prosody", "-F"))
            pid = server.Id;

        var deadline = DateTime.Now.AddSeconds(20);
        while (true)
        {
            // Polls the client port every 100 ms; after 20 s the catch filter no longer matches,
            // so the SocketException escapes the constructor.
            try { using var c = new TcpClient(); c.Connect("127.0.0.1", port); return; }
            catch (SocketException) when (DateTime.Now < deadline) { Thread.Sleep(100); }
        }
    }

    Process start(string program, params string[] args)
    {
        // Walks up from the test binary folder until it finds backend.sln, which locates
        // tests/prosody/prosody.cfg.lua.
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
