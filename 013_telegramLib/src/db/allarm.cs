/*
 * Stored alert message for one chat user, with a sent flag and a timestamp; allarmFile rows attach
 * files to it.
 */
using cybetix.client.func;
using telegramLib.db;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


using pLib.func.pring;

namespace telegramLib.db
{
    public class allarm
    {
        //Primary key
        public virtual long Id { get; set; }
        //сообщение
        public virtual string messageText { get; set; }
        /// <summary>
        /// Tracks whether this alert has gone out yet.
        /// </summary>
        public virtual bool sended { get; set; }
        //Таймштамп сообщения
        public virtual DateTime timeStamp { get; set; }
        /// <summary>
        /// By Entity Framework Core naming convention, this pairs with the user navigation as its
        /// foreign key.
        /// </summary>
        public virtual long userId { get; set; }
        public virtual long kbTriger { get; set; }
        //Ссылка на пользователя чата;
        public virtual botUser? user { get; set; }
    }
}
