/*
 * Holds one contact address with a display name and owning client user, and links it to mailing
 * lists through mailListToAddressBook join rows.
 */
using System;
using System.Collections.Generic;

namespace cybetix.mail.db
{
    public class addressBook
    {
        public addressBook()
        {
            // Starts empty rather than null, so callers can add links at once.
            mailListToAddressBooks = new List<mailListToAddressBook>();
        }
        public virtual long Id { get; set; }
        public virtual string address { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual long clientUserId { get; set; }
        public virtual string FIO { get; set; }
        public virtual IList<mailListToAddressBook> mailListToAddressBooks { get; set; }
    }
}
