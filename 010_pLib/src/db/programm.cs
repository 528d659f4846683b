/*
 * Plain entity for a programms row: a database-generated Id and three required text columns;
 * licence and version rows point to it through programmId.
 */
using System.Linq.Expressions;

namespace pLib.db
{
    public class programm
    {
        public programm()
        {
        }

        public virtual long Id { get; set; }
        public virtual string name { get; set; }
        public virtual string folder { get; set; }
        public virtual string process { get; set; }

        }

}
