/*
 * Entity for a part added to an assembled computer, holding both foreign-key ids and virtual
 * navigations to the complitePC and detail they reference.
 */
using System;

namespace itInvent.db;

public class complitePCAddedDevice
{
    public long Id { get; set; }

    public DateTime dtAdded { get; set; }

    public long userAdded { get; set; }

    public long complitePCId { get; set; }

    public long detailId { get; set; }

    public string comment { get; set; } = null!;

    public virtual complitePC complitePC { get; set; } = null!;

    public virtual detail detail { get; set; } = null!;
}
