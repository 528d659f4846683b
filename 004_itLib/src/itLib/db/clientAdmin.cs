/*
 * Record tying a client and a client user to a set of role flags, such as firstLine and forIT.
 */
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class clientAdmin
    {
        /// <summary>
        /// Sets every flag to false explicitly, so a new admin starts with no roles until a flag is
        /// switched on.
        /// </summary>
        public clientAdmin()
        {
            firstLine = false;
            forIT = false;
            forIT2 = false;
            for1c = false;
            forVPNMultyUse = false;
        }

        public virtual long Id { get; set; }
        public virtual long clientId { get; set; }
        public virtual long clientUserId { get; set; }
        public virtual bool firstLine { get; set; }
        public virtual bool forIT { get; set; }
        public virtual bool forIT2 { get; set; }
        public virtual bool for1c { get; set; }
        public virtual bool forVPNMultyUse { get; set; }
    }
}
