/*
 * Entity for a named value attached to one detail, linked through detailId and the virtual detail
 * navigation.
 */
using System;

namespace itInvent.db;

public class detailParam
{
    public long Id { get; set; }

    public string name { get; set; } = null!;

    public string value { get; set; } = null!;

    public long detailId { get; set; }

    public long userAdded { get; set; }

    public DateTime dtAdded { get; set; }

    public string comment { get; set; } = null!;

    public virtual detail detail { get; set; } = null!;
}
