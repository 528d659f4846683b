/*
 * Plain entity for a part, holding a name and audit fields.
 */
using System;

namespace itInvent.db;

public class detail
{
    public long Id { get; set; }

    public string name { get; set; } = null!;

    public DateTime dtAdded { get; set; }

    public long userAdded { get; set; }
}
