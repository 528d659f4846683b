/*
 * Stored chat user of one bot, holding the Telegram profile fields, an admin flag and the last
 * time seen. base.cs looks a user up by passing the incoming chat id and the bot's Id, so records
 * are found by that pair. The botId value and the bot navigation link the user to its bot record.
 */
using cybetix.client.func;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using pLib.func.pring;

namespace telegramLib.db
{
    //Класс описывающий пользователя
    public class botUser
    /*
        <userName> User's nick name.</userName>
        <firstName> User's first name.</firstName>
        <lastName> User's last name.</lastName>
        <bio> User's bio information.</bio>
        <description> Description if personal chat.</description>
        <title> Chat title.</title>
        <type> Chat/user type.</type>
     */
    {
        /// <summary>
        /// Parameterless constructor; every property starts at its type default.
        /// </summary>
        public botUser() {}

        //Primary key
        public virtual long Id { get; set; }
        //user name
        public virtual string? userName { get; set; }
        //firstNmae
        public virtual string? firstName { get; set; }
        //lastNmae
        public virtual string? lastName { get; set; }
        //bio
        public virtual string? bio { get; set; }
        //description
        public virtual string? description { get; set; }
        //title
        public virtual string? title { get; set; }
        //type
        public virtual string? type { get; set; }
        //Ссылка на OTS бота ? Объект ots бота
        public virtual long botId { get; set; }
        //Таймштамп записи
        public virtual DateTime timeStamp { get; set; }
        //Идентификатор пользователя telegram
        public virtual long tgmUserId { get; set; }
        //Может рулить
        public virtual bool isAdmin { get; set; }
        /// <summary>
        /// Nullable and not virtual, unlike the other columns; null means no time has been
        /// recorded.
        /// </summary>
        public DateTime? lastOnline { get; set; }
        //OTS бот
        public virtual bot? bot { get; set; }
    }
}
