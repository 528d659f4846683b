/*
 * Adds one bill straight to the database through a new EF Core context and returns the same
 * object.
 */
using System;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace accounting.func
{
    public partial class billToPay
    {
        public partial class add
        {
            public static async Task<accounting.db.billToPay> initAsync(accounting.db.billToPay inc)
            {
                var context = new accounting.model();
                context.billToPays.Add(inc);
                // SaveChangesAsync writes the insert, and EF Core copies store-generated values
                // back into inc.
                await context.SaveChangesAsync();
                return inc;
            }
        }
    }
}
