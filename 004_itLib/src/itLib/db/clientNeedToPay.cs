/*
 * A charge owed by a client: type, name, a start date, optional current and finish dates, the
 * amount and a running balance.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq.Expressions;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class clientNeedToPay
    {
        public clientNeedToPay()
        {
            // 0.0f is a float literal that is widened to the double balance, so a new record
            // starts with a balance of exactly zero.
            balance = 0.0f;
        }
        public long Id { get; set; }
        public long clientId { get; set; }
        public string type { get; set; }
        public string name { get; set; }
        public DateTime start { get; set; }
        public DateTime? current { get; set; }
        public DateTime? finish { get; set; }
        public double value { get; set; }
        public double balance { get; set; }
    }
}
