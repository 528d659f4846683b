/*
 * Creates a context with the parameterless constructor, so it always uses the fixed connection
 * from OnConfiguring.
 */
using mikrotikApiLib;

namespace mikrotikApiLib.db
{

    public class DbContextLoader
    {
        public class ContextLoader
        {
            public static model context()
            {
                var dbContext = new model();

                if (dbContext != null)
                    return dbContext;
                else return null;
            }
        }
    }
}
