/*
 * Pairs an arbitrary ID with display text, so a list control shows Value through ToString.
 */
using mikrotikApiLib.db;

namespace mikrotikApiLib.func
{
    public class ComboboxHost
    {
       
        public class ComboboxItem
        {
            public object? ID { get; set; }
            public string? Value { get; set; }

            public override string ToString()
            {
                return Value;
            }
        }
    }
}
