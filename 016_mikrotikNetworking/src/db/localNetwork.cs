/*
 * Describes a local network with gateway, VLAN, network address and netmask, all stored as
 * nullable strings, plus a client id and a name.
 */
namespace mikrotikNetworking.db
{
    public class localNetwork
    {
        public localNetwork()
        {

        }
        public virtual long Id { get; set; }
        public virtual string? gw { get; set; }
        public virtual string? vlan { get; set; }
        public virtual string? network { get; set; }
        public virtual string? netmask { get; set; }
        public virtual long clientId { get; set; }
        public virtual string? name { get; set; }
    }
}
