/*
 * Holds a static line list shared by every logParser use and a record pairing ip with raiting.
 */
using Microsoft.EntityFrameworkCore;
using mikrotikApiLib.db;

namespace mikrotikApiLib.func
{
    public class logParser
    {
        private static List<string> lines = new List<string>();
        public class grayListLocal
        {
            public string ip { get; set; }
            public long raiting { get; set; }
        }
    }
}
