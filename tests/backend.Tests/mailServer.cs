/*
 * Starts the Python mail stub as a child process for one test class. It gives the stub a fresh
 * temporary folder holding copies of the run's certificate and key. Mails the stub receives land
 * in that folder as .eml files, and mails() lists them for assertions. Dispose stops the process,
 * then deletes the folder with everything in it.
 */
using System.Diagnostics;

namespace backend.Tests;

/// <summary>
/// Runs stubs/mail/mailserver.py (SMTP and IMAP over TLS) on two free loopback ports with one
/// login, serving the run's test certificate (testCertificate).
/// </summary>
public class mailServer : IDisposable
{
    public const string user = "sender@company.example";
    public const string password = "secret";
    public readonly string folder = Path.Combine(Path.GetTempPath(), "backend-mail-" + Guid.NewGuid().ToString("N"));
    public readonly string smtp = "127.0.0.1:" + settings.freePort();
    public readonly string imap = "127.0.0.1:" + settings.freePort();
    private readonly Process process;

    public mailServer()
    {
        Directory.CreateDirectory(folder);
        File.Copy(testCertificate.cert, Path.Combine(folder, "cert.pem"));
        File.Copy(testCertificate.key, Path.Combine(folder, "key.pem"));
        string root = AppContext.BaseDirectory;
        // Climbs up from the build output directory until it reaches the one holding backend.sln,
        // so the script path is built from the repository root wherever the tests run.
        while (!File.Exists(Path.Combine(root, "backend.sln")))
            root = Path.GetDirectoryName(root);
        var start = new ProcessStartInfo(Path.Combine(root, "stubs", "mail", "mailserver.py"))
        {
            ArgumentList = { "--folder", folder, "--smtp", smtp.Split(':')[1], "--imap", imap.Split(':')[1], "--login", user + ":" + password },
            RedirectStandardOutput = true,
        };
        process = Process.Start(start);
        // Blocks until the stub writes its first output line, so the constructor returns only
        // after the script has started writing.
        process.StandardOutput.ReadLine();
    }

    public string[] mails() => Directory.GetFiles(folder, "*.eml");

    public void Dispose()
    {
        // The process is stopped before its folder is deleted.
        process.Kill();
        process.WaitForExit();
        Directory.Delete(folder, true);
    }
}
