/*
 * Stored chat message from one user, with a flag for whether it has been added to a ticket. Its
 * attached files hang off the chatMessageFiles collection.
 */
using cybetix.client.func;
using telegramLib.db;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


using pLib.func.pring;

namespace telegramLib.db
{
    //Класс описывающий сообщение в чате
    public class chatMessage
    {
        //Primary key
        public virtual long Id { get; set; }
        //сообщение
        public virtual string? messageText { get; set; }
        /// <summary>
        /// Marks messages already added to a ticket.
        /// </summary>
        public virtual bool addedToItTicket { get; set; }
        //Таймштамп сообщения
        public virtual DateTime timeStamp { get; set; }
        /// <summary>
        /// By naming convention, the foreign key for the user navigation.
        /// </summary>
        public virtual long userId { get; set; }
        //Ссылка на пользователя чата;
        public virtual botUser? user { get; set; }
        public virtual IList<chatMessageFile> chatMessageFiles { get; set; }

        /// <summary>
        /// Starts with an empty list, so files can be added to a new message without a null check.
        /// </summary>
        public chatMessage()
        {
            chatMessageFiles = new List<chatMessageFile>();
        }
    }
}
