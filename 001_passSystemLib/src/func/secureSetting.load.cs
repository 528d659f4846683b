/*
 * Reads secureSetting rows from the database, and each call opens its own model context. The async
 * variants run the synchronous query on a thread-pool thread through Task.Run.
 */
using passSystemLib.db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace passSystemLib.func
{
    public partial class secureSetting
    {
        public class load
        {
            /// <summary>
            /// Private, and called only by allAsync.
            /// </summary>
            static List<passSystemLib.db.secureSetting> all()
            {
                using (model o = new model())
                return o.secureSettings.ToList();
            }

            public static async Task<List<passSystemLib.db.secureSetting>> allAsync()
            {
                return await Task.Run(() =>
                {
                    return all();
                });
            }

            public static passSystemLib.db.secureSetting byId(Int64 incId)
            {
                using (model o = new model())
                // FirstOrDefault returns null when no row has this Id.
                return o.secureSettings.Where(w => w.Id == incId).FirstOrDefault();
            }

            public static async Task<passSystemLib.db.secureSetting> byIdAsync(Int64 incId)
            {
                return await Task.Run(() =>
                {
                    return byId(incId);
                });
            }
        }
    }
}
