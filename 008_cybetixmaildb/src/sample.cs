/*
 * Reusable message template owned by a client and a client user, each with an allow flag, holding
 * a subject and body bytes that may be HTML. Attached files live in sampleFile rows that point
 * back here.
 */
using System;
using System.Collections.Generic;

namespace cybetix.mail.db
{
    public class sample
    {
        public sample()
        {
            sampleFiles = new List<sampleFile>();
        }
        public virtual long Id { get; set; }
        public virtual string name { get; set; }
        public virtual string subject { get; set; }
        public virtual long clientUserId { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual long clientId { get; set; }
        public virtual bool clientAllow { get; set; }
        public virtual bool clientUserAllow { get; set; }
        /// <summary>
        /// A stored flag set by callers; nothing here derives it from sampleFiles.
        /// </summary>
        public virtual bool haveFile { get; set; }
        public virtual bool haveStaticFile { get; set; }
        public virtual bool valueUseHTML { get; set; }
        public virtual byte[] valueB { get; set; }
        public virtual IList<sampleFile> sampleFiles { get; set; }
    }
}
