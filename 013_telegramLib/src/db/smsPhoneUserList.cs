/*
 * Stored link row tying a bot user id to one smsPhone.
 */
using cybetix.client.func;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using pLib.func.pring;

namespace telegramLib.db
{
    public class smsPhoneUserList
    {
        public smsPhoneUserList() {}

        //Primary key
        public virtual long Id { get; set; }
        /// <summary>
        /// A plain id value with no botUser navigation on this class.
        /// </summary>
        public virtual long botUserId { get; set; }
        public virtual long smsPhoneId { get; set; }

        public virtual smsPhone smsPhone { get; set; }
    }
}
