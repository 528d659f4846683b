/*
 * Declares the entity classes that the context maps. A device owns lists of bad logs, settings,
 * users and networks, and each child points back through a deviceId and a device navigation. A
 * network may also belong to a network group, and both of its foreign keys are nullable. Every
 * member is virtual, so EF Core lazy-loading or change-tracking proxies can override them if they
 * are enabled.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace mikrotikApiLib.db
{

    public class badLog
    {
        public badLog()
        {
        }

        public virtual long Id { get; set; }

        public virtual string value { get; set; }

        public virtual DateTime timeStampAdded { get; set; }

        /// <summary>
        /// Stays 0 until it is set, or until EF copies the parent device's generated key into it on
        /// save.
        /// </summary>
        public virtual long deviceId { get; set; }

        public virtual string deviceLogId { get; set; }

        public virtual device device { get; set; }

    }

    public class device
    {
        /// <summary>
        /// Every collection starts empty, so children can be added to a new device before it is
        /// saved; on SaveChanges EF inserts the device first and fills each child's deviceId with
        /// the generated key.
        /// </summary>
        public device()
        {
            badLogs = new List<mikrotikApiLib.db.badLog>();
            deviceSettings = new List<mikrotikApiLib.db.deviceSetting>();
            deviceUsers = new List<mikrotikApiLib.db.deviceUser>();
            deviceNetworks = new List<mikrotikApiLib.db.deviceNetwork>();
        }

        public virtual long Id { get; set; }

        public virtual string ip { get; set; }

        public virtual bool enabled { get; set; }

        public virtual DateTime timeStampAdded { get; set; }

        public virtual long clientId { get; set; }

        /// <summary>
        /// Declared nullable, but the constructor always sets these lists; they are null only if
        /// code assigns null.
        /// </summary>
        public virtual IList<mikrotikApiLib.db.badLog>? badLogs { get; set; }

        public virtual IList<mikrotikApiLib.db.deviceSetting>? deviceSettings { get; set; }

        public virtual IList<mikrotikApiLib.db.deviceUser>? deviceUsers { get; set; }

        public virtual IList<mikrotikApiLib.db.deviceNetwork>? deviceNetworks { get; set; }


    }

    public class deviceNetwork
    {
        public deviceNetwork()
        {
        }

        public virtual long Id { get; set; }

        /// <summary>
        /// Nullable to match the optional device link in the context.
        /// </summary>
        public virtual long? deviceId { get; set; }

        public virtual string gw { get; set; }

        public virtual string address { get; set; }

        public virtual string network { get; set; }

        public virtual string netmask { get; set; }

        public virtual long? deviceNetworkGroupId { get; set; }

        public virtual string interfaceN { get; set; }

        public virtual device device { get; set; }

        public virtual mikrotikApiLib.db.deviceNetworkGroup deviceNetworkGroup { get; set; }

    }

    public class deviceNetworkGroup
    {
        public deviceNetworkGroup()
        {
            // Starts empty so networks can be added to a new group before it is saved.
            deviceNetworks = new List<mikrotikApiLib.db.deviceNetwork>();
        }

        public virtual long Id { get; set; }

        public virtual string name { get; set; }

        public virtual bool local { get; set; }

        public virtual long clientId { get; set; }

    public virtual IList<mikrotikApiLib.db.deviceNetwork> deviceNetworks { get; set; }

     }

    public class deviceSetting
    {
        public deviceSetting()
        {
        }

        public virtual long Id { get; set; }

        public virtual DateTime dtAdded { get; set; }

        public virtual string setting { get; set; }

        public virtual string value { get; set; }

        public virtual long deviceId { get; set; }

        public virtual device device { get; set; }

    }

    public class deviceUser
    {
        public deviceUser()
        {
        }

        public virtual long Id { get; set; }

        public virtual long deviceId { get; set; }

        public virtual string username { get; set; }

        public virtual string password { get; set; }

        public virtual DateTime dtAdded { get; set; }

        public virtual string permissions { get; set; }

        public virtual device device { get; set; }

    }
}
