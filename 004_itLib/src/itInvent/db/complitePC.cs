/*
 * Plain entity for an assembled computer, whose table, required columns and generated Id are set
 * in model.
 */
using System;

namespace itInvent.db;

public class complitePC
{
    public long Id { get; set; }

    public DateTime dtAdded { get; set; }

    public long userAdded { get; set; }

    public string comment { get; set; } = null!;

    public string manufacturer { get; set; } = null!;
}
