/*
 * Reads bills straight from the database through EF Core instead of the web service. Each method
 * opens its own accounting.model context, runs one query and returns entities, so nothing is
 * shared between calls. The async methods either await EF Core's ToListAsync or run the
 * synchronous all and byId on the thread pool through Task.Run.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace accounting.func
{
    public partial class billToPay
    {
        public partial class load
        {
            /// <summary>
            /// Private, so callers reach it through allAsync; it loads the whole table without a
            /// filter.
            /// </summary>
            private static List<accounting.db.billToPay> all()
            {
                var context = new accounting.model();
                return context.billToPays.ToList();
            }
            public static async Task<List<accounting.db.billToPay>> allInWork()
            {
                // Bills in work are those with disabled false and payed false, so a paid or
                // disabled bill is left out.
                var context = new accounting.model();
                return await context.billToPays
                    .Where(w => w.disabled == false && w.payed == false)
                    .ToListAsync();
            }
            public static async Task<List<accounting.db.billToPay>> allActive()
            {
                var context = new accounting.model();
                return await context.billToPays
                    .Where(w => w.disabled == false)
                    .ToListAsync();
            }
            public static async Task<List<accounting.db.billToPay>> allAsync()
            {
                return await Task.Run(() =>
                {
                    return all();
                });
            }
            /// <summary>
            /// Newest first by Id, at most 100 rows, and fewer if the table holds fewer.
            /// </summary>
            public static async Task<List<accounting.db.billToPay>> take100Async()
            {
                var context = new accounting.model();
                return await context.billToPays.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            }
            public static async Task<List<accounting.db.billToPay>> take(int takeCount)
            {
                var context = new accounting.model();
                return await context.billToPays.OrderByDescending(ob => ob.Id).Take(takeCount).ToListAsync();
            }
            /// <summary>
            /// Returns null when no row has the key.
            /// </summary>
            public static accounting.db.billToPay? byId(long incId)
            {
                var context = new accounting.model();
                return context.billToPays.Where(w => w.Id == incId).FirstOrDefault();
            }
            /// <summary>
            /// Runs the synchronous lookup on the thread pool so the caller is not blocked.
            /// </summary>
            public static async Task<accounting.db.billToPay?> byIdAsync(long incId)
            {
                return await Task.Run(() =>
                {
                    return byId(incId);
                });
            }
            public static async Task<List<accounting.db.billToPay>> byClient(long incClient)
            {
                var context = new accounting.model();
                return await context.billToPays.Where(w => w.clientId == incClient).ToListAsync();
            }
        }
    }
}
