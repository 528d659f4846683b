/*
 * Runs the Telegram bots against the Bot API server that telegramFixture starts, using the real
 * Telegram.Bot client in globalConst.botClient1. The server's store records every item sent, per
 * token and chat. msgSend is checked for text, inline keyboard, document and photo. Each bot
 * handler gets its input through deliver, which queues an incoming message, fetches it with
 * GetUpdates and confirms it, runs the handler with the message's text and chat id, and returns
 * only what that run sent. Each test takes its own chat id from newChat, so the store's per-chat
 * lists never mix between tests.
 */
using System.Text.Json.Nodes;
using Telegram.Bot;
using Telegram.Bot.Types;
using Telegram.Bot.Types.ReplyMarkups;
using telegramLib;
using telegramLib.func;
using telegramLib.func.bots;
using telegramStub;
using Xunit;

namespace backend.Tests;

public class telegramTests : IClassFixture<telegramFixture>, IClassFixture<apiFixture>
{
    /// <summary>
    /// Must be the token botClient1 uses, because store.sentTo and store.incoming key their records
    /// by token.
    /// </summary>
    const string token1 = "000000001:BOT_TOKEN_1_PLACEHOLDER";

    /// <summary>
    /// newChat increments before returning, so the first test chat is 1001.
    /// </summary>
    static long chat = 1000;

    /// <summary>
    /// A chat of its own for each test, so what one test sent never shows in another.
    /// </summary>
    static long newChat() => Interlocked.Increment(ref chat);

    /// <summary>
    /// Turns the recorded reply_markup JSON into rows of button texts. For example
    /// {"keyboard":[[{"text":"a"},{"text":"b"}]]} with field "keyboard" gives [["a","b"]].
    /// </summary>
    static string[][] rows(string replyMarkup, string field) =>
        JsonNode.Parse(replyMarkup)[field].AsArray().Select(r => r.AsArray().Select(b => (string)b["text"]).ToArray()).ToArray();

    /// <summary>
    /// Gives the same shape from a keyboard object, so an expected keyboard compares directly with
    /// what the store recorded.
    /// </summary>
    static string[][] rows(ReplyKeyboardMarkup kb) => kb.Keyboard.Select(r => r.Select(b => b.Text).ToArray()).ToArray();

    [Fact]
    public async Task msgSend_sends_text_document_and_photo_with_their_keyboards_to_one_chat()
    {
        long chatId = newChat();
        var kb = new ReplyKeyboardMarkup(new[] { new KeyboardButton[] { "a", "b" } });
        await msgSend.txt(globalConst.botClient1, default, kb, "hello", chatId);
        await msgSend.txtInlineKeyBoard(globalConst.botClient1, new InlineKeyboardMarkup(InlineKeyboardButton.WithCallbackData("yes", "y1")), "choose", chatId);
        await msgSend.doc(globalConst.botClient1, default, kb, InputFile.FromStream(new MemoryStream(new byte[] { 1, 2, 3 }), "report.txt"), chatId);
        await msgSend.photo(globalConst.botClient1, default, kb, InputFile.FromStream(new MemoryStream(new byte[] { 4, 5 }), "shot.png"), chatId);

        var sent = store.sentTo(token1, chatId);
        // The store keeps sends in the order they arrived, which here is the order of the awaits
        // above.
        Assert.Equal(new[] { "sendMessage", "sendMessage", "sendDocument", "sendPhoto" }, sent.Select(s => s.method));
        Assert.Equal("hello", sent[0].text);
        Assert.Equal(new[] { new[] { "a", "b" } }, rows(sent[0].replyMarkup, "keyboard"));
        Assert.Equal("choose", sent[1].text);
        // An inline button keeps its callback data, read here by JSON path from the first button
        // of the first row.
        Assert.Equal("y1", (string)JsonNode.Parse(sent[1].replyMarkup)["inline_keyboard"][0][0]["callback_data"]);
        Assert.Equal("report.txt", sent[2].fileName);
        Assert.Equal(new byte[] { 1, 2, 3 }, sent[2].fileData);
        Assert.Equal(new[] { new[] { "a", "b" } }, rows(sent[2].replyMarkup, "keyboard"));
        Assert.Equal("shot.png", sent[3].fileName);
        Assert.Equal(new byte[] { 4, 5 }, sent[3].fileData);
    }

