/*
 * Plain entity for an office equipment item, holding descriptive text fields and audit fields.
 */
using System;

namespace itInvent.db;

public class orgTechnic
{
    public long Id { get; set; }

    public string name { get; set; } = null!;

    public DateTime dtAdded { get; set; }

    public long userAdded { get; set; }

    public string comment { get; set; } = null!;

    public string manufacturer { get; set; } = null!;

    public string type { get; set; } = null!;
}
