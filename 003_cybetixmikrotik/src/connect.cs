/*
 * Talks to a network device over a length-prefixed word protocol on a TCP socket. A connect object
 * opens the socket in its constructor. Login then runs a challenge-response exchange, and Send and
 * Read carry words and reply sentences from then on. The static connectToMikrotik helpers chain
 * these steps and return null when the socket or the login fails. The overloads that take a
 * deviceId also drop the matching entry from the shared mikrotikConns list when the socket fails,
 * so the caller can rebuild the connection.
 */
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;
using cybetix.mikrotik.db;
using cybetix.tools;
using cybetix.client.func;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using static cybetix.mikrotik.func.globalConst;


namespace cybetix.mikrotik
{
    public class connect
    {
        /// <summary>
        /// Set only when the constructor connects; it stays null after a failed connect, and
        /// connectToMikrotik checks that to detect failure.
        /// </summary>
        private Stream stream;
        private TcpClient tcpClient;

        /// <summary>
        /// Static, so it is shared by every instance and reflects only the most recent
        /// constructor's outcome, not any one connection.
        /// </summary>
        public static bool conEnebled = false;

        /// <summary>
        /// Uses the fixed port 8728. Any connect exception is swallowed and only clears conEnebled,
        /// so the object is still created.
        /// </summary>
        public connect(string ip)
        {
            try
            {
                tcpClient = new TcpClient();
                tcpClient.Connect(ip, 8728);
                stream = tcpClient.GetStream();
                conEnebled = true;
            }
            catch
            {
                conEnebled = false;
            }
        }

        public connect(string ip, int port)
        {
            try
            {
                tcpClient = new TcpClient();
                tcpClient.Connect(ip, port);
                stream = tcpClient.GetStream();
                conEnebled = true;
            }
            catch
            {
                conEnebled = false;
            }
        }

        /// <summary>
        /// Closes the stream before the client that owns it.
        /// </summary>
        public void Close()
        {
            stream.Close();
            tcpClient.Close();
        }

        /// <summary>
        /// Expects Read()[0] to hold the first reply sentence with its words joined, so splitting
        /// on "ret=" yields the hex challenge after it. The password is hashed with that challenge
        /// and sent as the closing word of a second /login sentence. Login succeeds only if the
        /// next reply begins exactly "!done".
        /// </summary>
        public bool Login(string username, string password)
        {
            Send("/login", true);
            string hash = Read()[0].Split(new string[] { "ret=" }, StringSplitOptions.None)[1];
            Send("/login");
            Send("=name=" + username);
            try
            {
                // A failure while hashing or writing is only logged, and the reply is still read.
                Send("=response=" + EncodePassword(password, hash), true);
            }
            catch (Exception)
            {
                cybetix.tools.log.init("System Protection", "Mikrotik connect fail", 0, "0");
            }
            if (Read()[0] == "!done")
                return true;
            return false;
        }

        public void Send(string word)
        {
            Send(word, false);
        }

        /// <summary>
        /// Forwards to the full overload with endsentence false, so no terminating zero byte is
        /// written.
        /// </summary>
        public void Send(string word, long deviceId, out bool done)
        {
            Send(word, false, deviceId, out done);
        }

        /// <summary>
        /// Each word goes out as its encoded length followed by its ASCII bytes. endsentence adds a
        /// zero-length word, which marks the end of a sentence.
        /// </summary>
        public void Send(string word, bool endsentence)
        {
            byte[] b = Encoding.ASCII.GetBytes(word.ToCharArray());
            byte[] len = EncodeLength(b.Length);
            stream.Write(len, 0, len.Length);
            stream.Write(b, 0, b.Length);
            if (endsentence)
                stream.WriteByte(0);
        }

        /// <summary>
        /// Same framing as the two-argument Send, but a write failure is caught. done is true only
        /// if every write completed.
        /// </summary>
        public void Send(string word, bool endsentence, long deviceId, out bool done)
        {
            done = false;
            try
            {
                byte[] b = Encoding.ASCII.GetBytes(word.ToCharArray());
                byte[] len = EncodeLength(b.Length);
                stream.Write(len, 0, len.Length);
                stream.Write(b, 0, b.Length);

                if (endsentence)
                    stream.WriteByte(0);
                done = true;
            }
            catch
            {
                log.init("System Protection", "Error connecting Mikrotik. Cant' write socket. Try to restart connection.", 0, "");
                // Removes the first connection entry whose device Id matches, so it is not reused
                // after a failed write.
                var device = mikrotikConns.Where(w => w.device.Id == deviceId).FirstOrDefault();
                if (device != null)
                    mikrotikConns.Remove(device);

            }
        }

