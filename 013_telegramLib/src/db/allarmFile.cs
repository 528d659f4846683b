/*
 * Stored file attached to one allarm, keeping its raw bytes, name and timestamp.
 */
using cybetix.client.func;
using telegramLib.db;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


using pLib.func.pring;

namespace telegramLib.db
{
    public class allarmFile
    {
        //Primary key
        public virtual long Id { get; set; }

        /// <summary>
        /// The file content kept whole in the row.
        /// </summary>
        public virtual byte[] data { get; set; }
        public virtual DateTime timeStamp { get; set; }

        /// <summary>
        /// By naming convention, the foreign key for the allarm navigation below.
        /// </summary>
        public virtual long allarmId { get; set; }
        public virtual string name { get; set; }

        public virtual allarm allarm { get; set; }
    }
}
