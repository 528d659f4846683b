/*
 * Reads sites straight from the database, and each method opens its own model context and runs one
 * EF Core query. The list methods return an empty list, not null, when no row matches, and
 * byIdAsync returns null for an unknown id.
 */
using Microsoft.EntityFrameworkCore;
using passSystemLib.db;

namespace passSystemLib.func;

public partial class object_
{
    public class load
    {
        public static async Task<List<passSystemLib.db.@object>?> allAsync()
        {
            using model db = new model();
            var response = await db.objects.ToListAsync();
            return response;
        }


        public static async Task<List<passSystemLib.db.@object>?> take100Async()
        {
            using model db = new model();
            // Sorting highest Id first and taking 100 gives the rows with the largest Ids; a table
            // with fewer rows returns all of them.
            var response = await db.objects.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();
            return response;
        }

        public static async Task<List<passSystemLib.db.@object>?> ByClientIdAsync(long incClientId)
        {
            using model db = new model();
            var response = await db.objects.Where(w=>w.clientId == incClientId).OrderByDescending(ob => ob.Id).ToListAsync();
            return response;
        }

        public static async Task<passSystemLib.db.@object?> byIdAsync(long incId)
        {
            using model db = new model();
            var response = await db.objects.Where(w => w.Id == incId).FirstOrDefaultAsync();
            return response;
        }
    }
}
