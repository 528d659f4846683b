/*
 * Stores one template attachment as a name and raw bytes. Like msgQueryFile, its nullable sampleId
 * lets the file stand without a sample.
 */
using System;

namespace cybetix.mail.db
{
    public class sampleFile
    {
        public sampleFile()
        {
        }
        public virtual long Id { get; set; }
        public virtual byte[] data { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual string name { get; set; }
        public virtual long? sampleId { get; set; }
        public virtual sample sample { get; set; }
    }
}
