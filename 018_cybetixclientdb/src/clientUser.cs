/*
 * User account belonging to an organisation through clientId, with credentials, a disabled flag
 * and a set of nullable flags.
 */
namespace cybetix.client.db
{
    public class clientUser
    {
        public clientUser()
        {
            // Assigns a fixed default so a new user never starts with a null phone value.
            mobPhone = "89000000000";
        }

        public virtual long Id { get; set; }

        public virtual string email { get; set; }

        public virtual string fio { get; set; }

        public virtual string fio1 { get; set; }

        public virtual string fio2 { get; set; }

        public virtual string fio3 { get; set; }

        public virtual long clientId { get; set; }

        public virtual bool privileged { get; set; }

        public virtual string password { get; set; }

        public virtual string password1 { get; set; }

        public virtual bool disabled { get; set; }

        /// <summary>
        /// These five flags are nullable, so a stored null stays distinct from false.
        /// </summary>
        public virtual bool? reliase { get; set; }

        public virtual bool? preReliase { get; set; }

        public virtual bool? beta { get; set; }

        public virtual bool? alpha { get; set; }

        public virtual bool? dev { get; set; }

        public virtual long? telegramName { get; set; }

        public string mobPhone { get; set; }
    }
}
