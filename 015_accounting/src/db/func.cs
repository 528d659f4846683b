/*
 * Gives a single entry point for opening the database context that these records are read through.
 */
using System.Net.Http; // system.net.http
using System.Net.Http.Headers;
using System.Xml.XPath;
using System.Net.Sockets;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;


namespace accounting.db
{
    public class func
    {
        public class load
        {
            /// <summary>
            /// Builds a fresh model on every call, so callers never share one instance.
            /// </summary>
            public static accounting.model context()
            {
                var context = new accounting.model();

                if (context != null)
                    return context;
                return null;
            }

        }
    }
}
