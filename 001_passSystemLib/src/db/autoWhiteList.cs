/*
 * A vehicle whitelist entry that ties a plate number and a person's name to one site. objectId is
 * the foreign key behind the @object navigation under EF Core naming convention.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection.Emit;

namespace passSystemLib.db
{
    public class autoWhiteList
    {
        public autoWhiteList() { }

        public Int64 Id {  get; set; }
        public DateTime dtAdded {  get; set; }
        public string autoNumber { get; set; } = null!;
        public string FIO { get; set; } = null!;
        public Int64 objectId {  get; set; }
        public virtual @object @object { get; set; } = null!;
    }
}
