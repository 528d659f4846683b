/*
 * Stored bot record with name, access key, optional secret and a prod-or-test flag. base.cs finds
 * the current bot by passing the client's BotId as text to byConId.
 */
using cybetix.client.func;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using pLib.func.pring;

namespace telegramLib.db
{
    //Класс ots бота
    public class bot
    {
        //Primary key
        public virtual long Id { get; set; }
        //Имя бота
        public virtual string name { get; set; }
        //Таймштамп записи
        public virtual DateTime timeStamp { get; set; }
        //Ключ доступа
        public virtual string conId { get; set; }
        /// <summary>
        /// Nullable, so a bot may be stored without a secret.
        /// </summary>
        public virtual string? conSecret { get; set; }
        //мстоположение: prod server == true; test == false
        public virtual bool prod { get; set; }
    }
}
