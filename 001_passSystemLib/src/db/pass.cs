/*
 * An entry pass row that links a person and a vehicle to one site and one pass type through
 * objectId and passTypeId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection.Emit;

namespace passSystemLib.db
{
    public class pass
    {
        /// <summary>
        /// New passes start neither activated nor finished, and comment is preset to "1" rather
        /// than left empty.
        /// </summary>
        public pass()
        {
            trigActivated= false;
            trigFinished= false;
            comment = "1";
        }

        public Int64 Id { get; set; }
        public DateTime dtAdded { get; set; }
        public Int64 whoAddPass { get; set; }
        public string forFIO { get; set; } = null!;
        public string auto {  get; set; } = null!;
        public string autoMark {  get; set; } = null!;
        public string document {  get; set; } = null!;
        public DateTime onDate {  get; set; } 
        public string contragent {  get; set; } = null!;
        public Int64 objectId {  get; set; }
        /// <summary>
        /// dtActivated and dtFinished are non-nullable, so they hold DateTime.MinValue until
        /// assigned, independently of the trig flags.
        /// </summary>
        public DateTime dtActivated {  get; set; }
        public DateTime dtFinished {  get; set; }
        public bool trigActivated {  get; set; }
        public bool trigFinished {  get; set; }
        public Int64 passTypeId {  get; set; }
        public string comment {  get; set; } = null!;
        public string forTime {  get; set; } = null!;
        public virtual @object @object { get; set; } = null!;
        public virtual passType passType { get; set; } = null!;
    }
}
