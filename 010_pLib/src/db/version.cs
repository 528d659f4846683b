/*
 * Release record of a programm: a number, five independent maturity flags, a file path, change
 * notes and an optional date added, tied to its programm through programmId.
 */
using System;
using System.Linq.Expressions;

namespace pLib.db
{
    public class version
    {
        public version()
        {
        }

        public virtual long Id { get; set; }
        public virtual long number { get; set; }
        public virtual bool reliase { get; set; }
        public virtual bool preReliase { get; set; }
        public virtual bool beta { get; set; }
        public virtual bool alpha { get; set; }
        public virtual bool dev { get; set; }
        public virtual long programmId { get; set; }
        public virtual string filePath { get; set; }
        public virtual string changesNew { get; set; }
        public virtual string changesModify { get; set; }
        public DateTime? dtAdded { get; set; }
        public virtual programm programm { get; set; }
        }

}
