/*
 * Standalone address-and-network pair with no foreign keys to other tables.
 */
namespace cybetix.mikrotik.db;

public class localNetwork
{
    public localNetwork()
    {
    }

    public virtual long Id { get; set; }
    public virtual string address { get; set; }
    public virtual string network { get; set; }
}
