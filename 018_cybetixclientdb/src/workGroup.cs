/*
 * Named work group owned by an organisation via clientId; its members are held as workGroupTeam
 * rows, and that list starts empty.
 */
using System.Collections.Generic;

namespace cybetix.client.db
{
    /// <summary>
    /// Рабочая группа
    /// </summary>
    public class workGroup
    {

        public workGroup()
        {
            workGroupTeams = new List<workGroupTeam>();
        }


        public virtual long Id { get; set; }

        public virtual string name { get; set; }

        public virtual long clientId { get; set; }

        public virtual client client { get; set; }

        public virtual IList<workGroupTeam> workGroupTeams { get; set; }

    }
}
