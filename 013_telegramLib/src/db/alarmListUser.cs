/*
 * Stored link row joining one alarmList to one botUser, giving a many-to-many membership.
 */
using cybetix.client.func;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using pLib.func.pring;

namespace telegramLib.db
{
    public class alarmListUser
    {
        //Primary key
        public virtual long Id { get; set; }
        /// <summary>
        /// By Entity Framework Core naming convention, these pair with the alarmList and botUser
        /// navigations as foreign keys.
        /// </summary>
        public virtual long alarmListId { get; set; }
        public virtual long botUserId { get; set; }
        public virtual alarmList alarmList { get; set; }
        //Ссылка на объект БД пользователь OTS бота
        public virtual botUser botUser { get; set; }
    }
}
