/*
 * A client server entry with type, name, IP address and comment. The clientId links it to its
 * client.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class clientServer
    {
        public clientServer()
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
