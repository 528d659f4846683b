/*
 * Links one programm to a client id, with validity, user count and flags. The constructor starts
 * ifVPNAllow at false and sets an empty use list, so a new instance never has a null collection.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace pLib.db
{
    public class programmToClient
    {
        public programmToClient()
        {
            this.ifVPNAllow = false;
            this.clientUserProgrammUses = new List<pLib.db.clientUserProgrammUse>();
        }

        public virtual long Id { get; set; }
        public virtual DateTime validThru { get; set; }
        public virtual bool permament { get; set; }
        public virtual long programmId { get; set; }
        public virtual long clientId { get; set; }
        public virtual long userCount { get; set; }
        public virtual bool? onlyAdmin { get; set; }
        public bool ifVPNAllow { get; set; }
        public virtual IList<clientUserProgrammUse> clientUserProgrammUses { get; set; }

        /// <summary>
        /// The navigation stays null unless it is loaded; programmId holds the key either way.
        /// </summary>
        public virtual programm programm { get; set; }
    }

}
