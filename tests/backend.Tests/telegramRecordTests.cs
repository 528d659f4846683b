/*
 * Checks that the record side of the Telegram library reads back what it writes. The tests create
 * bots, bot users, alarms, alarm lists, chat messages and SMS phones through the library's func,
 * api, load and add calls, or straight through the database context. They then fetch the same rows
 * by other keys. All api calls use the docker bot key and go to the REST server that apiFixture
 * provides. Each new bot takes its name and connection id from one shared counter, so bots made by
 * different tests never clash.
 */
using telegramLib.func;
using Xunit;
using db = telegramLib.db;

namespace backend.Tests;

/// <summary>
/// The record halves of telegramLib: each job through the REST stand-in (api) and the database.
/// </summary>
public class telegramRecordTests : IClassFixture<apiFixture>
{
    static readonly string key = pLib.globalConst.apiKeyForDockerBot;
    /// <summary>
    /// Shared by every test in the class. Interlocked.Increment hands each newBot call a number no
    /// other call gets, even when tests run at the same time.
    /// </summary>
    static int next;

    static async Task<db.bot> newBot()
    {
        int n = Interlocked.Increment(ref next);
        // The first bot gets name "bot 1" and conId "91", so byConId and exists.forInitNew match
        // only this bot. prod starts false, so the bot appears in allTest.
        return await bot.api.putData.putNewAsync(new db.bot { name = "bot " + n, conId = "9" + n, conSecret = "", prod = false, timeStamp = DateTime.Now }, key);
    }

    static async Task<db.botUser> newUser(long tgmUserId, long botId)
    {
        // initNew hands nothing back, so the user is read back by its Telegram id and bot id to
        // get its database row.
        botUser.func.initNew("user", null, null, null, null, null, "private", tgmUserId, botId, false);
        return await botUser.api.getData.byTGMUserIdAndBotId(tgmUserId, botId, key);
    }

    [Fact]
    public async Task bots_and_users_are_kept_and_a_user_registers_once_per_bot()
    {
        var b = await newBot();
        Assert.True(bot.exists.forInitNew(b.name));
        Assert.Equal(b.Id, (await bot.api.getData.byConId(b.conId, key)).Id);
        Assert.Contains(await bot.api.getData.allTest(key), w => w.Id == b.Id);
        b.prod = true;
        // Saving prod = true should move the bot into allProd. load.byIdAsync then re-reads it by
        // the other path to show that the change was stored.
        await bot.api.putData.putModifyAsync(b, key);
        Assert.Contains(await bot.api.getData.allProd(key), w => w.Id == b.Id);
        Assert.True((await bot.load.byIdAsync(b.Id)).prod);

        botUser.func.initNew("ann", "Ann", null, null, null, null, "private", 501, b.Id, true);
        // A second registration of Telegram user 501 on the same bot must not add a row.
        // Assert.Single fails on two rows, and the first call's user name and admin flag are
        // expected to remain.
        botUser.func.initNew("ann2", "Ann", null, null, null, null, "private", 501, b.Id, false);
        var user = Assert.Single(await botUser.api.getData.byBotId(b.Id, key));
        // lastName was passed as null and is expected back as an empty string.
        Assert.Equal(("ann", "", true), (user.userName, user.lastName, user.isAdmin));
        Assert.Equal(user.Id, (await botUser.api.getData.byTGMUserIdAndBotId(501, b.Id, key)).Id);
        Assert.Contains(await botUser.api.getData.allByTGMUserId(501, key), w => w.Id == user.Id);
    }

    [Fact]
    public async Task an_alarm_is_queued_unsent_and_takes_a_file_and_list_users()
    {
        // allarm.func.add queues under bot 1.
        var bot1 = await bot.api.getData.byId(1, key);
        // allarm.func.add takes no bot id and queues under bot 1. When byId(1) does not return Id
        // 1, a new bot is made. That bot gets Id 1 only on an empty table, which the next
        // assertion checks.
        if (bot1.Id != 1)
            bot1 = await newBot();
        Assert.Equal(1, bot1.Id);
        var user = await newUser(601, bot1.Id);

        // Takes the Telegram user id 601, not the database id. The alarm is then found by the
        // user's database Id together with the not-sent filter.
        await allarm.func.add(601, "disk full", 4001);
        var alarm = Assert.Single(await allarm.api.getData.byClientUserIdAndNotSended(user.Id, key));
        // kbTriger comes back as a long, hence 4001L in the expected tuple.
        Assert.Equal(("disk full", 4001L), (alarm.messageText, alarm.kbTriger));
        Assert.Contains(await allarm.load.allNotSendedAsync(), w => w.Id == alarm.Id);

        allarmFile.func.initNew(new byte[] { 7, 8 }, alarm.Id, "log.txt", out var file);
        Assert.Equal("log.txt", allarmFile.load.all().Single(w => w.Id == file.Id).name);

        var list = new db.alarmList { name = "admins" };
        // The alarm list is added through the EF context rather than an api put. SaveChanges fills
        // list.Id, which the membership below refers to.
        using (var context = new telegramLib.model())
        {
            context.alarmLists.Add(list);
            context.SaveChanges();
        }
        var member = await alarmListUser.api.putData.putNewAsync(new db.alarmListUser { alarmListId = list.Id, botUserId = user.Id }, key);
        Assert.Equal(member.Id, Assert.Single(await alarmListUser.load.byAlarmId(list.Id)).Id);
        Assert.Single(await alarmListUser.api.getData.byAlarmId(list.Id, key));
    }

    [Fact]
    public async Task a_chat_message_is_stored_before_its_files()
    {
        var user = await newUser(701, (await newBot()).Id);
        // The message is stored with two files. Both are then found by the message's Id, so the
        // message row must exist before its files point to it.
        chatMessage.func.initNew("printer jammed", user.Id, new List<db.chatMessageFile>
        {
            new db.chatMessageFile { name = "a.jpg", data = new byte[] { 1 } },
            new db.chatMessageFile { name = "b.jpg", data = new byte[] { 2 } },
        });

        var message = Assert.Single(await chatMessage.api.getData.allByUserIdAndNotInTicket(user.Id, key));
        Assert.Equal("printer jammed", message.messageText);
        // Sorted by name, so the test does not depend on the order in which the files are
        // returned.
        Assert.Equal(new[] { "a.jpg", "b.jpg" }, (await chatMessageFile.api.getData.all(message.Id, key)).Select(f => f.name).OrderBy(n => n));
        Assert.Equal(2, (await chatMessageFile.load.byChatMessage(message.Id)).Count);
    }

    [Fact]
    public async Task sms_phones_and_their_user_lists_are_kept()
    {
        var phone = await smsPhone.api.putData.putNewAsync(new db.smsPhone { guid = "phone-1", client = "Firm A", lastOnline = DateTime.Now }, key);
        Assert.Equal(phone.Id, (await smsPhone.load.byGUID("phone-1")).Id);
        Assert.Single(await smsPhone.api.getData.byClient("Firm A", key));

        // The entry is made through add.initAsync and changed through the api put. Both read paths
        // must then show botUserId 6, not 5.
        var entry = await smsPhoneUserList.add.initAsync(new db.smsPhoneUserList { smsPhoneId = phone.Id, botUserId = 5 });
        entry.botUserId = 6;
        await smsPhoneUserList.api.putData.putModifyAsync(entry, key);
        Assert.Equal(6, Assert.Single(await smsPhoneUserList.api.getData.bySmsPhone(phone.Id, key)).botUserId);
        Assert.Single(await smsPhoneUserList.load.bySmsPhone(phone.Id));
    }
}
