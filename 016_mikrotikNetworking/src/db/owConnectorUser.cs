/*
 * Holds one connector user's record: identity and timestamps, WireGuard key pair and address,
 * traffic and per-service switches, chosen servers, client version, Telegram link, mobile
 * permissions, welcome code and referring user. The constructor gives every setting a starting
 * value, so a new record is complete before real values are assigned. The three WireGuard strings
 * start as "1".
 */
using System;

namespace mikrotikNetworking.db
{
    public class owConnectorUser
    {
        /// <summary>
        /// Only discord1 and configUpdated start true; the other switches start false, serverIn
        /// starts at 3, serverOut at 1 and refConnUserId at 2. GUID and the two dates are not set
        /// here, so GUID stays null and both dates hold DateTime.MinValue until they are assigned.
        /// </summary>
        public owConnectorUser()
        {
            vpnWGprKey = "1";
            vpnWGpubKey = "1";
            vpnWGip = "1";
            vpnAllTrafficAllow = false;
            vpnAllTraffic = false;
            discord1 = true;
            discord2 = false;
            youtube1 = false;
            youtube2 = false;
            youtube3 = false;
            meta = false;
            configUpdated = true;
            hideRealIP = false;
            serverIn = 3;
            serverOut = 1;
            clientVersion = 0;
            tgUserId = 0;
            tgUserAuth = false;
            allowMobileClient = 0;
            mobile = false;
            allowUserCustomSiteList = false;
            welcomeCode = 0;
            refConnUserId = 2;
        }
        public virtual long Id { get; set; }
        public virtual DateTime dtAdded { get; set; }
        public virtual string GUID { get; set; }
        public virtual DateTime dtLastOnline { get; set; }
        public string vpnWGprKey { get; set; }
        public string vpnWGpubKey { get; set; }
        public string vpnWGip { get; set; }
        public bool vpnAllTrafficAllow { get; set; }
        public bool vpnAllTraffic { get; set; }
        public bool discord1 { get; set; }
        public bool discord2 { get; set; }
        public bool youtube1 { get; set; }
        public bool youtube2 { get; set; }
        public bool youtube3 { get; set; }
        public bool meta { get; set; }
        public bool configUpdated { get; set; }
        public bool hideRealIP { get; set; }
        public long serverIn { get; set; }
        public long serverOut { get; set; }
        public int clientVersion {  get; set; }
        public long tgUserId { get; set; }
        public bool tgUserAuth { get; set; }
        public int allowMobileClient { get; set; }
        public bool mobile { get; set; }
        public bool allowUserCustomSiteList { get; set; }
        public int welcomeCode { get; set; }
        public long refConnUserId { get; set; }
    }
}
