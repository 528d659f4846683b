/*
 * A comment on a ticket. ticketId holds the key and ticket the navigation; the author is kept as
 * an email string, and timeStamp is whatever the caller sets.
 */
using itLib.func;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using System;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class comment
    {
        public comment()
        {

        }
        public virtual long Id { get; set; }
        public virtual string text { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual long ticketId { get; set; }
        public virtual string email { get; set; }
        /// <summary>
        /// Can stay null when only ticketId is filled, for example on a record deserialized from
        /// the API.
        /// </summary>
        public virtual itLib.db.ticket ticket { get; set; }
    }
}
