/*
 * Hands out model instances; context always builds a fresh model with the parameterless
 * constructor, so the connection comes from OnConfiguring.
 */
namespace pLib.db
{
    public class func
    {
        public func()
        {
        }

        public class load
        {
            /// <summary>
            /// Each call returns a new context that the caller owns and must dispose.
            /// </summary>
            public static model context()
            {
                var db = new model();
                if (db != null)
                {
                    return db;
                }
                else
                {
                    return null;
                }
            }
        }
    }

}
