/*
 * Holds one access entry per row for a client user: type, login, password and comment as plain
 * strings. Only Id and clientUserId are virtual.
 */
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Linq.Expressions;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class clientUserAccessList
    {
        public clientUserAccessList()
        {

        }
        public virtual long Id { get; set; }
        public virtual long clientUserId { get; set; }
        public string type { get; set; }
        public string login { get; set; }
        public string password { get; set; }
        public string comment { get; set; }
    }
}
