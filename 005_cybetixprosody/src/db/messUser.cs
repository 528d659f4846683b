/*
 * Holds one chat account row as mapped by the model context.
 */
namespace cybetix.prosody.db
{
    public class messUser
    {
        /// <summary>
        /// Starts new accounts unregistered, enabled and listed in gal, the same values the table
        /// defaults give.
        /// </summary>
        public messUser()
        {
            registered = false;
            disabled = false;
            gal = true;
        }
        public virtual long Id { get; set; }
        public virtual string name { get; set; }
        public virtual string login { get; set; }
        public string sWord { get; set; }
        public bool registered { get; set; }
        public System.DateTime dtAdded { get; set; }
        public System.DateTime? dtRegistered { get; set; }
        public bool disabled { get; set; }
        public bool gal { get; set; }
    }
}
