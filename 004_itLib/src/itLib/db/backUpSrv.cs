/*
 * A backup server entry: address, a numeric type, login credentials and a display name.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class backUpSrv
    {
        public backUpSrv()
        {
            // New servers start enabled until enabled is switched to false.
            enabled = true;
        }
        public long Id { get; set; }
        public string ip { get; set; }
        public long type { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string name { get; set; }
        public bool enabled { get; set; }
    }
}
