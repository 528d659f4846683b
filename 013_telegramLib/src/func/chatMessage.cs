/*
 * Stores, changes, removes and queries chat messages directly in the local database through the
 * Entity Framework context model. Each method opens its own new model instance, so entities passed
 * in or returned are not tracked by any context the caller holds. func.initNew saves a fresh
 * message, marked as not yet in a ticket, before any of its files. That save is what assigns the
 * Id each chatMessageFile row points to. The load methods return the unticketed messages for one
 * user or for everyone.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using telegramLib.db;
using Telegram.Bot.Types;
using Telegram.Bot.Types.ReplyMarkups;

namespace telegramLib.func
{
    public partial class chatMessage
    {
        public class func
        {
            /// <summary>
            /// Saves a new message stamped with local time, then saves one chatMessageFile for each
            /// entry in incFiles, taking only its data and name. Every save is separate, so a
            /// failure partway through leaves the message and the earlier files already stored.
            /// </summary>
            public static void initNew(string incText, long incUserId, List<db.chatMessageFile> incFiles)
            {
                db.chatMessage sample = new db.chatMessage();

                sample.addedToItTicket = false;
                sample.messageText = incText;
                sample.userId = incUserId;
                sample.timeStamp = DateTime.Now;

                @add.init(sample);

                // работаем с файлами, если они есть
                if (incFiles != null)
                {
                    foreach (db.chatMessageFile item in incFiles)
                    {
                        db.chatMessageFile tmpToSave = new db.chatMessageFile();

                        // sample.Id holds a real key here only because @add.init has already run
                        // SaveChanges on sample.
                        chatMessageFile.func.initNew(
                            item.data,
                            sample.Id,
                            item.name,
                            out tmpToSave);
                    }
                }
            }

            /// <summary>
            /// Same as the overload above but without files. Both leave addedToItTicket false, so
            /// the new message appears in the not-in-ticket queries below.
            /// </summary>
            public static void initNew(string incText, long incUserId)
            {
                db.chatMessage sample = new db.chatMessage();

                sample.addedToItTicket = false;
                sample.messageText = incText;
                sample.userId = incUserId;
                sample.timeStamp = DateTime.Now;

                @add.init(sample);
            }

        }

        public class @add
        {
            /// <summary>
            /// Clears inc.user before Add, because Add marks every reachable entity as new and
            /// would otherwise insert the linked user too. Returns the same instance, now carrying
            /// its generated Id.
            /// </summary>
            public static async Task<db.chatMessage> initAsync(db.chatMessage inc)
            {
                using model db = new model();

                inc.user = null;

                db.chatMessages.Add(inc);
                await db.SaveChangesAsync();

                return inc;
            }

            /// <summary>
            /// Unlike initAsync, this keeps inc.user, so any user object attached to inc is added
            /// along with the message.
            /// </summary>
            public static void init(db.chatMessage inc)
            {
                using model db = new model();

                //загружаем в контекст базы
                db.chatMessages.Add(inc);
                db.SaveChanges();//записываем чтобы создать ид
            }
        }

        public class del
        {
            /// <summary>
            /// Remove on a fresh context attaches the detached object and marks it deleted, so only
            /// its key has to match a stored row. If no row has that key, SaveChanges throws.
            /// </summary>
            public static async Task initAsync(db.chatMessage Inc)
            {
                using model db = new model();
                db.chatMessages.Remove(Inc);
                await db.SaveChangesAsync();
            }

            public static void init(db.chatMessage Inc)
            {
                using model db = new model();
                db.chatMessages.Remove(Inc);
                db.SaveChanges();
            }
        }

        public class modify
        {
            /// <summary>
            /// Marking the whole entry Modified makes SaveChanges write every column from Inc, so
            /// any field left unset on Inc overwrites the stored value.
            /// </summary>
            public static void init(db.chatMessage Inc)
            {
                using model db = new model();
                if (db == null)
                    return;

                db.Entry(Inc).State = EntityState.Modified;
                db.SaveChanges();
            }
        }

        public class load
        {

            public static List<db.chatMessage> allByUserIdAndNotInTicket(long incUserId)
            {// получить список СООБЩЕНИЙ по признаку что не добавлено в обращение
                using model db = new model();
                if (db == null)
                    return null;

                // The filter runs in the database. A user with no matching messages gets an empty
                // list, not null.
                return db.chatMessages.Where(w => w.addedToItTicket == false && 
                w.userId == incUserId).ToList();
            }

            public static async Task<List<db.chatMessage>> allByUserIdAndNotInTicketAsync(long incUserId)
            {// получить список СООБЩЕНИЙ по признаку что не добавлено в обращение
                using model db = new model();
                if (db == null)
                    return null;

                return await db.chatMessages.Where(w => w.addedToItTicket == false && 
                w.userId == incUserId).ToListAsync();
            }


            public static List<db.chatMessage> all()
            {// получить весь список
                using model db = new model();
                if (db == null)
                    return null;

                return db.chatMessages.ToList();
            }

            public static List<db.chatMessage> allNotInTicket()
            {// получить весь список ПО ПРИЗНАКУ ТОЛЬКО НЕ В ОБРАЩЕНИИ
                using model db = new model();
                if (db == null)
                    return null;

                return db.chatMessages.Where(w => w.addedToItTicket == false).ToList();
            }

            public static db.chatMessage byId(long incId)
            {
                using model db = new model();
                if (db == null)
                    return null;

                // Returns null when no row has that Id.
                return db.chatMessages.Where(w => w.Id == incId).FirstOrDefault();
            }

        }
    }
}
