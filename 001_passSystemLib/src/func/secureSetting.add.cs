/*
 * Inserts a secureSetting row directly through a new model context and returns the same instance
 * after the save, by which time EF Core has filled in its store-generated Id.
 */
using passSystemLib.db;
using System;
using System.Threading.Tasks;

namespace passSystemLib.func
{
    public partial class secureSetting
    {
        public class add
        {
            public static async Task<passSystemLib.db.secureSetting> initAsync(passSystemLib.db.secureSetting inc)
            {
                using (model o = new model())
                {
                    o.secureSettings.Add(inc);
                    await o.SaveChangesAsync();
                }
                return inc;
            }
        }
    }
}
