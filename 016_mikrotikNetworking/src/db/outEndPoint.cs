/*
 * Describes an outbound endpoint with gateway, address, network and netmask strings. It ties that
 * endpoint to a client, a device and a port through their numeric ids.
 */
namespace mikrotikNetworking.db
{
    public class outEndPoint
    {
        public outEndPoint()
        {

        }
        public virtual long Id { get; set; }
        public virtual string? gw { get; set; }
        public virtual string? address { get; set; }
        public virtual string? network { get; set; }
        public virtual string? netmask { get; set; }
        public virtual long clientId { get; set; }
        public virtual long deviceId { get; set; }
        public virtual long portId { get; set; }
    }
}
