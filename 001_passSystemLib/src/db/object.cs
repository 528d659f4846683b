/*
 * A site record with a name and the clientId it belongs to; passes and whitelist entries point to
 * it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection.Emit;

namespace passSystemLib.db
{
    public class @object
    {
        public @object() { }

        public Int64 Id { get; set; }
        public string name { get; set; } = null!;
        public Int64 clientId { get; set; }
    }
}
