/*
 * A client service entry: type, name, URL, comment and plain-text username and password. The
 * clientId links it to its client.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class clientService
    {
        public clientService()
        {

        }
        public long Id { get; set; }
        public long clientId { get; set; }
        public string type { get; set; }
        public string name { get; set; }
        public string url { get; set; }
        public string comment { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }
}