        /// <summary>
        /// Reads sentences until one starts with "!done". The words of a sentence are joined with
        /// no separator, so a reply of "!done" and "=ret=ab" comes back as the single entry
        /// "!done=ret=ab". Any exception is logged and the sentences read so far are returned.
        /// </summary>
        public List<string> Read()
        {
            List<string> res = new List<string>();
            try
            {
                string word = "";
                byte[] size = new byte[4];


                while (true)
                {
                    // At end of stream ReadByte gives -1, which casts to 0xFF. That reaches the
                    // final else branch and stops the loop.
                    size[3] = (byte)stream.ReadByte();
                    // A zero length byte ends the current sentence.
                    if (size[3] == 0)
                    {
                        res.Add(word);
                        if (word.Substring(0, 5) == "!done")
                        {
                            break;
                        }
                        word = "";
                        continue;
                    }

                    Int64 packetSize = 0;
                    // The high bits of the first byte select the width. Below 0x80 it is the
                    // length itself.
                    if (size[3] < 0x80)
                    {
                        packetSize = size[3];
                    }
                    else if (size[3] < 0xC0)
                    {
                        // Two bytes, high bit cleared. For bytes 0x80 then 0xC8, ToInt32 of
                        // {0xC8,0x80,0,0} gives 0x80C8, and XOR 0x8000 leaves 200.
                        packetSize = (BitConverter.ToInt32(new byte[4] { (byte)stream.ReadByte(), size[3], 0, 0 }, 0) ^ 0x00008000);
                    }
                    else if (size[3] < 0xE0)
                    {
                        size[2] = (byte)stream.ReadByte();
                        // Three bytes; XOR 0xC00000 strips the 0xC0 marker bits.
                        packetSize = (BitConverter.ToInt32(new byte[4] { (byte)stream.ReadByte(), size[2], size[3], 0 }, 0) ^ 0x00C00000);
                    }
                    else if (size[3] < 0xF0)
                    {
                        size[2] = (byte)stream.ReadByte();
                        size[1] = (byte)stream.ReadByte();
                        // Four bytes; XOR 0xE0000000 strips the 0xE0 marker bits.
                        packetSize = (BitConverter.ToInt32(new byte[4] { (byte)stream.ReadByte(), size[1], size[2], size[3] }, 0) ^ 0xE0000000);
                    }
                    else if (size[3] == 0xF0)
                    {
                        // After 0xF0 come four length bytes, most significant first. The array is
                        // filled in reverse so the little-endian ToInt32 reads it in the right
                        // order.
                        size[3] = (byte)stream.ReadByte();
                        size[2] = (byte)stream.ReadByte();
                        size[1] = (byte)stream.ReadByte();
                        size[0] = (byte)stream.ReadByte();
                        packetSize = (BitConverter.ToInt32(size, 0));
                    }
                    else
                    {
                        // Any first byte above 0xF0 ends reading and returns the sentences
                        // collected so far.
                        break;
                    }


                    StringBuilder wordPart = new StringBuilder();
                    // Each byte becomes one char, so bytes above 0x7F map to Latin-1 code points
                    // rather than being decoded.
                    for (long i = 0; i < packetSize; i++)
                        wordPart.Append((char)ReadWordByte());
                    word += wordPart.ToString();
                }
            }
            catch
            {
                log.init("System Protection", "Error connecting Mikrotik. Cant' read socket BAD!!!!!!", 0, "");
            }
            return res;
        }

