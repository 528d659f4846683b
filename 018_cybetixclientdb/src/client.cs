/*
 * Organisation root entity whose constructor starts every child collection empty, so items can be
 * added to a new instance without null checks.
 */
using System.Collections.Generic;

namespace cybetix.client.db
{
    public class client
    {
        public client()
        {
            clientUsers = new List<clientUser>();
            clientDocuments = new List<clientDocument>();
            workGroups = new List<workGroup>();
        }

        public virtual long Id { get; set; }
        public virtual string name { get; set; }
        /// <summary>
        /// Children point back to this entity through their clientId foreign key.
        /// </summary>
        public virtual IList<clientUser> clientUsers { get; set; }
        public virtual IList<clientDocument> clientDocuments { get; set; }
        public virtual IList<workGroup> workGroups { get; set; }
    }
}
