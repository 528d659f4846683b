/*
 * Supplies the model context used by every database method in the func classes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Configuration;

namespace itLib.db
{
    public class func
    {
        public class load
        {
            /// <summary>
            /// Each call constructs a new model, so no two callers share change tracking and
            /// entities from one call are untracked in the next.
            /// </summary>
            public static model context()
            {
                model db = new model();
                if (db != null)
                {
                    return db;
                }
                return null;
            }
        }
    }
}
