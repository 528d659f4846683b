/*
 * Stores binary attachments for alarms (allarmFile rows) directly in the database through the EF
 * context model. func.initNew builds a row from raw bytes, an alarm id and a file name and passes
 * it to add.init; the out overload of add.init hands back the same instance after SaveChanges has filled
 * in its generated key. del and modify attach a detached entity to a fresh context and act by its
 * key, and load returns every row together with its data. dataGridView holds a row shape for
 * display in a grid.
 */
using telegramLib.db;
using System.ComponentModel;
using Microsoft.EntityFrameworkCore;

namespace telegramLib.func
{
    public class allarmFile
    {
        public class func
        {
            /// <summary>
            /// incAllarmId is stored as allarmId, which ties the file to that alarm, and fileName as
            /// its name; the timestamp is local time.
            /// </summary>
            public static void initNew(byte[] incData, long incAllarmId, string fileName, out telegramLib.db.allarmFile outItem)
            {
                outItem = null!;
                telegramLib.func.allarmFile.@add.init(new telegramLib.db.allarmFile
                {
                    data = incData,
                    allarmId = incAllarmId,
                    name = fileName,
                    timeStamp = DateTime.Now
                }, out outItem);
            }
        }
        public class @add
        {
            public static void init(telegramLib.db.allarmFile inc)
            {
                using model cdb = new model();
                cdb.allarmFiles.Add(inc);
                cdb.SaveChanges();
            }
            /// <summary>
            /// Returns the inserted instance itself, which now holds the key the database
            /// generated.
            /// </summary>
            public static void init(telegramLib.db.allarmFile inc, out telegramLib.db.allarmFile outSample)
            {
                using model cdb = new model();
                cdb.allarmFiles.Add(inc);
                cdb.SaveChanges();
                outSample = inc;
            }
        }
        public class del
        {
            /// <summary>
            /// Remove on a new context attaches Inc and marks it as deleted, so only its key has to
            /// be correct. SaveChangesAsync throws if no row with that key exists, because EF
            /// expects exactly one affected row.
            /// </summary>
            public static async Task initAsync(telegramLib.db.allarmFile Inc)
            {
                using model cdb = new model();
                cdb.allarmFiles.Remove(Inc);
                await cdb.SaveChangesAsync();
            }
            public static void init(telegramLib.db.allarmFile Inc)
            {
                using model cdb = new model();
                cdb.allarmFiles.Remove(Inc);
                cdb.SaveChanges();
            }
        }
        public class modify
        {
            public static void init(telegramLib.db.allarmFile Inc)
            {
                using model cdb = new model();
                cdb.Entry(Inc).State = EntityState.Modified;
                cdb.SaveChanges();
            }
        }

        public class load
        {
            /// <summary>
            /// Loads every attachment including its byte data, so the result grows with all the
            /// files stored.
            /// </summary>
            public static List<telegramLib.db.allarmFile> all()
            {
                using model cdb = new model();
                return cdb.allarmFiles.ToList();
            }
        }

        public class dataGridView
        {
            /// <summary>
            /// The DisplayName attributes set the column headers a grid shows when it is bound to a
            /// list of these objects.
            /// </summary>
            public class allSamples
            {
                [DisplayName("№")]
                public long Id { get; set; }

                [DisplayName("Название")]
                public string email { get; set; }

                [DisplayName("Видим для фирмы")]
                public bool firmVisible { get; set; }
            }
        }

        public class comboBoxs
        {
        }
    }
}
