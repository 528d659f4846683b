/*
 * A client workplace with type, comment, a GUID string and a connection id.
 */
using MailKit;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class clientWorkPlace
    {
        public clientWorkPlace()
        {
            // IDToConnect starts at 0 until it is assigned.
            IDToConnect = 0;
        }
        public long Id { get; set; }
        public long clientId { get; set; }
        public string type { get; set; }
        public string comment { get; set; }
        public string GUID { get; set; }
        public long IDToConnect { get; set; }
    }
}
