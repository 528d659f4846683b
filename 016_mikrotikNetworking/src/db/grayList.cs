/*
 * Holds one gray-list entry: its value, when it was added, a raiting with the time of its last
 * change, and disabled and blocked flags.
 */
using System;

namespace mikrotikNetworking.db
{
    public class grayList
    {
        /// <summary>
        /// New entries start enabled and unblocked, with a disabledCount of zero.
        /// </summary>
        public grayList()
        {
            disabled = false;
            disabledCount = 0;
            blocked = false;
        }
        public virtual long Id { get; set; }
        public virtual string? value { get; set; }
        public virtual DateTime dtAdded { get; set; }
        public virtual long raiting { get; set; }
        public virtual DateTime dtLastRaitingChange { get; set; }
        public bool disabled { get; set; }
        public int disabledCount { get; set; }
        public bool blocked { get; set; }
    }
}
