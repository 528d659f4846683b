/*
 * Stores one blocked address per row with the time it was recorded. The string is kept exactly as
 * given.
 */
using System;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class blockAddressBook
    {
        public blockAddressBook()
        {

        }
        public virtual long Id { get; set; }
        public virtual string address { get; set; }
        public virtual DateTime timeStamp { get; set; }
    }
}
