/*
 * Join row that pairs one mailList with one addressBook, so many lists and contacts can be linked
 * freely.
 */
using System;
namespace cybetix.mail.db
{
    public class mailListToAddressBook
    {
        public mailListToAddressBook()
        {
        }

        public virtual long Id { get; set; }
        /// <summary>
        /// Must hold the same key as the mailList navigation below when both are set.
        /// </summary>
        public virtual long mailListId { get; set; }
        public virtual long addressBookId { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual addressBook addressBook { get; set; }
        public virtual mailList mailList { get; set; }
    }
}
