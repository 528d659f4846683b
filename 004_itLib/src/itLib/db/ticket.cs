/*
 * The ticket record: text, sender email, creation time, a finished flag and the data about its
 * closing.
 */
using Microsoft.CodeAnalysis.Elfie.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Configuration;

namespace itLib.db
{
    public class ticket
    {
        public ticket()
        {
            // Every new ticket starts with finishedByUserId set to 1 rather than 0, even before it
            // is finished.
            finishedByUserId = 1;
        }
        public virtual long Id { get; set; }
        public virtual string text { get; set; }
        public virtual string email { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual bool finished { get; set; }
        /// <summary>
        /// Nullable, so forIT and for1c each have three states: true, false or unset.
        /// </summary>
        public virtual bool? forIT { get; set; }
        public virtual bool? for1c { get; set; }
        public long finishedByUserId { get; set; }
        public virtual DateTime? finishedTimeStamp { get; set; }
    }
}
