/*
 * Plain entity for one row of clientUserProgrammUses: a timestamp, a version value and two ids, of
 * which only programmToClientId is tied by the model to a row.
 */
using System;
using System.Linq.Expressions;

namespace pLib.db
{
    public class clientUserProgrammUse
    {
        public clientUserProgrammUse()
        {
        }

        public virtual long Id { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual long version { get; set; }
        public virtual long clientUserId { get; set; }
        public virtual long programmToClientId { get; set; }

        }

}
