/*
 * Drives one XMPP client connection over raw TCP, optionally wrapped in TLS, by writing stanzas as
 * strings and scanning the incoming text for markers rather than parsing a full XML stream.
 * ConnectAsync (SASL PLAIN) or ConnectLegacyAsync (jabber:iq:auth) opens the stream,
 * authenticates, binds a resource, opens a session, fetches the roster and sends initial presence,
 * reading every reply inline on the caller. Only after that setup does a background loop take over
 * the reader, turning chat messages into OnMessageReceived events and handing roster replies back
 * through _replies. All methods share one reader and writer, so a connect must succeed before the
 * other public methods can write anything.
 */
using System.Collections.Concurrent;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Xml;

namespace cybetix.prosody.func;

public class XmppClient
{
    /// <summary>
    /// Set by the connect methods; its Connected state keeps the receive loop running and backs
    /// IsConnected.
    /// </summary>
    private TcpClient _tcpClient;
    /// <summary>
    /// Either the SslStream after a TLS handshake or the raw network stream; reader and writer both
    /// wrap it, so all traffic passes through this one object.
    /// </summary>
    private Stream _stream;
    /// <summary>
    /// Read inline by the connect sequence and, once the receive loop starts, only by that loop;
    /// two readers at once would split the incoming text between them.
    /// </summary>
    private StreamReader _reader;
    private StreamWriter _writer;
    private string _server;
    private string _username;
    private string _resource;
    private bool _useTls;
    /// <summary>
    /// Source of the random part of stanza ids; see GenerateId.
    /// </summary>
    private Random _random = new Random();
    /// <summary>
    /// Switches RequestRoster from reading its reply itself to waiting for the receive loop; set
    /// true just before the loop starts.
    /// </summary>
    private bool _receiving;
    /// <summary>
    /// Pending iq replies keyed by stanza id; RequestRoster adds an entry before sending, and the
    /// receive loop removes it and completes it with the full iq text.
    /// </summary>
    private readonly ConcurrentDictionary<string, TaskCompletionSource<string>> _replies = new();

    /// <summary>
    /// Raised with "sender: body" for each incoming message that has body text, the sender given
    /// without its resource.
    /// </summary>
    public event Action<string>? OnMessageReceived;
    public event Action<string> OnContactAdded;
    /// <summary>
    /// Errors from the receive loop and incoming messages are raised on the thread-pool thread
    /// running that loop, not on the thread that connected.
    /// </summary>
    public event Action<string> OnError;
    public event Action<string> OnStatusChanged;

