/*
 * Pairs a clientUserId with a clientId, one pair per row, and nothing here stops the same pair
 * from being stored twice.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace accounting.db
{
    #pragma warning disable 1591

    public class clientUserAllowedClientBillToPay
    {
        public clientUserAllowedClientBillToPay()
        {

        }

        virtual public long Id { get; set; }
        public long clientUserId { get; set; }
        public long clientId { get; set; }
     }
}