        /// <summary>
        /// Same decoding as Read(). On failure it also removes the connection entry for deviceId,
        /// and a partial result is still returned.
        /// </summary>
        public List<string> Read(long deviceId)
        {
            List<string> res = new List<string>();
            try
            {
                string word = "";
                byte[] size = new byte[4];


                while (true)
                {
                    size[3] = (byte)stream.ReadByte();
                    if (size[3] == 0)
                    {
                        res.Add(word);
                        if (word.Substring(0, 5) == "!done")
                        {
                            break;
                        }
                        word = "";
                        continue;
                    }

                    Int64 packetSize = 0;
                    if (size[3] < 0x80)
                    {
                        packetSize = size[3];
                    }
                    else if (size[3] < 0xC0)
                    {
                        packetSize = (BitConverter.ToInt32(new byte[4] { (byte)stream.ReadByte(), size[3], 0, 0 }, 0) ^ 0x00008000);
                    }
                    else if (size[3] < 0xE0)
                    {
                        size[2] = (byte)stream.ReadByte();
                        packetSize = (BitConverter.ToInt32(new byte[4] { (byte)stream.ReadByte(), size[2], size[3], 0 }, 0) ^ 0x00C00000);
                    }
                    else if (size[3] < 0xF0)
                    {
                        size[2] = (byte)stream.ReadByte();
                        size[1] = (byte)stream.ReadByte();
                        packetSize = (BitConverter.ToInt32(new byte[4] { (byte)stream.ReadByte(), size[1], size[2], size[3] }, 0) ^ 0xE0000000);
                    }
                    else if (size[3] == 0xF0)
                    {
                        size[3] = (byte)stream.ReadByte();
                        size[2] = (byte)stream.ReadByte();
                        size[1] = (byte)stream.ReadByte();
                        size[0] = (byte)stream.ReadByte();
                        packetSize = (BitConverter.ToInt32(size, 0));
                    }
                    else
                    {
                        break;
                    }


                    StringBuilder wordPart = new StringBuilder();
                    for (long i = 0; i < packetSize; i++)
                        wordPart.Append((char)ReadWordByte());
                    word += wordPart.ToString();


                }
            }
            catch
            {
                log.init("System Protection", "Error connecting Mikrotik. Cant' read socket. Try to restart connection.", 0, "");
                var device = mikrotikConns.Where(w => w.device.Id == deviceId).FirstOrDefault();
                if (device != null)
                    mikrotikConns.Remove(device);
            }
            return res;
        }
        /// <summary>
        /// Throws at end of stream, unlike the unchecked length reads, so a word cut short goes to
        /// the caller's catch.
        /// </summary>
        private byte ReadWordByte()
        {
            int b = stream.ReadByte();
            if (b < 0)
                throw new EndOfStreamException();
            return (byte)b;
        }

        /// <summary>
        /// Mirrors the width rules in Read by OR-ing in the marker bits and emitting the bytes most
        /// significant first. For example 200 becomes 200|0x8000 = 0x80C8 and is sent as {0x80,
        /// 0xC8}, while 16384 becomes 0xC04000 and is sent as {0xC0, 0x40, 0x00}.
        /// </summary>
        private byte[] EncodeLength(int length)
        {
            if (length < 0x80)
            {
                byte[] b = BitConverter.GetBytes(length);
                return new byte[1] { b[0] };
            }
            else if (length < 0x4000)
            {
                byte[] b = BitConverter.GetBytes(length | 0x8000);
                return new byte[2] { b[1], b[0] };
            }
            else if (length < 0x200000)
            {
                byte[] b = BitConverter.GetBytes(length | 0xC00000);
                return new byte[3] { b[2], b[1], b[0] };
            }
            else if (length < 0x10000000)
            {
                byte[] b = BitConverter.GetBytes(length | 0xE0000000);
                return new byte[4] { b[3], b[2], b[1], b[0] };
            }
            else
            {
                // Lengths of 0x10000000 and above are sent as 0xF0 followed by all four bytes of
                // the plain value.
                byte[] b = BitConverter.GetBytes(length);
                return new byte[5] { 0xF0, b[3], b[2], b[1], b[0] };
            }
        }

        /// <summary>
        /// Returns 32 lowercase hex characters: the MD5 of a zero byte, then the ASCII password,
        /// then the challenge bytes.
        /// </summary>
        public string EncodePassword(string Password, string hash)
        {
            // Two hex characters make one byte. With an odd-length hash the last character is
            // ignored.
            byte[] HashInBytes = new byte[hash.Length / 2];
            for (int i = 0; i <= hash.Length - 2; i += 2)
            {
                HashInBytes[i / 2] = byte.Parse(hash.Substring(i, 2), NumberStyles.HexNumber);
            }

            byte[] TotalStringMD5InBytes = new byte[1 + Password.Length + HashInBytes.Length];
            TotalStringMD5InBytes[0] = 0;
            // ASCII encoding gives one byte per char, so the offset 1 + Password.Length lines up
            // with the end of the password bytes.
            Encoding.ASCII.GetBytes(Password.ToCharArray()).CopyTo(TotalStringMD5InBytes, 1);
            HashInBytes.CopyTo(TotalStringMD5InBytes, 1 + Password.Length);

            MD5CryptoServiceProvider md5Service = new MD5CryptoServiceProvider();
            byte[] md5ResultInBytes = md5Service.ComputeHash(TotalStringMD5InBytes);
            string hashedResult = "";
            foreach (byte b in md5ResultInBytes)
            {
                // "x2" keeps leading zeros, so every byte contributes exactly two characters.
                hashedResult += b.ToString("x2");
            }
            return hashedResult;
        }

