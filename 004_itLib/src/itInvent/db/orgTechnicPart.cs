/*
 * Entity for a component of office equipment, linked to its orgTechnic through orgTechnicId and a
 * virtual navigation, with the same text fields as its parent.
 */
using System;

namespace itInvent.db;

public class orgTechnicPart
{
    public long Id { get; set; }

    public string name { get; set; } = null!;

    public DateTime dtAdded { get; set; }

    public long userAdded { get; set; }

    public string comment { get; set; } = null!;

    public string manufacturer { get; set; } = null!;

    public string type { get; set; } = null!;

    public long orgTechnicId { get; set; }

    public virtual orgTechnic orgTechnic { get; set; } = null!;
}
