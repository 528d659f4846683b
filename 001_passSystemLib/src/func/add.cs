/*
 * Inserts one site directly into the database: the collection initializer adds inc to a new
 * context's objects set, SaveChangesAsync writes it, and the same instance is returned.
 */
using Microsoft.EntityFrameworkCore;
using passSystemLib.db;

namespace passSystemLib.func;

public partial class object_
{
    public class add
    {
        public static async Task<passSystemLib.db.@object?> initAsync(passSystemLib.db.@object inc)
        {
            using model db = new model{
                objects = {inc },
            };
            await db.SaveChangesAsync();
            return inc;
        }
    }
}
