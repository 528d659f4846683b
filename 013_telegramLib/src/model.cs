/*
 * Adds a check to the database context for whether any tracked entity is waiting to be inserted,
 * updated or deleted on the next save.
 */
using telegramLib.db;

namespace telegramLib;

/// <summary>
/// дополнительный функционал для работы с моделью
/// </summary>
public partial class model
{
    /// <summary>
    /// есть ли изменения в контексте базы данных
    /// </summary>
    /// <returns></returns>
    public bool HasChanges()
    {
        // Unchanged and Detached entries don't count, so an empty tracker or only untouched loaded
        // entities returns false.
        return ChangeTracker.Entries().Any(
            e => e.State == Microsoft.EntityFrameworkCore.EntityState.Added ||
            e.State == Microsoft.EntityFrameworkCore.EntityState.Modified ||
            e.State == Microsoft.EntityFrameworkCore.EntityState.Deleted);
    }
}