        /// <summary>
        /// Logs in with the ow_mikrotik_api_user and ow_mikrotik_api_password constants, not
        /// credentials from device.
        /// </summary>
        public static async Task<connect?> connectToMikrotik(device device, string authStr)
        {
            connect? con = new connect(device.ip, device.apiPort);
            if (con.stream != null)
            {
                // A rejected login closes the socket before returning null, so no half-open
                // connection is left.
                if (!con.Login(ow_mikrotik_api_user, ow_mikrotik_api_password))
                {
                    con.Close();
                    return null;
                }
            }
            else
                return null;
            return con;
        }

        /// <summary>
        /// Same flow as the device overload but with caller-supplied address, port and credentials.
        /// </summary>
        public static async Task<connect?> connectToMikrotik(string ip, int apiPort, string login, string password, string authStr)
        {
            connect? con = new connect(ip, apiPort);
            if (con.stream != null)
            {
                if (!con.Login(login, password))
                {
                    con.Close();
                    return null;
                }
            }
            else
                return null;
            return con;
        }

        public class Certificates
        {
            public Certificates()
            {

            }
            /// <summary>
            /// Holds PEM certificate text as a static string.
            /// </summary>
            public static string mainCA = "-----BEGIN CERTIFICATE-----\nMIIDwTCCAqmgAwIBAgIIFCkpgFCyqPgwDQYJKoZIhvcNAQELBQAwUTELMAkGA1UE\nBhMCUlUxDzANBgNVBAgMBk1vc2NvdzEUMBIGA1UECgwLT3duV2F2ZSBMTEMxDjAM\nBgNVBAsMBUlUIEhRMQswCQYDVQQDDAJjYTAeFw0yMjAzMTIwOTI0NTFaFw0zMjAz\nMDkwOTI0NTFaMFExCzAJBgNVBAYTAlJVMQ8wDQYDVQQIDAZNb3Njb3cxFDASBgNV\nBAoMC093bldhdmUgTExDMQ4wDAYDVQQLDAVJVCBIUTELMAkGA1UEAwwCY2EwggEi\nMA0GCSqGSIb3DQEBAQUAA4IBDwAwggEKAoIBAQCv42mYF/Uzj78gCeAAJLmR/Ag6\nqLpKcOgkc/hog5n4UQGK5jIYirkaUm86QdhDTLU0CTyJKARAock+Z67thl4y0i7M\nmYHpGjGhS5JVY37GqoaVIhkZtotZZRZC29ZgmthO80tWMRxQ5Q0+7QHff0Z03+NT\n7v343iuwsghqscun0WoWIg0J9gXr/jxKMhPhHCtzyN8OtKo3cRN0Q3aTSlovyIOu\nWtm8a+4Nl77nngoqKW4FB2pbnnlRZv6Yqt0J6C5fMCbxgcDOklztW3aTjpaq3nEw\nOTYIZDjKJfMH/cBHTIb7o2PhYFHIldPX91zx0bMR8BEOK/23mjPfsRTmZ3JTAgMB\nAAGjgZwwgZkwDwYDVR0TAQH/BAUwAwEB/zAOBgNVHQ8BAf8EBAMCAQYwHQYDVR0O\nBBYEFEL50MKM4Yd/E6rXKH2SsXc8zd52MDEGA1UdHwQqMCgwJqAkoCKGIGh0dHA6\nLy8xNzguMjE4LjIwOC4xMDEvY3JsLzEuY3JsMCQGCWCGSAGG+EIBDQQXFhVHZW5l\ncmF0ZWQgYnkgUm91dGVyT1MwDQYJKoZIhvcNAQELBQADggEBAGTjuBYcceGapGJT\niF+nESELybOrvRbnYZN9k2DM9h6F3d3Tz29Zs2zgTtQy4Or4Etedh4OusaGbJv1S\nGm1vezxLfa+w4cKQfVFCbKMfdN0ukI1GAbMMPMPg51qyuQHdJf8H7oFxIgxx3Vfa\nyMh9JoOK6VY1YWzVsqFjgc18eDSlt/iytfXSx1/Pp5HsLaaF7pgks9RBbZjhuoOW\nykuU/i84hoXI1wx0wKJ7lluqh/vCDKB5GRyz/0luA2Qb1+fl03wGrdxytjhJi7oV\na7AwwVCNuP9y1I3QxhF8q9xm8qlEoUWlfzM3tKlZVpj3NVbNGwOb3PDjje9et90d\nNfdGDmc=\n-----END CERTIFICATE-----";
        }
    }
}
