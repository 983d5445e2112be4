/*
 * Lazily opens one sqlite-net connection per instance from the static DataBasePath and hands the
 * same connection to every DbContext read.
 */
using Mobile.Shared.Norravo.Model.Interfaces;

using SQLite;

namespace Mobile.Shared.Norravo.Service.DataBase
{
    public class SqlService : ISqlService
    {
        /// <summary>
        /// Must be set before the first DbContext access; later changes don't affect a connection
        /// that is already open.
        /// </summary>
        public static string DataBasePath { get; set; }

        private bool _initialized;

        private SQLiteConnection _sqliteConnection;

        public SqlService()
        {
        }

        public SQLiteConnection DbContext
        {
            get { return Initialize(); }
        }

        public SQLiteConnection Initialize()
        {
            if (_initialized)
            {
                return _sqliteConnection;
            }

            _sqliteConnection = new SQLiteConnection(DataBasePath);
            _initialized = true;
            return _sqliteConnection;
        }
    }
}
