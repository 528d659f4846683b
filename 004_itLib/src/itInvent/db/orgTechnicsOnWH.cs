using System;

namespace itInvent.db;

/// <summary>
/// Entity holding only a generated Id and audit fields.
/// </summary>
public class orgTechnicsOnWH
{
    public long Id { get; set; }

    public DateTime dtAdded { get; set; }

    public long userAdded { get; set; }
}
