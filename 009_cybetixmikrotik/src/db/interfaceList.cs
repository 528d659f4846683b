/*
 * Named interface list belonging to one device; linkDownWatch starts true in both the constructor
 * and the column default.
 */
namespace cybetix.mikrotik.db;

public class interfaceList
{
    public interfaceList()
    {
        linkDownWatch = true;
    }

    public virtual long Id { get; set; }
    public string name { get; set; }

    public virtual long deviceId { get; set; }
    public bool linkDownWatch { get; set; }
    public virtual device device { get; set; }
}
