using telegramLib.func;
using Xunit;
using db = telegramLib.db;

namespace backend.Tests;

public class telegramDbTests
{
    static int next;

    static async Task<db.bot> newBot()
    {
        int n = Interlocked.Increment(ref next);
        return await bot.add.initAsync(new db.bot { name = "bot " + n, conId = "9" + n, conSecret = "", prod = n % 2 == 0, timeStamp = DateTime.Now });
    }

    static async Task<db.botUser> newUser(long tgmUserId)
    {
        var b = await newBot();
        botUser.func.initNew("user", null, null, null, null, null, "private", tgmUserId, b.Id, false);
        return await botUser.load.byTGMUserIdAndBotIdAsync(tgmUserId, b.Id);
    }

    [Fact]
    public async Task bots_and_users_are_kept_and_a_user_registers_once_per_bot()
    {
        var b = await newBot();
        Assert.True(bot.exists.forInitNew(b.name));
        Assert.Equal(b.Id, (await bot.load.byConIdAsync(b.conId)).Id);
        b.prod = true;
        bot.modify.init(b);
        Assert.Contains((await bot.load.allProdAsync()), w => w.Id == b.Id);

        botUser.func.initNew("ann", "Ann", null, null, null, null, "private", 501, b.Id, true);
        botUser.func.initNew("ann2", "Ann", null, null, null, null, "private", 501, b.Id, false);
        var user = Assert.Single(await botUser.load.byBotIdAsync(b.Id));
        Assert.Equal(("ann", "", true), (user.userName, user.lastName, user.isAdmin));
    }

    [Fact]
    public async Task an_alarm_is_queued_unsent_and_takes_a_file_and_list_users()
    {
        var user = await newUser(601);
        var alarm = await allarm.add.initAsync(new db.allarm { messageText = "disk full", userId = user.Id, kbTriger = 4001, timeStamp = DateTime.Now });
        Assert.Contains(await allarm.load.allNotSendedAsync(), w => w.Id == alarm.Id);
        Assert.Single(await allarm.load.allByChatIdAndNotInTicketAsync(user.Id));

        allarmFile.func.initNew(new byte[] { 7, 8 }, alarm.Id, "log.txt", out var file);
        Assert.Equal("log.txt", allarmFile.load.all().Single(w => w.Id == file.Id).name);

        var list = new db.alarmList { name = "admins" };
        using (var context = new telegramLib.model())
        {
            context.alarmLists.Add(list);
            context.SaveChanges();
        }
        var member = await alarmListUser.add.initAsync(new db.alarmListUser { alarmListId = list.Id, botUserId = user.Id });
        Assert.Equal(member.Id, Assert.Single(await alarmListUser.load.byAlarmId(list.Id)).Id);
    }

    [Fact]
    public async Task a_chat_message_is_stored_before_its_files()
    {
        var user = await newUser(701);
        chatMessage.func.initNew("printer jammed", user.Id, new List<db.chatMessageFile>
        {
            new db.chatMessageFile { name = "a.jpg", data = new byte[] { 1 } },
            new db.chatMessageFile { name = "b.jpg", data = new byte[] { 2 } },
        });

        var message = Assert.Single(chatMessage.load.allByUserIdAndNotInTicket(user.Id));
        Assert.Equal("printer jammed", message.messageText);
        Assert.Equal(new[] { "a.jpg", "b.jpg" }, (await chatMessageFile.load.byChatMessage(message.Id)).Select(f => f.name).OrderBy(n => n));
    }

    [Fact]
    public async Task sms_phones_and_their_user_lists_are_kept()
    {
        var phone = await smsPhone.add.initAsync(new db.smsPhone { guid = "phone-1", client = "Firm A", lastOnline = DateTime.Now });
        Assert.Equal(phone.Id, (await smsPhone.load.byGUID("phone-1")).Id);
        Assert.Single(await smsPhone.load.byClient("Firm A"));

        var entry = await smsPhoneUserList.add.initAsync(new db.smsPhoneUserList { smsPhoneId = phone.Id, botUserId = 5 });
        entry.botUserId = 6;
        smsPhoneUserList.modify.init(entry);
        Assert.Equal(6, Assert.Single(await smsPhoneUserList.load.bySmsPhone(phone.Id)).botUserId);
    }
}
