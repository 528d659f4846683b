/*
 * Routes of the REST back-end stand-in for part 013 (telegramLib.func.*.api: bots, bot users,
 * alarms, chat messages and files, SMS phones).
 */
using telegramLib.db;
using telegramFunc = telegramLib.func;

namespace stubApi;

public partial class routes
{
    static void part013(routes t)
    {
        t.of<alarmListUser>("telegram/alarmListUser", typeof(telegramFunc.alarmListUser))
            .one("byId", "load.byIdAsync")
            .list("byAlarmId", "load.byAlarmId")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<allarm>("telegram/allarm", typeof(telegramFunc.allarm))
            .one("byId", "load.byIdAsync")
            .list("byClientUserIdAndNotSended", (a, id) => a.userId == long.Parse(id) && !a.sended)
            .list("all/notSended", "load.allNotSendedAsync")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<bot>("telegram/bot", typeof(telegramFunc.bot))
            .one("byId", "load.byIdAsync")
            .one("byConId", "load.byConIdAsync")
            .one("byName", "load.byNameAsync")
            .list("all", "load.allAsync")
            .list("all/prod", "load.allProdAsync")
            .list("all/test", "load.allTestAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<botUser>("telegram/botUser", typeof(telegramFunc.botUser))
            .one("byId", "load.byIdAsync")
            .list("byBotId", "load.byBotIdAsync")
            .oneOrNull("byTGMUserIdAndBotId", "load.byTGMUserIdAndBotIdAsync")
            .list("all", "load.all")
            .list("all/allByTGMUserId", "load.byTGMUserId")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<chatMessage>("telegram/chatMessage", typeof(telegramFunc.chatMessage))
            .one("byId", "load.byId")
            .list("allByUserIdAndNotInTicket", "load.allByUserIdAndNotInTicketAsync")
            .list("all", "load.all")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<chatMessageFile>("telegram/chatMessageFile", typeof(telegramFunc.chatMessageFile))
            .one("byId", "load.byId")
            .list("allByUserIdAndNotInTicket", op.by(1, c =>
            {
                using (var m = new telegramLib.model())
                    return m.chatMessageFiles.Where(f => m.chatMessages.Any(x => x.Id == f.chatMessageId && x.userId == c.id(0) && !x.addedToItTicket)).ToList();
            }))
            .list("all/byChatMessage", "load.byChatMessage")
            .list("all", "load.all")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<smsPhone>("telegram/smsPhone", typeof(telegramFunc.smsPhone))
            .one("byId", "load.byIdAsync")
            .one("byGUID", "load.byGUID")
            .list("all", "load.allAsync")
            .list("byClient", "load.byClient")
            .post("new", "add.initAsync")
            .put("modify");

        t.of<smsPhoneUserList>("telegram/smsPhoneUserList", typeof(telegramFunc.smsPhoneUserList))
            .one("byId", "load.byIdAsync")
            .list("bySmsPhone", "load.bySmsPhone")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");
    }
}
