/*
 * A pass type with a name, an owning clientId and an integer typeSetup that the constructor sets
 * to 0.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection.Emit;

namespace passSystemLib.db
{
    public class passType
    {
        public passType()
        {
            typeSetup = 0;
        }

        public Int64 Id { get; set; }
        public string name { get; set; } = null!;
        public Int64 clientId {  get; set; }
        public int typeSetup {  get; set; }
    }
}
