/*
 * Exposes the shared SQLite connection used for storing entities.
 */
using SQLite;

namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface ISqlService
    {
        SQLiteConnection DbContext { get; }

    }
}
