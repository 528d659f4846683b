/*
 * Link row pairing one ticket with one clientAdmin through ticketId and clientAdminId. The
 * navigations are optional, and func.ticketToClientAdmin.add.initAsync sets them to null so that
 * only the ids are written.
 */
using itLib.func;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class ticketToClientAdmin
    {
        public ticketToClientAdmin()
        {
        }
        public virtual long Id { get; set; }
        public virtual long ticketId { get; set; }
        public virtual long clientAdminId { get; set; }
        public virtual ticket ticket { get; set; }
        public virtual clientAdmin clientAdmin { get; set; }
    }
}
