/*
 * Wireless network row with required profile, datapath and SSID text, owned by one controller
 * through capsmanControllerId and deleted along with it.
 */
namespace cybetix.mikrotik.db;

public class capsmanNetwork
{
    public capsmanNetwork()
    {
    }

    public virtual long Id { get; set; }
    public DateTime dtAdded { get; set; }
    public string securityProfile { get; set; }
    public string datapath { get; set; }
    public string ssid { get; set; }

    public virtual long capsmanControllerId { get; set; }
    public virtual capsmanController capsmanController { get; set; }
}
