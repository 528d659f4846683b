/*
 * Stores, updates, deletes and reads chat message files directly in the local database through the
 * Entity Framework context model, each call with its own new context. func.initNew is the path
 * chatMessage.func.initNew uses for each attachment. It stamps the row and saves it through
 * @add.init, then hands the saved instance back through an out parameter. The load methods return
 * one file, every file, or the files of one chat message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Telegram.Bot.Types.ReplyMarkups;
using telegramLib.db;

namespace telegramLib.func
{
    public partial class chatMessageFile
    {
        public class func
        {
            public static void initNew(byte[] incData, long chatMessageId, string fileName, out db.chatMessageFile outItem)
            {
                outItem = null;

                db.chatMessageFile sample = new db.chatMessageFile();

                sample.data = incData;
                sample.chatMessageId = chatMessageId;
                sample.name = fileName;
                sample.timeStamp = DateTime.Now;

                @add.init(sample, out outItem);
            }
        }

        public class @add
        {
            public static void init(db.chatMessageFile inc)
            {
                using model db = new model();

                //загружаем в контекст базы
                db.chatMessageFiles.Add(inc);
                db.SaveChanges();//записываем чтобы создать ид
            }

            /// <summary>
            /// Hands back inc itself through outSample, after SaveChanges has filled its key.
            /// </summary>
            public static void init(db.chatMessageFile inc, out db.chatMessageFile outSample)
            {
                using model db = new model();

                //загружаем в контекст базы
                db.chatMessageFiles.Add(inc);
                db.SaveChanges();//записываем чтобы создать ид

                outSample = inc;
            }

            /// <summary>
            /// Clears the chatMessage navigation so that Add inserts only the file row, linked to
            /// its message through chatMessageId alone.
            /// </summary>
            public static async Task<db.chatMessageFile> initAsync(db.chatMessageFile inc)
            {
                using model db = new model();

                inc.chatMessage = null;

                db.chatMessageFiles.Add(inc);
                await db.SaveChangesAsync();

                return inc;
            }
        }

        public class del
        {
            public static async Task initAsync(db.chatMessageFile Inc)
            {
                using model db = new model();
                db.chatMessageFiles.Remove(Inc);
                await db.SaveChangesAsync();
            }

            public static void init(db.chatMessageFile Inc)
            {
                using model db = new model();
                db.chatMessageFiles.Remove(Inc);
                db.SaveChanges();
            }
        }

        public class modify
        {
            public static void init(db.chatMessageFile Inc)
            {
                using model db = new model();
                if (db == null)
                    return;

                // Every column is written from Inc, including the byte array in data, so an Inc
                // with data left null clears the stored content.
                db.Entry(Inc).State = EntityState.Modified;
                db.SaveChanges();
            }
        }

        public class load
        {
            public static List<db.chatMessageFile> all()
            {// получить весь список
                using model db = new model();
                if (db == null)
                    return null;

                return db.chatMessageFiles.ToList();
            }

            public static db.chatMessageFile byId(long incId)
            {
                using model db = new model();
                if (db == null)
                    return null;

                return db.chatMessageFiles.Where(w => w.Id == incId).FirstOrDefault();
            }

            public static async Task<List<db.chatMessageFile>> byChatMessage(long incId)
            {
                using model db = new model();
                if (db == null)
                    return null;

                // A message with no files yields an empty list.
                return await db.chatMessageFiles.Where(w => w.chatMessageId == incId).ToListAsync();
            }

        }

        public class dataGridView
        {
            /// <summary>
            /// The DisplayName attributes supply the column headers when a grid binds to rows of
            /// this type.
            /// </summary>
            public class allSamples
            {
                [DisplayName("№")]
                public long Id { get; set; }

                [DisplayName("Название")]
                public string? email { get; set; }

                [DisplayName("Видим для фирмы")]
                public bool firmVisible { get; set; }
            }
        }

        public class comboBoxs
        {
        }

    }
}
