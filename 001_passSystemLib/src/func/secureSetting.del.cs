/*
 * Deletes a secureSetting row through a new model context; Remove attaches the detached instance
 * as Deleted, so the DELETE matches on its Id.
 */
using passSystemLib.db;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace passSystemLib.func
{
    public partial class secureSetting
    {
        public class del
        {
            public static async Task initAsync(passSystemLib.db.secureSetting Inc)
            {
                model o = new model();
                o.secureSettings.Remove(Inc);
                await o.SaveChangesAsync();
            }
        }
    }
}
