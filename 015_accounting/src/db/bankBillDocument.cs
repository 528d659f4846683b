/*
 * Entity for one document of a bank statement, linked to its parent through bankBillId; the
 * constructor sets placedToOrder to false, so every new document starts as not placed.
 */
namespace accounting.db
{
    public class bankBillDocument
    {
        public bankBillDocument()
        {
            placedToOrder = false;
        }
        public virtual long Id { get; set; }
        public virtual DateTime dtAdded { get; set; }
        public string type { get; set; }
        public string number { get; set; }
        public virtual DateTime dtDoc { get; set; }
        public double value { get; set; }
        public string title { get; set; }
        public string INN { get; set; }
        public virtual long bankBillId { get; set; }

        public bool placedToOrder { get; set; }

    }

}
