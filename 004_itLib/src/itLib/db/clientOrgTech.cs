/*
 * A piece of client equipment: its type, name, IP address as a string and a free-text comment. The
 * clientId links it to its client.
 */
using itLib.db;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace itLib.db
{
    public class clientOrgTech
    {
        public clientOrgTech()
        {

        }
        public long Id { get; set; }
        public long clientId { get; set; }
        public string type { get; set; }
        public string name { get; set; }
        public string ip { get; set; }
        public string comment { get; set; }
    }
}
