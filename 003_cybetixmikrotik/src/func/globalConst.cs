/*
 * Settings of the router part: the REST back end it reports to, the open router sessions, and the
 * API account that the device form of connect.connectToMikrotik logs in with.
 */

namespace cybetix.mikrotik.func
{
    public class globalConst
    {
        /// <summary>
        /// An open session to one device.
        /// </summary>
        public class mikrotikConn
        {
            public db.device device { get; set; }
            public connect connect { get; set; }
        }

        public static List<mikrotikConn> mikrotikConns = new List<mikrotikConn>();

        public static string ow_mikrotik_api_user = "api";
        public static string ow_mikrotik_api_password = "";

        /// <summary>
        /// The same REST back end as the other parts.
        /// </summary>
        public static Task<string> apiSrvCurrent()
        {
            return pLib.globalConst.apiSrvCurrent();
        }
    }
}
