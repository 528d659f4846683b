/*
 * Device registered to a user, with a VNC port, added and last-online timestamps, VPN key fields
 * and a list of its IP addresses.
 */
using System;
using System.Collections.Generic;

namespace cybetix.client.db
{
    /// <summary>
    /// Оборудование пользователя (компы, телефоны и т.п.)
    /// </summary>
    public class clientUserDevice
    {
        public clientUserDevice()
        {
            // The constructor fills the VPN strings with a fixed non-null value and starts the IP
            // list empty, so a new device saves without nulls.
            vncRunning = false;
            vpnWGprKey = "1";
            vpnWGpubKey = "1";
            vpnWGip = "1";
            clientUserDeviceIPs = new List<clientUserDeviceIP>();
        }

        public virtual long Id { get; set; }

        public virtual Int32 vncPort { get; set; }

        public virtual DateTime dtAdded { get; set; } //дата добавления

        public virtual string GUID { get; set; }

        public virtual long clientUserId { get; set; }

        /// <summary>
        /// Not set by the constructor, so it keeps DateTime's default until assigned.
        /// </summary>
        public virtual DateTime dtLastOnline { get; set; }

        public bool vncRunning { get; set; }

        public string vpnWGprKey { get; set; }

        public string vpnWGpubKey { get; set; }

        public string vpnWGip { get; set; }

        public virtual IList<clientUserDeviceIP> clientUserDeviceIPs { get; set; }

        public virtual clientUser clientUser { get; set; }
    }
}
