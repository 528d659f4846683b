/*
 * Router row holding its address, API port, hardware details and status flags; other entities hang
 * off it through deviceId and are deleted with it.
 */
namespace cybetix.mikrotik.db;

public class device
{
    /// <summary>
    /// Sets the same values as the column defaults in the model.
    /// </summary>
    public device()
    {
        enabled = true;
        cpu = "";
        version = "";
        router = false;
    }

    public virtual long Id { get; set; }
    public virtual string ip { get; set; }
    public long clientId { get; set; }
    public short apiPort { get; set; }
    public bool enabled { get; set; }
    public DateTime dtAdded { get; set; }
    public DateTime dtLastModify { get; set; }

    public string note { get; set; }
    public string serialNumber { get; set; }
    public string boardName { get; set; }
    public string cpu { get; set; }
    public string version { get; set; }
    public bool router { get; set; }
}
