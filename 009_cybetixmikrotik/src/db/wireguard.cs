/*
 * Peer settings row for one device, every field stored as required text, including the port.
 */
namespace cybetix.mikrotik.db;

public class wireguard
{
    /// <summary>
    /// Starts every field as an empty string, matching the column defaults, so no required column
    /// is null.
    /// </summary>
    public wireguard()
    {
        instance = "";
        allowedIP = "";
        subnetToSearchIP = "";
        port = "";
        pubKey = "";
        dns = "";
    }

    public virtual long Id { get; set; }

    public virtual long deviceId { get; set; }
    public string instance { get; set; }
    public string allowedIP { get; set; }
    public string subnetToSearchIP { get; set; }
    public string port { get; set; }
    public string pubKey { get; set; }
    public string dns { get; set; }
    public virtual device device { get; set; }
}
