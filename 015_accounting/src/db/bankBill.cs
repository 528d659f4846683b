/*
 * Entity for a bank statement with a number, a value and timestamps; its constructor starts
 * bankBillDocuments as an empty list, so new instances never hold null there.
 */
namespace accounting.db
{
    public class bankBill
    {
        public bankBill()
        {
            bankBillDocuments = new List<bankBillDocument>();
        }
        public virtual long Id { get; set; }
        public virtual DateTime dtAdded { get; set; }
        public string number { get; set; }
        public virtual DateTime dtLastUpdate { get; set; }
        public string value { get; set; }
        public virtual IList<bankBillDocument> bankBillDocuments { get; set; }
    }
}
