/*
 * Stores one blocked domain per row with its record time. No format check is done here.
 */
using System;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class blockDomain
    {
        public blockDomain()
        {

        }
        public virtual long Id { get; set; }
        public virtual string address { get; set; }
        public virtual DateTime timeStamp { get; set; }
    }
}
