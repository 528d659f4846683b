/*
 * Stored record for one SMS phone: its guid, last time seen, charge level and client.
 */
using cybetix.client.func;
using telegramLib.db;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


using pLib.func.pring;

namespace telegramLib.db
{
    public class smsPhone
    {
        public smsPhone()
        {
            // Sets the charge level to zero, its Int16 default.
            chargeLVL = 0;
        }

        //Primary key
        public virtual long Id { get; set; }
        public virtual string guid { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime lastOnline { get; set; }

        public Int16 chargeLVL { get; set; }

        public string client { get; set; }
    }
}
