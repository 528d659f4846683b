/*
 * Legal document of an organisation, with its type and number held as free text.
 */
namespace cybetix.client.db
{
    public class clientDocument
    {
        public clientDocument()
        {
        }

        public virtual long Id { get; set; }
        public virtual string type { get; set; }
        public virtual string number { get; set; }
        /// <summary>
        /// Foreign key to client, which EF Core pairs with the navigation below.
        /// </summary>
        public virtual long clientId { get; set; }
        public virtual client client { get; set; }
    }
}
