/*
 * Controller row tied to exactly one device through the required deviceId foreign key.
 */
namespace cybetix.mikrotik.db;

public class capsmanController
{
    public capsmanController()
    {
    }

    public virtual long Id { get; set; }
    public DateTime dtAdded { get; set; }

    public virtual long deviceId { get; set; }
    public virtual device device { get; set; }
}
