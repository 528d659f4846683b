/*
 * The host's part for one bot's replies: reads the bot's updates through
 * telegramLib.globalConst.botClient1 (or botClient2) and hands each message's text and chat id to
 * the bot's start (miroVia's photos to startPhoto), after the bot's keyboards.initKB.
 * pelvoroWoWHelper reads its records with cybetix.auth.currentUserWebApiAuthString, set here to the
 * bot key pLib.globalConst.apiKeyForDockerBot. Stops on Ctrl+C.
 * Usage: bots <pelvoroWoWHelper|miroVia|pelvoroSafeNetUserSupport> [1|2]
 */
using Telegram.Bot;
using Telegram.Bot.Types;
using telegramLib.func.bots;

Func<ITelegramBotClient, CancellationToken, string, long, Task> start, startPhoto = null;
switch (args.Length > 0 ? args[0] : "")
{
    case "pelvoroWoWHelper":
        pelvoroWoWHelper.keyboards.initKB();
        cybetix.auth.currentUserWebApiAuthString = pLib.globalConst.apiKeyForDockerBot;
        start = pelvoroWoWHelper.start;
        break;
    case "miroVia":
        miroVia.keyboards.initKB();
        start = miroVia.start;
        startPhoto = miroVia.startPhoto;
        break;
    case "pelvoroSafeNetUserSupport":
        start = pelvoroSafeNetUserSupport.start;
        break;
    default:
        Console.Error.WriteLine("usage: bots <pelvoroWoWHelper|miroVia|pelvoroSafeNetUserSupport> [1|2]");
        return 1;
}
var botClient = args.Length > 1 && args[1] == "2" ? telegramLib.globalConst.botClient2 : telegramLib.globalConst.botClient1;

using var stop = new CancellationTokenSource();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
int offset = 0;
while (!stop.IsCancellationRequested)
{
    Update[] updates;
    try
    {
        updates = await botClient.GetUpdates(offset, timeout: 30, cancellationToken: stop.Token);
    }
    catch (OperationCanceledException)
    {
        break;
    }
    foreach (var update in updates)
    {
        offset = update.Id + 1;
        var message = update.Message;
        if (message == null)
            continue;
        try
        {
            if (message.Photo != null && startPhoto != null)
                await startPhoto(botClient, stop.Token, message.Caption ?? "", message.Chat.Id);
            else if (message.Text != null)
                await start(botClient, stop.Token, message.Text, message.Chat.Id);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
}
return 0;
