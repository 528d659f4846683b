/*
 * Stores one whitelisted value with its add time and a nullable last-seen time that stays null
 * until it is assigned.
 */
using System;

namespace mikrotikNetworking.db
{
    public class whiteList
    {
        public whiteList()
        {

        }
        public virtual long Id { get; set; }
        public virtual string? value { get; set; }
        public virtual DateTime dtAdded { get; set; }
        public DateTime? dtLastSeen { get; set; }
    }
}
