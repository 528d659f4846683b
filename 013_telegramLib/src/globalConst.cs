/*
 * Holds process-wide settings for the bots: two Telegram clients, bot names, command texts and
 * groups of alarm trigger codes. apiSrvCurrent probes two backend health URLs in order and returns
 * the base address of the first one that answers. Every REST helper in the library puts that
 * result in front of its routes. newTgmAllarmBankBill keeps a bot record in a static field,
 * reloads it when needed, and queues an unsent alarm for one Telegram user through the alarm API.
 */
using System.Net;
using pLib;
using Telegram.Bot;
using telegramLib.db;

namespace telegramLib;

public class globalConst
{
    public static long version = 1;
    // REAL bot ////
    public static TelegramBotClient botClient1 = new TelegramBotClient(new TelegramBotClientOptions("000000001:BOT_TOKEN_1_PLACEHOLDER", Environment.GetEnvironmentVariable("TELEGRAM_API")));
    public static TelegramBotClient botClient2 = new TelegramBotClient(new TelegramBotClientOptions("000000002:BOT_TOKEN_2_PLACEHOLDER", Environment.GetEnvironmentVariable("TELEGRAM_API")));
    private static string apiProdSrvCheckLink1 = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://tg1.api.example") + "/healthz";
    private static string apiProdSrvCheckLink2 = (Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://tg2.api.example") + "/healthz";
    private static string apiProdSrv01 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://tg1.api.example";
    private static string apiProdSrv02 = Environment.GetEnvironmentVariable("BACKEND_API") ?? "https://tg2.api.example";
    /// <summary>
    /// Makes a blocking HEAD request to the first health URL on every call. Any WebException, which
    /// covers timeouts, refused connections and HTTP error statuses, moves it on to the second URL.
    /// If both fail the result stays an empty string, so callers end up with a bare path such as
    /// "/api/telegram/allarm/all/..." and their HTTP call fails.
    /// </summary>
    public static string apiSrvCurrent()
    {
        var result = "";
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiProdSrvCheckLink1);
        // Redirects are not followed, so the check depends only on the health URL itself and not
        // on whatever host a redirect points to.
        request.AllowAutoRedirect = false;
        request.Method = "HEAD";
        try
        {
            using var response = (HttpWebResponse)request.GetResponse();
            result = apiProdSrv01;
        }
        catch (WebException ex)
        {
            HttpWebRequest request2 = (HttpWebRequest)WebRequest.Create(apiProdSrvCheckLink2);
            request2.AllowAutoRedirect = false;
            request2.Method = "HEAD";
            try
            {
                using var response = (HttpWebResponse)request2.GetResponse();
                result = apiProdSrv02;
            }
            catch (WebException ex1)
            {

            }
        }
        return result;
    }


    // Атрибуты функционального тестирования для телеграм бота //
    public static string greenCurcle = "🟢";
    public static string yellowCurcle = "🟡";
    public static string redCurcle = "🔴";
    public static string[] botNames = new string[]
    {
        "IT Tickets",
        "OW free net Support",
        "OW free net Register",
        "OW Tests",
        "WoW Helper",
        "Corporate VPN Connector",
        "PelvoRo ERP"
    };
    /// <summary>
    /// The size is fixed at eight, and the initializer must list exactly that many items or it
    /// won't compile, so adding a command means changing the size as well.
    /// </summary>
    public static string[] commandStrings = new string[8]
    {
        "/start",
        "Создать заявку IT",
        "Ещё одна заявка",
        "Админ: список заявок",
        "Админ: закрыть заявку",
        "Оставить комментарий",
        "Закрыть",
        "Создать заявку 1c"
    };
    /// <summary>
    /// Each array lists the alarm trigger codes of one monitored source; the inline labels give the
    /// meaning of each code.
    /// </summary>
    public static long[] alarm4KBTrigers = new long[]
    {
        4001, // 5ти минутный тест бота
        4002, // 15ти минутный тест бота
        4003 // Ошибка доступа к боту
    };
    public static long[] alarm10KBTrigers = new long[]
    {
        10000, // 5ти минутный тест бота
        10001, // 15ти минутный тест бота
        10002 // Ошибка доступа к боту
    };
    public static long[] alarmNVRKBTrig = new long[]
    {
        30000, // Ошибка авторизации на видеорегистраторе
        30001,// 5ти минутный тест бота
        30002,// 15ти минутный тест бота
        30003// Ошибка доступа к боту
    };
    public static long[] alarmselfServiceKBTrig = new long[]
    {
        40000,// Ошибка авторизации в заявках
        40001,// 5ти минутный тест бота
        40002 // Ошибка доступа к боту
    };
    public static long[] alarmMikrotikKBTrig = new long[]
    {
        50000,// Ошибка авторизации на роутере
        50001,// 5ти минутный тест бота
        50002 // Ошибка доступа к боту
    };
    public static long[] alarmSMSPhoneKBTrig = new long[]
    {
        60000,// Ошибка авторизации в sms
        60001,// 5ти минутный тест бота
        60002 // Ошибка доступа к боту
    };

    /// <summary>
    /// Bot record shared across calls. It starts as an empty instance rather than null, so the
    /// first call reaches the Id check below and reloads it unless it already has Id 6.
    /// </summary>
    private static bot bot = new bot();


    /// <summary>
    /// Queues a payment notice for the Telegram user tgmUserId under bot 6. It first makes sure the
    /// cached bot is bot 6, then looks up that user for the bot. It then posts an unsent allarm
    /// stamped with the current local time, which leaves it for readers of unsent alarms to
    /// deliver.
    /// </summary>
    private static async Task newTgmAllarmBankBill(string subject, long tgmUserId, string authStr)
    {
        if (bot == null)
        {
            bot = await func.bot.api.getData.byId(6, authStr);
            // After reloading, the method calls itself so that both checks run again on the fresh
            // record before any user lookup.
            await newTgmAllarmBankBill(subject, tgmUserId, authStr); // Пробуем отправить сохранить сообщение
            return;
        }

        // This also catches the initial empty instance and any other bot left in the field, so the
        // notice is only ever tied to bot 6.
        if(bot.Id != 6)
        {
            bot = await func.bot.api.getData.byId(6, authStr);
            await newTgmAllarmBankBill(subject, tgmUserId, authStr); // Пробуем отправить сохранить сообщение
            return;
        }

        var user = await func.botUser.api.getData.byTGMUserIdAndBotId(tgmUserId, bot.Id, authStr);
        // Attaches the cached bot to the user so the posted JSON carries it along with the user.
        user.bot = bot;
        await func.allarm.api.putData.putNewAsync(new allarm
        {
            sended = false,
            messageText = subject,
            userId = user.Id,
            user = user,
            kbTriger = 6, // Платеж недавно зачислился
            timeStamp = DateTime.Now
        }, authStr);
        return;
    }
}