    /// <summary>
    /// Runs the login in a fixed order and returns true once the receive loop is started; failed
    /// authentication returns false after OnError, and any exception (refused connection, rejected
    /// certificate, closed stream) is also reported through OnError and gives false.
    /// </summary>
    public async Task<bool> ConnectAsync(string server, int port, string username, string password, 
                                       string resource = "winforms", bool useTls = true)
    {
        try
        {
            _server = server;
            _username = username;
            _resource = resource;
            _useTls = useTls;

            OnStatusChanged?.Invoke("Connecting to server...");
            _tcpClient = new TcpClient();
            await _tcpClient.ConnectAsync(server, port);
            
            if (useTls)
            {
                OnStatusChanged?.Invoke("Initializing TLS...");
                // leaveInnerStreamOpen is false, so closing the SslStream also closes the network
                // stream; the callback decides whether the server certificate is accepted.
                var sslStream = new SslStream(
                    _tcpClient.GetStream(),
                    false,
                    new RemoteCertificateValidationCallback(ValidateServerCertificate),
                    null);

                // The certificate must match this server name; a mismatch arrives as a policy
                // error, the callback refuses it and the handshake throws.
                await sslStream.AuthenticateAsClientAsync(server);
                _stream = sslStream;
                OnStatusChanged?.Invoke("TLS established.");
            }
            else
            {
                _stream = _tcpClient.GetStream();
                OnStatusChanged?.Invoke("Using plain connection (no TLS).");
            }

            _reader = new StreamReader(_stream, Encoding.UTF8);
            // AutoFlush makes every SendAsync reach the socket at once, which each send-then-read
            // step below depends on.
            _writer = new StreamWriter(_stream, Encoding.UTF8) { AutoFlush = true };

            // Начало XMPP сессии
            OnStatusChanged?.Invoke("Starting XMPP session...");
            // Opens the client stream; the features the server answers with are read up to their
            // closing tag and not inspected.
            await SendAsync($"<stream:stream to='{server}' version='1.0' xmlns='jabber:client' " +
                          "xmlns:stream='http://etherx.jabber.org/streams'>");

            // Ждем features
            await ReadUntil("</stream:features>");

            // Аутентификация PLAIN
            OnStatusChanged?.Invoke("Authenticating with PLAIN mechanism...");
            // The PLAIN payload is base64 of an empty authorization id, NUL, username, NUL,
            // password; for user bob and password pw the bytes 00 62 6F 62 00 70 77 encode to
            // AGJvYgBwdw==.
            var authString = $"<auth xmlns='urn:ietf:params:xml:ns:xmpp-sasl' mechanism='PLAIN'>" +
                           $"{Convert.ToBase64String(Encoding.UTF8.GetBytes($"\0{username}\0{password}"))}" +
                           "</auth>";
            await SendAsync(authString);

            // Only what a single read of up to 1024 chars returns is checked for the success
            // element.
            var response = await ReadResponseAsync();
            if (response.Contains("<success"))
            {
                OnStatusChanged?.Invoke("Authentication successful, restarting stream...");
                
                // Перезапускаем поток
                await SendAsync($"<stream:stream to='{server}' version='1.0' xmlns='jabber:client' " +
                              "xmlns:stream='http://etherx.jabber.org/streams'>");
                // After SASL success XMPP requires a fresh stream header; the new features are
                // read to their closing tag and again not inspected.
                await ReadUntil("</stream:features>");

                // Привязка ресурса
                var bindId = GenerateId();
                // Bind and session each wait until text carrying their own id arrives before the
                // next step is sent.
                await SendAsync($"<iq id='{bindId}' type='set'><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'>" +
                              $"<resource>{XmlEscape(resource)}</resource></bind></iq>");
                await ReadUntil($"id='{bindId}'");

                // Установка сессии
                var sessionId = GenerateId();
                await SendAsync($"<iq id='{sessionId}' type='set'><session xmlns='urn:ietf:params:xml:ns:xmpp-session'/></iq>");
                await ReadUntil($"id='{sessionId}'");

                OnStatusChanged?.Invoke("Requesting contact list...");
                // Runs while _receiving is still false, so the roster reply is read inline here;
                // the returned list is not used.
                await RequestRoster();
                await SendAsync("<presence/>");

                OnStatusChanged?.Invoke("Connected successfully!");
                
                // Set before the loop starts so later RequestRoster calls register in _replies
                // instead of reading from the shared reader.
                _receiving = true;
                // Not awaited; the loop's own catch reports read errors through OnError.
                _ = Task.Run(ReceiveMessagesAsync);
                return true;
            }

            OnError?.Invoke($"Authentication failed. Response: {response}");
            return false;
        }
        catch (Exception ex)
        {
            OnError?.Invoke($"Connection error: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Same sequence as ConnectAsync but over plain TCP with the iq-based login, where escaped
    /// username, password and resource go in one query and no stream restart follows.
    /// </summary>
    public async Task<bool> ConnectLegacyAsync(string server, int port, string username, string password, 
                                             string resource = "winforms")
    {
        try
        {
            _server = server;
            _username = username;
            _resource = resource;

            OnStatusChanged?.Invoke("Connecting to server (legacy mode)...");
            _tcpClient = new TcpClient();
            await _tcpClient.ConnectAsync(server, port);
            _stream = _tcpClient.GetStream();

            _reader = new StreamReader(_stream, Encoding.UTF8);
            _writer = new StreamWriter(_stream, Encoding.UTF8) { AutoFlush = true };

            // Начало XMPP сессии
            await SendAsync($"<stream:stream to='{server}' version='1.0' xmlns='jabber:client' " +
                          "xmlns:stream='http://etherx.jabber.org/streams'>");
            await ReadUntil("</stream:features>");

            OnStatusChanged?.Invoke("Authenticating (legacy method)...");
            var authId = GenerateId();
            var authString = $"<iq id='{authId}' type='set'>\r\n" +
                           $"                <query xmlns='jabber:iq:auth'>\r\n" +
                           $"                    <username>{XmlEscape(username)}</username>\r\n" +
                           $"                    <password>{XmlEscape(password)}</password>\r\n" +
                           $"                    <resource>{XmlEscape(resource)}</resource>\r\n" +
                           $"                </query>\r\n" +
                           $"            </iq>";
            await SendAsync(authString);

            // Reads until the reply with authId appears; success is judged by type='result'
            // anywhere in the text read so far.
            var response = await ReadUntil($"id='{authId}'");
            if (response.Contains("type='result'"))
            {
                OnStatusChanged?.Invoke("Legacy authentication successful!");

                // Привязка ресурса
                var bindId = GenerateId();
                // Bind and session then follow exactly as in ConnectAsync.
                await SendAsync($"<iq id='{bindId}' type='set'><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'>" +
                              $"<resource>{XmlEscape(resource)}</resource></bind></iq>");
                await ReadUntil($"id='{bindId}'");

                // Установка сессии
                var sessionId = GenerateId();
                await SendAsync($"<iq id='{sessionId}' type='set'><session xmlns='urn:ietf:params:xml:ns:xmpp-session'/></iq>");
                await ReadUntil($"id='{sessionId}'");

                OnStatusChanged?.Invoke("Requesting contact list...");
                await RequestRoster();
                await SendAsync("<presence/>");

                OnStatusChanged?.Invoke("Connected successfully!");
                
                _receiving = true;
                _ = Task.Run(ReceiveMessagesAsync);
                return true;
            }

            OnError?.Invoke($"Legacy authentication failed. Response: {response}");
            return false;
        }
        catch (Exception ex)
        {
            OnError?.Invoke($"Connection error: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Accepts the certificate only when no policy errors were reported; a name mismatch, an
    /// untrusted chain or a missing certificate makes AuthenticateAsClientAsync throw.
    /// </summary>
    private bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                                         System.Security.Cryptography.X509Certificates.X509Chain chain,
                                         SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Each send first makes a roster round trip through EnsureContactAsync, then writes a chat
    /// message with escaped recipient and body; true means the stanza was written, since no reply
    /// to messageId is awaited.
    /// </summary>
    public async Task<bool> SendMessageAsync(string toJid, string message)
    {
        try
        {
            // Сначала убеждаемся, что контакт существует
            if (!await EnsureContactAsync(toJid))
            {
                OnError?.Invoke("Failed to add contact");
                return false;
            }

            var messageId = GenerateId();
            var stanza = $"<message to='{XmlEscape(toJid)}' id='{messageId}' type='chat' xmlns='jabber:client'><body>{XmlEscape(message)}</body></message>";
            
            await SendAsync(stanza);
            return true;
        }
        catch (Exception ex)
        {
            OnError?.Invoke($"Send message error: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Checks the bare JID against the roster case-insensitively; Alice@host/phone becomes
    /// Alice@host and matches alice@host. A failed roster request yields an empty list, so the
    /// contact is then treated as missing and added.
    /// </summary>
    public async Task<bool> EnsureContactAsync(string contactJid, string? name = null)
    {
        try
        {
            string normalizedJid = contactJid.Contains("/") ? 
                contactJid.Substring(0, contactJid.IndexOf('/')) : contactJid;

            // Проверяем текущий список
            var currentContacts = await RequestRoster();
            var exists = currentContacts.Any(c => c.Equals(normalizedJid, StringComparison.OrdinalIgnoreCase));

            if (!exists)
            {
                OnStatusChanged?.Invoke($"Adding contact {normalizedJid}...");
                return await AddContactAsync(normalizedJid, name);
            }
            return true;
        }
        catch (Exception ex)
        {
            OnError?.Invoke($"Ensure contact error: {ex.Message}");
            return false;
        }
    }
    /// <summary>
    /// Writes a roster set and a subscribe presence without waiting for the server's answer, so
    /// true and OnContactAdded mean both stanzas were sent.
    /// </summary>
    public async Task<bool> AddContactAsync(string contactJid, string? name = null)
    {
        try
        {
            var iqId = GenerateId();
            // The name attribute is left out when name is null or empty.
            var rosterAdd = $"<iq id='{iqId}' type='set'>\r\n" +
                           $"                <query xmlns='jabber:iq:roster'>\r\n" +
                           $"                    <item jid='{XmlEscape(contactJid)}' {(string.IsNullOrEmpty(name) ? "" : $"name='{XmlEscape(name)}'")}/>\r\n" +
                           $"                </query>\r\n" +
                           $"            </iq>";
            await SendAsync(rosterAdd);

            var presenceRequest = $"<presence to='{XmlEscape(contactJid)}' type='subscribe'/>";
            await SendAsync(presenceRequest);

            OnContactAdded?.Invoke($"Contact {contactJid} added successfully");
            return true;
        }
        catch (Exception ex)
        {
            OnError?.Invoke($"Add contact error: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Returns the jid attribute of every item element in the roster reply, or an empty list after
    /// OnError on any failure.
    /// </summary>
    public async Task<List<string>> RequestRoster()
    {
        try
        {
            var iqId = GenerateId();
            // RunContinuationsAsynchronously keeps the code after the await from running inside
            // the loop's TrySetResult call, so the loop goes on reading.
            var reply = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Registered before the request is sent so the loop cannot meet the reply before an
            // entry for it exists.
            if (_receiving) _replies[iqId] = reply;
            await SendAsync($"<iq id='{iqId}' type='get'><query xmlns='jabber:iq:roster'/></iq>");
            // Ответ читает цикл приёма, если он уже запущен, иначе он читается здесь
            var stanza = _receiving ? await reply.Task : IqStanza(await ReadUntil($"id='{iqId}'", "</iq>"), iqId);
            var doc = new XmlDocument();
            doc.LoadXml(stanza);
            // local-name() matches the items whatever namespace the reply declares for the roster
            // query.
            return doc.SelectNodes("//*[local-name()='item']/@jid").Cast<XmlNode>().Select(n => n.Value).ToList();
        }
        catch (Exception ex)
        {
            OnError?.Invoke($"Request roster error: {ex.Message}");
            return new List<string>();
        }
    }

    /// <summary>
    /// Owns the reader after connect: appends each chunk to xmlBuffer, dispatches every complete
    /// message stanza, then completes pending roster replies found in the same text. Ends when the
    /// socket reports disconnected, a read returns 0 or an exception is reported.
    /// </summary>
    private async Task ReceiveMessagesAsync()
    {
        var buffer = new char[4096];
        var xmlBuffer = new StringBuilder();

        try
        {
            while (_tcpClient?.Connected == true && _stream != null)
            {
                // Reads up to 4096 chars; 0 means the peer closed the stream.
                int bytesRead = await _reader.ReadAsync(buffer, 0, buffer.Length);
                if (bytesRead == 0) break;

                xmlBuffer.Append(buffer, 0, bytesRead);
                var currentData = xmlBuffer.ToString();

                // Обработка входящих сообщений: каждое полное сообщение в буфере, по порядку
                while (currentData.Contains("<message"))
                {
                    int msgStart = currentData.IndexOf("<message");
                    int msgEnd = currentData.IndexOf("</message>", msgStart);
                    // A message whose closing tag has not arrived yet stays in the buffer until a
                    // later read completes it.
                    if (msgEnd < 0) break;
                    // 10 is the length of </message>; with the start at 5 and the closing tag at
                    // 40, msgEnd becomes 50 and the stanza is 45 chars.
                    msgEnd += 10;
                    var messageStanza = currentData.Substring(msgStart, msgEnd - msgStart);
                    ProcessIncomingMessage(messageStanza);

                    // Удаляем обработанное сообщение из буфера
                    xmlBuffer.Remove(msgStart, msgEnd - msgStart);
                    // Re-read after removal so the next search runs on the shortened buffer.
                    currentData = xmlBuffer.ToString();
                }

                // Ответы на запросы списка контактов
                foreach (var (id, reply) in _replies)
                    if (IqStanza(currentData, id) is string stanza && _replies.TryRemove(id, out _))
                        reply.TrySetResult(stanza);

                // Очищаем буфер если он слишком большой и ни один ответ не ждёт
                if (xmlBuffer.Length > 8192 && _replies.IsEmpty)
                {
                    // Keeps only the last 4096 chars, so at 9000 the first 4904 go; matched iq
                    // text is not removed elsewhere, and trimming waits while a reply is pending
                    // so its iq is not cut away.
                    xmlBuffer.Remove(0, xmlBuffer.Length - 4096);
                }
            }
        }
        catch (Exception ex)
        {
            OnError?.Invoke($"Receive error: {ex.Message}");
        }
    }

    /// <summary>
    /// Parses the stanza on its own and raises OnMessageReceived only when a body element with text
    /// is found; parse errors go to OnError and the receive loop carries on.
    /// </summary>
    private void ProcessIncomingMessage(string messageStanza)
    {
        try
        {
            var doc = new XmlDocument();
            doc.LoadXml(messageStanza);

            var from = doc.DocumentElement?.GetAttribute("from");
            var body = doc.SelectSingleNode("//body")?.InnerText;

            if (!string.IsNullOrEmpty(body))
            {
                // Drops the resource, so alice@host/phone is reported as alice@host.
                string senderJid = from.Contains('/') ? from.Split('/')[0] : from;
                OnMessageReceived?.Invoke($"{senderJid}: {body}");
            }
        }
        catch (Exception ex)
        {
            OnError?.Invoke($"Message processing error: {ex.Message}");
        }
    }

    /// <summary>
    /// No reply is read here; with AutoFlush the text has been flushed when the task completes.
    /// </summary>
    private async Task SendAsync(string data)
    {
        await _writer.WriteAsync(data);
    }

    /// <summary>
    /// Returns whatever one read delivers, up to 1024 chars, or an empty string at end of stream.
    /// </summary>
    private async Task<string> ReadResponseAsync()
    {
        var buffer = new char[1024];
        var length = await _reader.ReadAsync(buffer, 0, buffer.Length);
        return new string(buffer, 0, length);
    }

    // Читает, пока не придёт marker (и end после него, если задан)
    private async Task<string> ReadUntil(string marker, string? end = null)
    {
        var buffer = new StringBuilder();
        var readBuffer = new char[256];

        while (true)
        {
            var length = await _reader.ReadAsync(readBuffer, 0, readBuffer.Length);
            if (length == 0) break;

            buffer.Append(readBuffer, 0, length);
            var current = buffer.ToString();

            // With marker id='a' and end </iq>, text ending in <iq id='a' type='result'> keeps
            // reading until </iq> follows; end is searched from the marker's first position.
            if (current.Contains(marker) && (end == null || current.IndexOf(end, current.IndexOf(marker)) >= 0))
                return current;
        }

        // At end of stream everything read so far is returned, whether or not the marker came.
        return buffer.ToString();
    }

    // Полная строфа <iq> с этим id из прочитанного, или null, если она ещё не пришла целиком
    private static string? IqStanza(string data, string iqId)
    {
        int at = data.IndexOf($"id='{iqId}'");
        int end = at < 0 ? -1 : data.IndexOf("</iq>", at);
        if (end < 0) return null;
        // Searches backward from the id for the opening tag; 5 is the length of </iq>. For xx<iq
        // id='a'>...</iq>, at is 6, start 2 and end 16, giving the 19 chars from index 2.
        int start = data.LastIndexOf("<iq", at);
        return data.Substring(start, end + 5 - start);
    }

    /// <summary>
    /// Random part runs from 1000 to 9998 because the upper bound is exclusive, followed by the
    /// current tick count.
    /// </summary>
    private string GenerateId() => $"id_{_random.Next(1000, 9999)}_{DateTime.Now.Ticks}";

    private string XmlEscape(string text)
    {
        // Null or empty text comes back unchanged. & is replaced first so the entities added
        // afterwards are not escaped again; a<b&'c becomes a&lt;b&amp;&apos;c.
        if (string.IsNullOrEmpty(text)) return text;
        
        return text
            .Replace("&", "&amp;")
            .Replace("<", "&lt;")
            .Replace(">", "&gt;")
            .Replace("\"", "&quot;")
            .Replace("'", "&apos;");
    }

    /// <summary>
    /// Sends the closing stream tag and waits at most one second for the write, ignoring any error,
    /// including a call before connecting; then closes writer, reader, stream and socket, and the
    /// null checks let this run on a client that never connected.
    /// </summary>
    public void Disconnect()
    {
        try
        {
            _ = SendAsync("</stream:stream>").Wait(1000);
        }
        catch { }
        _writer?.Close();
        _reader?.Close();
        _stream?.Close();
        _tcpClient?.Close();
    }

    /// <summary>
    /// Reports TcpClient.Connected, which reflects the socket state as of its last I/O rather than
    /// a live check.
    /// </summary>
    public bool IsConnected => _tcpClient?.Connected == true;
}
