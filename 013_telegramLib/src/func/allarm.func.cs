/*
 * Creates and reads alarms (allarm rows). The func helpers queue new unsent alarms through the
 * REST API, while add, modify and load go straight to the database through the EF context model. A
 * queued alarm starts with sended set to false and the current local time, so it appears in the
 * unsent queries of both paths until something marks it as sent.
 */
using telegramLib.db;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System;
using static System.Net.Mime.MediaTypeNames;

namespace telegramLib.func
{
    public partial class allarm
    {
        public class func
        {
            /// <summary>
            /// Always works under bot 1 with the shared docker-bot API key. It finds the bot user
            /// by Telegram user id and that bot's Id; when no such user exists it returns without
            /// queuing anything and without reporting it.
            /// </summary>
            public static async Task add(long sendToUser, string toSend, long kbTrig)
            {
                var tmpBot = await bot.api.getData.byId(1, pLib.globalConst.apiKeyForDockerBot);
                var user = await botUser.api.getData.byTGMUserIdAndBotId(sendToUser, tmpBot.Id, pLib.globalConst.apiKeyForDockerBot);
                if (user != null)
                {
                    // Puts the bot record on the user so that it travels inside the posted alarm.
                    user.bot = tmpBot;
                    await telegramLib.func.allarm.api.putData.putNewAsync(new telegramLib.db.allarm
                    {
                        sended = false,
                        messageText = toSend,
                        userId = user.Id,
                        user = user,
                        kbTriger = kbTrig,
                        timeStamp = DateTime.Now
                    }, pLib.globalConst.apiKeyForDockerBot);
                }
            }

            /// <summary>
            /// Declared async void, so the call returns before the POST completes, and the caller
            /// can neither wait for it nor see its result. botUser must already exist, because only
            /// its Id and the object itself are copied into the alarm.
            /// </summary>
            public static async void initNew(string incText, telegramLib.db.botUser botUser, long kbTriger, string authString)
            {
                await telegramLib.func.allarm.api.putData.putNewAsync(new telegramLib.db.allarm
                {
                    sended = false,
                    messageText = incText,
                    userId = botUser.Id,
                    user = botUser,
                    kbTriger = kbTriger,
                    timeStamp = DateTime.Now
                }, authString);
            }
        }
        public class @add
        {
            public static void init(telegramLib.db.allarm inc)
            {
                using model cdb = new model();
                cdb.allarms.Add(inc);
                cdb.SaveChanges();
            }
            /// <summary>
            /// Clears the user navigation so EF inserts just the alarm row, keyed by userId,
            /// without inserting or attaching the user graph. The returned object carries the new
            /// Id.
            /// </summary>
            public static async Task<telegramLib.db.allarm> initAsync(telegramLib.db.allarm inc)
            {
                using model cdb = new model();
                inc.user = null!;
                cdb.allarms.Add(inc);
                await cdb.SaveChangesAsync();
                return inc;
            }
        }
        public class modify
        {
            /// <summary>
            /// Marks every column as modified, so the whole row is overwritten by primary key from
            /// Inc.
            /// </summary>
            public static void init(telegramLib.db.allarm Inc)
            {
                using model cdb = new model();
                cdb.Entry(Inc).State = EntityState.Modified;
                cdb.SaveChanges();
            }
        }

        public class load
        {
            /// <summary>
            /// Selects alarms with sended == false for the given userId. It runs synchronously and
            /// is reached through the Async wrapper below.
            /// </summary>
            private static List<telegramLib.db.allarm> allByChatIdAndNotInTicket(long incUserId)
            {
                using model cdb = new model();
                return cdb.allarms.Where(w => w.sended == false && w.userId == incUserId).ToList();
            }
            public static async Task<List<telegramLib.db.allarm>> allByChatIdAndNotInTicketAsync(long incId)
            {
                return await Task.Run(() => { return allByChatIdAndNotInTicket(incId); });
            }

            private static List<telegramLib.db.allarm> all()
            {
                using model cdb = new model();
                return cdb.allarms.ToList();
            }

            /// <summary>
            /// Runs its query asynchronously itself, unlike the wrappers here that push a
            /// synchronous query onto the thread pool.
            /// </summary>
            public static async Task<List<telegramLib.db.allarm>> allNotSendedAsync()
            {
                using model cdb = new model();
                return await cdb.allarms.Where(w => w.sended == false).ToListAsync();
            }
            public static async Task<List<telegramLib.db.allarm>> allAsync()
            {
                return await Task.Run(() => { return all(); });
            }

            private static telegramLib.db.allarm byId(long incId)
            {
                using model cdb = new model();
                return cdb.allarms.Where(w => w.Id == incId).FirstOrDefault();
            }

            /// <summary>
            /// Returns null when no alarm has that Id.
            /// </summary>
            public static async Task<telegramLib.db.allarm> byIdAsync(long incId)
            {
                return await Task.Run(() => { return byId(incId); });
            }
        }
    }
}
