/*
 * Stores one attachment as a name and raw bytes. msgQueryId is nullable, so a file can exist
 * without a queued message.
 */
using System;
namespace cybetix.mail.db
{
    public class msgQueryFile
    {
        public msgQueryFile()
        {
        }
        public virtual long Id { get; set; }
        public virtual byte[] data { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual string name { get; set; }
        public virtual long? msgQueryId { get; set; }
        public virtual msgQuery msgQuery { get; set; }
    }
}