    /// <summary>
    /// Hands the stand-in an incoming message for bot 1 and, as the host does, passes the text and
    /// chat id that getUpdates delivers to the bot's start.
    /// </summary>
    static async Task<List<sentMessage>> deliver(long chatId, string text, Func<ITelegramBotClient, CancellationToken, string, long, Task> start)
    {
        store.incoming(token1, chatId, text, false);
        // Called without an offset, GetUpdates returns the pending updates. The last one is the
        // message queued just above.
        var updates = await globalConst.botClient1.GetUpdates();
        var message = updates.Last().Message;
        // Passing the last update Id + 1 confirms it, so the next deliver in the same test does
        // not receive this update again.
        await globalConst.botClient1.GetUpdates(updates.Last().Id + 1);
        // The chat may already hold earlier messages, so the count taken before the handler runs
        // lets the method return only the new sends.
        int before = store.sentTo(token1, chatId).Count;
        await start(globalConst.botClient1, default, message.Text, message.Chat.Id);
        return store.sentTo(token1, chatId).Skip(before).ToList();
    }

    [Fact]
    public async Task miroVia_answers_every_text_and_photo_with_the_moved_notice()
    {
        // Builds the keyboards the reply uses before any handler runs.
        miroVia.keyboards.initKB();
        long chatId = newChat();
        // The text handler and the photo handler are both fed text. Each must answer once with the
        // same notice and a one-button keyboard with resize_keyboard set.
        foreach (var reply in new[] { await deliver(chatId, "/start", miroVia.start), await deliver(chatId, "anything", miroVia.startPhoto) })
        {
            Assert.Equal(miroVia.strings.answerText[0], Assert.Single(reply).text);
            Assert.Equal(new[] { new[] { "https://t.me/veldelia_bot" } }, rows(reply[0].replyMarkup, "keyboard"));
            Assert.True((bool)JsonNode.Parse(reply[0].replyMarkup)["resize_keyboard"]);
        }
    }

    [Fact]
    public async Task pelvoroSafeNetUserSupport_greets_on_start_and_leaves_no_reply_to_other_text()
    {
        long chatId = newChat();
        var greeting = Assert.Single(await deliver(chatId, "/start", pelvoroSafeNetUserSupport.start));
        Assert.Equal("Доброго дня.\nПоку тут пусто.\n", greeting.text);
        Assert.False(greeting.deleted);

        // For text other than /start the handler sends "_" and then deletes it.
        var other = Assert.Single(await deliver(chatId, "hello", pelvoroSafeNetUserSupport.start));
        Assert.Equal("_", other.text);
        // The handler does not wait for its delete.
        for (int i = 0; i < 50 && !other.deleted; i++)
            await Task.Delay(100);
        Assert.True(other.deleted);
    }

    [Fact]
    public async Task pelvoroWoWHelper_answers_each_menu_text_with_its_reply_and_keyboard()
    {
        pelvoroWoWHelper.keyboards.initKB();
        string auth = cybetix.auth.currentUserWebApiAuthString;
        // The handler path reads this static auth string, so the docker bot key is swapped in. The
        // old value is put back in finally because other tests share the static.
        cybetix.auth.currentUserWebApiAuthString = pLib.globalConst.apiKeyForDockerBot;
        try
        {
            var command = pelvoroWoWHelper.commands._default;
            var reply = pelvoroWoWHelper.commands.msgsToSend;
            // Each entry pairs a menu command with its expected reply and keyboard. Several
            // commands lead to reply[3] with the start keyboard. All entries run in one chat, in
            // this order.
            var expected = new (string text, string reply, ReplyKeyboardMarkup kb)[]
            {
                (command[0], reply[3], pelvoroWoWHelper.keyboards._default.start),
                (command[6], reply[3], pelvoroWoWHelper.keyboards._default.start),
                (command[1], reply[0], pelvoroWoWHelper.keyboards._default.order),
                (command[2], reply[1], pelvoroWoWHelper.keyboards._default.orderProof),
                (command[3], reply[2], pelvoroWoWHelper.keyboards._default.orderCancel),
                (command[4], reply[3], pelvoroWoWHelper.keyboards._default.start),
                (command[5], reply[4], pelvoroWoWHelper.keyboards._default.orderGame),
                (command[7], reply[5], pelvoroWoWHelper.keyboards._default.orderGameProof),
                (command[8], reply[6], pelvoroWoWHelper.keyboards._default.orderGameProof),
                (command[9], reply[7], pelvoroWoWHelper.keyboards._default.orderGameProof),
                (command[10], reply[2], pelvoroWoWHelper.keyboards._default.start),
            };
            long chatId = newChat();
            foreach (var e in expected)
            {
                var sent = Assert.Single(await deliver(chatId, e.text, pelvoroWoWHelper.start));
                Assert.Equal(e.reply, sent.text);
                // Both sides become rows of button texts, so only the labels and their layout are
                // compared.
                Assert.Equal(rows(e.kb), rows(sent.replyMarkup, "keyboard"));
                Assert.True((bool)JsonNode.Parse(sent.replyMarkup)["resize_keyboard"]);
            }
            // Any other text gets no reply.
            Assert.Empty(await deliver(chatId, "hello", pelvoroWoWHelper.start));
        }
        finally
        {
            cybetix.auth.currentUserWebApiAuthString = auth;
        }
    }
}
