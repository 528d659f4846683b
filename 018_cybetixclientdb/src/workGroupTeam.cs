/*
 * Membership row linking one workGroup to one clientUser through their ids, with a flag marking
 * that member as a moderator.
 */
namespace cybetix.client.db
{
    /// <summary>
    /// Состав рабочей группы
    /// </summary>
    public class workGroupTeam
    {

        public workGroupTeam()
        {
        }

        public virtual long Id { get; set; }

        public virtual long workGroupId { get; set; }

        public virtual long clientUserId { get; set; }

        public virtual bool moderator { get; set; }

        public virtual workGroup workGroup { get; set; }

        public virtual clientUser clientUser { get; set; }
    }
}
