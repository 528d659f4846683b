/*
 * Stand-in for a MikroTik router's API service (not a real router), written from the callers in
 * 003_cybetixmikrotik: TCP on 127.0.0.1, the length-prefixed word protocol that
 * cybetix.mikrotik.connect speaks (a sentence is words ended by an empty word; every reply ends
 * with a "!done" sentence), the two-step /login checked against the /user table, and per-menu
 * tables for print, add, set, remove, enable, disable and monitor (and a package update that finds
 * nothing new), seeded from a file in the form of router.rsc. A path whose menu is unknown gets
 * "no such command prefix".
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace routeros;

public class router : IDisposable
{
    class session
    {
        public string challenge;
        public bool loggedIn;
    }

    readonly TcpListener listener;
    readonly List<TcpClient> clients = new();
    readonly Dictionary<string, List<OrderedDictionary<string, string>>> menus = new();
    /// <summary>Menus of one row without an .id, such as /system/resource.</summary>
    readonly HashSet<string> single = new();
    int nextId = 1;

    public int port => ((IPEndPoint)listener.LocalEndpoint).Port;

    /// <summary>
    /// Seed file: a line "/menu/path" starts a menu; "add k=v ..." adds a row with an .id, "set
    /// k=v ..." makes the menu a single row; values with spaces go in double quotes; '#' starts a
    /// comment line. Port 0 takes any free port.
    /// </summary>
    public router(string seedFile, int port)
    {
        string menu = null;
        foreach (string line in File.ReadAllLines(seedFile).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
        {
            if (line.StartsWith("/")) { menu = line; menus[menu] = new(); continue; }
            var row = new OrderedDictionary<string, string>();
            foreach (Match m in Regex.Matches(line.Substring(4), "([^\\s=]+)=(\"[^\"]*\"|\\S*)"))
                row[m.Groups[1].Value] = m.Groups[2].Value.Trim('"');
            if (line.StartsWith("set ")) { single.Add(menu); menus[menu].Add(row); }
            else add(menu, row);
        }
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(accept);
    }

    /// <summary>Stops listening and drops every open session, as a router that goes away.</summary>
    public void Dispose()
    {
        listener.Stop();
        lock (clients)
        {
            foreach (TcpClient client in clients)
            {
                client.LingerState = new LingerOption(true, 0);
                client.Close();
            }
            clients.Clear();
        }
    }

    async Task accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                client.NoDelay = true;
                lock (clients) clients.Add(client);
                _ = Task.Run(() => serve(client));
            }
        }
        catch (Exception) { } // the listener was stopped
    }

    void serve(TcpClient client)
    {
        var st = new session();
        try
        {
            Stream stream = client.GetStream();
            List<string> sentence;
            while ((sentence = readSentence(stream)) != null)
            {
                if (sentence.Count == 0) continue;
                List<string[]> reply;
                lock (menus) reply = answer(sentence, st);
                foreach (string[] s in reply)
                {
                    foreach (string word in s) writeWord(stream, word);
                    stream.WriteByte(0);
                }
            }
        }
        catch (Exception) { } // the client went away or the stand-in was stopped
        finally
        {
            lock (clients) clients.Remove(client);
            client.Close();
        }
    }

    List<string[]> answer(List<string> sentence, session st)
    {
        string command = sentence[0];
        var words = new OrderedDictionary<string, string>();
        foreach (string w in sentence.Skip(1).Where(w => (w.StartsWith("=") || w.StartsWith("?")) && w.IndexOf('=', 1) > 0))
            words[w.Substring(1, w.IndexOf('=', 1) - 1)] = w.Substring(w.IndexOf('=', 1) + 1);

        if (command == "/login")
        {
            if (!words.ContainsKey("name"))
            {
                st.challenge = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
                return [["!done", "=ret=" + st.challenge]];
            }
            var user = menus["/user"].FirstOrDefault(u => u.GetValueOrDefault("name") == words["name"]);
            st.loggedIn = user != null && st.challenge != null
                && words.GetValueOrDefault("response") == response(user.GetValueOrDefault("password", ""), st.challenge);
            add("/log", new() { ["topics"] = "system,info,account", ["message"] = (st.loggedIn ? "user " + words["name"] + " logged in" : "login failure for user " + words["name"]) + " via api" });
            return st.loggedIn ? [["!done"]] : trap("cannot log in");
        }
        if (!st.loggedIn) return trap("not logged in");
        if (command == "/export") return [["!done", "=ret=" + export()]];

        int slash = command.LastIndexOf('/');
        string menu = slash > 0 ? command.Substring(0, slash) : "", verb = command.Substring(slash + 1);
        if (!menus.TryGetValue(menu, out var rows)) return trap("no such command prefix");

        // An item is chosen by numbers, number or .id: its .id, its position in the print or its
        // name.
        string sel = words.GetValueOrDefault("numbers") ?? words.GetValueOrDefault("number") ?? words.GetValueOrDefault(".id");
        foreach (string k in new[] { "numbers", "number", ".id" }) words.Remove(k);
        var chosen = single.Contains(menu) ? rows.ToList() : rows.Where((r, i) => sel == i.ToString()
            || new[] { ".id", "name" }.Any(k => r.GetValueOrDefault(k) == sel)).ToList();

        var reply = new List<string[]>();
        switch (verb)
        {
            case "print":
                // Words and "?" queries with a value filter the rows; words without one (e.g.
                // "=stats=") are flags.
                foreach (var r in rows.Where(r => words.All(w => w.Value == "" || r.GetValueOrDefault(w.Key) == w.Value)))
                    reply.Add(row(r));
                break;
            case "monitor":
                foreach (var r in sel == null ? rows : chosen) reply.Add(row(r));
                break;
            case "download" or "install" when menu == "/system/package/update":
                break; // the packages are current: nothing to fetch or install
            case "add" when !single.Contains(menu):
                return [["!done", "=ret=" + add(menu, words)]];
            case "set" or "sign" or "enable" or "disable" or "remove" or "export-certificate":
                if (chosen.Count == 0) return trap("no such item");
                foreach (var r in chosen)
                {
                    if (verb == "remove") rows.Remove(r);
                    else if (verb == "export-certificate") add("/file", new() { ["name"] = words.GetValueOrDefault("file-name"), ["type"] = words.GetValueOrDefault("type") });
                    else if (verb is "enable" or "disable") r["disabled"] = verb == "disable" ? "yes" : "no";
                    else foreach (var w in words) r[w.Key] = w.Value;
                }
                break;
            default:
                return trap("no such command");
        }
        reply.Add(["!done"]);
        return reply;
    }

    string add(string menu, OrderedDictionary<string, string> words)
    {
        var r = new OrderedDictionary<string, string> { [".id"] = "*" + nextId++ };
        foreach (var w in words) r[w.Key] = w.Value;
        menus[menu].Add(r);
        return r[".id"];
    }

    static string[] row(OrderedDictionary<string, string> r) =>
        new[] { "!re" }.Concat(r.Select(w => "=" + w.Key + "=" + w.Value)).ToArray();

    static List<string[]> trap(string message) => [["!trap", "=message=" + message], ["!done"]];

    /// <summary>The tables in the seed file's form.</summary>
    string export()
    {
        var text = new StringBuilder();
        foreach (var m in menus)
        {
            text.Append(m.Key).Append('\n');
            foreach (var r in m.Value)
                text.Append(single.Contains(m.Key) ? "set" : "add")
                    .Append(string.Concat(r.Where(w => w.Key != ".id").Select(w => " " + w.Key + "=" + (w.Value.Contains(' ') ? "\"" + w.Value + "\"" : w.Value))))
                    .Append('\n');
        }
        return text.ToString();
    }

    /// <summary>MD5 of a zero byte, the password and the challenge's bytes, as hex.</summary>
    static string response(string password, string challenge) =>
        Convert.ToHexStringLower(MD5.HashData([0, .. Encoding.ASCII.GetBytes(password), .. Convert.FromHexString(challenge)]));

    /// <summary>
    /// Words until an empty one; a length is 1 to 4 bytes, its first byte's high bits telling
    /// how many follow (0xF0: four more). Null when the client has closed.
    /// </summary>
    static List<string> readSentence(Stream s)
    {
        var words = new List<string>();
        while (true)
        {
            int b = s.ReadByte();
            if (b < 0) return null;
            int extra = b < 0x80 ? 0 : b < 0xC0 ? 1 : b < 0xE0 ? 2 : b < 0xF0 ? 3 : 4;
            long length = extra == 4 ? 0 : b & (0xFF >> (extra + 1));
            for (int i = 0; i < extra; i++) length = (length << 8) | (uint)next(s);
            if (length == 0) return words;
            byte[] word = new byte[length];
            s.ReadExactly(word);
            words.Add(Encoding.Latin1.GetString(word));
        }
    }

    static int next(Stream s)
    {
        int b = s.ReadByte();
        return b < 0 ? throw new EndOfStreamException() : b;
    }

    static void writeWord(Stream s, string word)
    {
        byte[] b = Encoding.Latin1.GetBytes(word);
        long n = b.Length;
        byte[] length = n < 0x80 ? [(byte)n]
            : n < 0x4000 ? [(byte)(n >> 8 | 0x80), (byte)n]
            : n < 0x200000 ? [(byte)(n >> 16 | 0xC0), (byte)(n >> 8), (byte)n]
            : n < 0x10000000 ? [(byte)(n >> 24 | 0xE0), (byte)(n >> 16), (byte)(n >> 8), (byte)n]
            : [0xF0, (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n];
        s.Write(length);
        s.Write(b);
    }
}
