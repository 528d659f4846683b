/*
 * Describes a named mailing list owned by both a client and a client user, each with its own allow
 * flag. Its contacts are reached through mailListToAddressBook join rows.
 */
using System;
using System.Collections.Generic;

namespace cybetix.mail.db
{
    public class mailList
    {
        public mailList()
        {
            // A new list starts with an empty link collection, never null.
            mailListToAddressBooks = new List<mailListToAddressBook>();
        }
        public virtual long Id { get; set; }
        public virtual string name { get; set; }
        public virtual long clientId { get; set; }
        public virtual long clientUserId { get; set; }
        public virtual bool clientAllow { get; set; }
        public virtual bool clientUserAllow { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual IList<mailListToAddressBook> mailListToAddressBooks { get; set; }
    }
}
