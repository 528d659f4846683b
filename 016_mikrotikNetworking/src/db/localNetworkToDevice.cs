/*
 * Links a local network to a device and a port by their numeric ids. The localNetwork property
 * exposes the linked network record itself.
 */
namespace mikrotikNetworking.db
{
    public class localNetworkToDevice
    {
        public localNetworkToDevice()
        {

        }
        public virtual long Id { get; set; }
        public virtual long localNetworkId { get; set; }
        public virtual long deviceId { get; set; }
        public virtual long portId { get; set; }
        public virtual localNetwork localNetwork { get; set; }
    }
}
