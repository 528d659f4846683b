/*
 * Stand-in for the Telegram Bot API (a host that can't be had here). It answers
 * /bot<token>/<method> for the methods the library and the bot example call: sendMessage,
 * sendDocument, sendPhoto, deleteMessage and getUpdates, taking JSON, form or multipart bodies and
 * answering {"ok":true,"result":...} (or {"ok":false,...}). Every bot (token) keeps what it sent,
 * per chat, in store. POST /stub/bot<token>/message {"chat_id":..,"text":..[,"photo":true]} hands
 * that bot an incoming message, which its next getUpdates delivers; GET /stub/bot<token>/sent lists
 * what the bot sent.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace telegramStub;

/// <summary>
/// One message a bot sent: its text (or caption), keyboard, file and whether it was deleted since.
/// </summary>
public class sentMessage
{
    public long messageId { get; set; }
    public string method { get; set; }
    public long chatId { get; set; }
    public string text { get; set; }
    public string replyMarkup { get; set; }
    public string fileName { get; set; }
    public byte[] fileData { get; set; }
    public bool deleted { get; set; }
}

/// <summary>
/// State of one bot token: sent messages and incoming updates not yet confirmed.
/// </summary>
public class botState
{
    public List<sentMessage> sent = new List<sentMessage>();
    public List<JsonObject> updates = new List<JsonObject>();
    public long nextMessageId = 1;
    public long nextUpdateId = 1;
}

public static class store
{
    static Dictionary<string, botState> bots = new Dictionary<string, botState>();

    public static botState of(string token)
    {
        lock (bots)
        {
            if (!bots.TryGetValue(token, out var state))
                bots[token] = state = new botState();
            return state;
        }
    }

    /// <summary>
    /// What the bot sent to one chat, oldest first.
    /// </summary>
    public static List<sentMessage> sentTo(string token, long chatId)
    {
        var state = of(token);
        lock (state)
            return state.sent.Where(w => w.chatId == chatId).ToList();
    }

    /// <summary>
    /// Queues an incoming message from chatId (a private chat) for the bot's getUpdates.
    /// </summary>
    public static JsonObject incoming(string token, long chatId, string text, bool photo)
    {
        var state = of(token);
        lock (state)
        {
            long messageId = state.nextMessageId++;
            var user = new JsonObject { ["id"] = chatId, ["is_bot"] = false, ["first_name"] = "user" + chatId };
            var message = new JsonObject
            {
                ["message_id"] = messageId,
                ["date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["chat"] = new JsonObject { ["id"] = chatId, ["type"] = "private", ["first_name"] = "user" + chatId },
                ["from"] = user,
            };
            if (photo)
            {
                message["photo"] = new JsonArray(new JsonObject { ["file_id"] = "in" + messageId, ["file_unique_id"] = "in" + messageId, ["width"] = 0, ["height"] = 0 });
                if (text != null)
                    message["caption"] = text;
            }
            else
                message["text"] = text;
            var update = new JsonObject { ["update_id"] = state.nextUpdateId++, ["message"] = message };
            state.updates.Add(update);
            return update;
        }
    }
}

public class server
{
    public static void Main(string[] args)
    {
        var app = build(WebApplication.CreateBuilder(args));
        app.Run();
    }

    /// <summary>
    /// Starts the stand-in on url (e.g. http://127.0.0.1:8081) in this process.
    /// </summary>
    public static WebApplication start(string url)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ApplicationName = typeof(server).Assembly.GetName().Name });
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = build(builder);
        app.StartAsync().Wait();
        return app;
    }

    static WebApplication build(WebApplicationBuilder builder)
    {
        var app = builder.Build();
        // The token is taken from the whole "bot<token>" segment: a route "bot{token}" would look
        // for the last "bot" in it, case-insensitively, and miss tokens that hold "BOT".
        app.MapMethods("/{bot}/{method}", new[] { "GET", "POST" }, (string bot, string method, HttpRequest req) =>
            bot.StartsWith("bot") ? call(bot.Substring(3), method, req) : Task.FromResult(error(404, "Not Found")));
        app.MapPost("/stub/{bot}/message", async (string bot, HttpRequest req) =>
        {
            string token = bot.Substring(3);
            var args = await read(req);
            long.TryParse(args.GetValueOrDefault("chat_id"), out long chatId);
            return ok(store.incoming(token, chatId, args.GetValueOrDefault("text"), args.GetValueOrDefault("photo") == "true"));
        });
        app.MapGet("/stub/{bot}/sent", (string bot) =>
        {
            var state = store.of(bot.Substring(3));
            lock (state)
                return ok(new JsonArray(state.sent.Select(s => (JsonNode)new JsonObject
                {
                    ["method"] = s.method,
                    ["chat_id"] = s.chatId,
                    ["message_id"] = s.messageId,
                    ["text"] = s.text,
                    ["reply_markup"] = s.replyMarkup == null ? null : JsonNode.Parse(s.replyMarkup),
                    ["file_name"] = s.fileName,
                    ["file_size"] = s.fileData?.Length,
                    ["deleted"] = s.deleted,
                }).ToArray()));
        });
        return app;
    }

    static async Task<IResult> call(string token, string method, HttpRequest req)
    {
        var args = await read(req);
        var state = store.of(token);
        switch (method.ToLowerInvariant())
        {
            case "sendmessage":
                if (string.IsNullOrEmpty(args.GetValueOrDefault("text")))
                    return error(400, "Bad Request: message text is empty");
                return send(token, state, method, args, args["text"], null, null);
            case "senddocument":
            case "sendphoto":
                string field = method.ToLowerInvariant() == "senddocument" ? "document" : "photo";
                string reference = args.GetValueOrDefault(field);
                // A file sent in the body is a multipart part named by the field's attach://<name>;
                // any other value is a file id or link.
                bool attached = reference != null && reference.StartsWith("attach://");
                var file = attached && req.HasFormContentType ? (await req.ReadFormAsync()).Files.GetFile(reference.Substring(9)) : null;
                if (string.IsNullOrEmpty(reference) || attached && file == null)
                    return error(400, "Bad Request: there is no " + field + " in the request");
                byte[] data = null;
                if (file != null)
                {
                    using var ms = new MemoryStream();
                    await file.CopyToAsync(ms);
                    data = ms.ToArray();
                }
                return send(token, state, method, args, args.GetValueOrDefault("caption"), file?.FileName ?? reference, data);
            case "deletemessage":
                lock (state)
                {
                    long.TryParse(args.GetValueOrDefault("chat_id"), out long chatId);
                    long.TryParse(args.GetValueOrDefault("message_id"), out long messageId);
                    var m = state.sent.FirstOrDefault(w => w.chatId == chatId && w.messageId == messageId && !w.deleted);
                    if (m == null)
                        return error(400, "Bad Request: message to delete not found");
                    m.deleted = true;
                    return ok(true);
                }
            case "getupdates":
                long.TryParse(args.GetValueOrDefault("offset"), out long offset);
                int limit = int.TryParse(args.GetValueOrDefault("limit"), out int l) && l > 0 ? l : 100;
                int.TryParse(args.GetValueOrDefault("timeout"), out int timeout);
                var until = DateTime.UtcNow.AddSeconds(timeout);
                var stopping = req.HttpContext.RequestServices.GetRequiredService<IHostApplicationLifetime>().ApplicationStopping;
                while (true)
                {
                    lock (state)
                    {
                        // An offset confirms every update before it.
                        state.updates.RemoveAll(w => (long)w["update_id"] < offset);
                        if (state.updates.Count > 0 || DateTime.UtcNow >= until || req.HttpContext.RequestAborted.IsCancellationRequested || stopping.IsCancellationRequested)
                            return ok(new JsonArray(state.updates.Take(limit).Select(u => u.DeepClone()).ToArray()));
                    }
                    await Task.Delay(100);
                }
            default:
                return error(404, "Not Found: method " + method + " is not served");
        }
    }

    static IResult send(string token, botState state, string method, Dictionary<string, string> args, string text, string fileName, byte[] data)
    {
        if (!long.TryParse(args.GetValueOrDefault("chat_id"), out long chatId))
            return error(400, "Bad Request: chat not found");
        var m = new sentMessage { method = method, chatId = chatId, text = text, replyMarkup = args.GetValueOrDefault("reply_markup"), fileName = fileName, fileData = data };
        lock (state)
        {
            m.messageId = state.nextMessageId++;
            state.sent.Add(m);
        }
        long botId = long.TryParse(token.Split(':')[0], out long b) ? b : 0;
        var result = new JsonObject
        {
            ["message_id"] = m.messageId,
            ["date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            ["chat"] = new JsonObject { ["id"] = chatId, ["type"] = "private" },
            ["from"] = new JsonObject { ["id"] = botId, ["is_bot"] = true, ["first_name"] = "bot" + botId },
        };
        string fileId = botId + "_" + m.messageId;
        if (method.ToLowerInvariant() == "senddocument")
            result["document"] = new JsonObject { ["file_id"] = fileId, ["file_unique_id"] = fileId, ["file_name"] = fileName, ["file_size"] = data?.Length };
        else if (method.ToLowerInvariant() == "sendphoto")
            result["photo"] = new JsonArray(new JsonObject { ["file_id"] = fileId, ["file_unique_id"] = fileId, ["width"] = 0, ["height"] = 0, ["file_size"] = data?.Length });
        if (text != null)
            result[method.ToLowerInvariant() == "sendmessage" ? "text" : "caption"] = text;
        return ok(result);
    }

    /// <summary>
    /// The request's parameters from its query, form or JSON body; JSON values that are not
    /// strings are kept as their JSON text (reply_markup, numbers, booleans).
    /// </summary>
    static async Task<Dictionary<string, string>> read(HttpRequest req)
    {
        var args = new Dictionary<string, string>();
        foreach (var q in req.Query)
            args[q.Key] = q.Value.ToString();
        if (req.HasFormContentType)
        {
            var form = await req.ReadFormAsync();
            foreach (var f in form)
                args[f.Key] = f.Value.ToString();
        }
        else if (req.ContentType != null && req.ContentType.StartsWith("application/json"))
        {
            using var doc = await JsonDocument.ParseAsync(req.Body);
            foreach (var p in doc.RootElement.EnumerateObject())
                args[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
        }
        return args;
    }

    static JsonSerializerOptions readable = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static IResult ok(JsonNode result) =>
        Results.Text(new JsonObject { ["ok"] = true, ["result"] = result }.ToJsonString(readable), "application/json");

    static IResult error(int code, string description) =>
        Results.Text(new JsonObject { ["ok"] = false, ["error_code"] = code, ["description"] = description }.ToJsonString(), "application/json", statusCode: code);
}
