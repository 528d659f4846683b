/*
 * Stored file attached to one chatMessage, keeping raw bytes, name and timestamp.
 */
using cybetix.client.func;
using telegramLib.db;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


using pLib.func.pring;

namespace telegramLib.db
{
    //Класс файла в чате
    public class chatMessageFile
    {
        //Primary key
        public virtual long Id { get; set; }

        /// <summary>
        /// The file content kept whole in the row.
        /// </summary>
        public virtual byte[] data { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual string name { get; set; }
        /// <summary>
        /// By naming convention, the foreign key for the chatMessage navigation.
        /// </summary>
        public virtual long chatMessageId { get; set; }
        public virtual chatMessage chatMessage { get; set; }
    }
}
