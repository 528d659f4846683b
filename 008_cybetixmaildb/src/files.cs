/*
 * Stores one named file as raw bytes with a command string and a time stamp, linked to no other
 * entity.
 */
using System;

namespace cybetix.mail.db
{

    public class files
    {
        public files()
        {
        }
        public virtual long Id { get; set; }
        public virtual string name { get; set; }
        public virtual byte[] data { get; set; }
        public virtual string command { get; set; }
        public virtual DateTime timeStamp { get; set; }
    }
}
