/*
 * Stores one welcome code string with the time it was added and a connUser number, which the
 * constructor sets to zero.
 */
using System;

namespace mikrotikNetworking.db
{
    public class welcomeCode
    {
        public welcomeCode()
        {
            connUser = 0;
        }
        public virtual long Id { get; set; }
        public virtual DateTime dtAdded { get; set; }
        public string? value { get; set; }
        public long connUser { get; set; }
    }
}
