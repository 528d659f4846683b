using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace backend.Tests;

/// <summary>
/// One self-signed test certificate for localhost and 127.0.0.1 that every TLS server of the run
/// serves (prosody, the mail stand-in), trusted through SSL_CERT_FILE. It is set with setenv before
/// any test runs: .NET reads SSL_CERT_FILE through libc when it first loads the trusted roots and
/// keeps that file, so a second certificate set later would not be trusted.
/// </summary>
public static class testCertificate
{
    public static readonly string cert = Path.Combine(Path.GetTempPath(), "backend-cert-" + Guid.NewGuid().ToString("N") + ".crt");
    public static readonly string key = Path.ChangeExtension(cert, ".key");

    [ModuleInitializer]
    public static void init()
    {
        using (var rsa = RSA.Create(2048))
        {
            var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(System.Net.IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            using var made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            File.WriteAllText(cert, made.ExportCertificatePem());
            File.WriteAllText(key, rsa.ExportPkcs8PrivateKeyPem());
        }
        setenv("SSL_CERT_FILE", cert, 1);
    }

    [DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);
}
