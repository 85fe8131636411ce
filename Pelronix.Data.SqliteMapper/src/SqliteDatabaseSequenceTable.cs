/*
 * Caches the rows of SQLite's sqlite_sequence table, which holds the last AUTOINCREMENT value for
 * each table, as a name-to-value dictionary. Update reads that table only when the database's
 * MasterTable lists it, so MasterTable must be updated first. Otherwise Update returns and leaves
 * the cache unchanged.
 */
using System.Collections.Generic;

namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// Метаданные о счетчиках последовательностей целочисленных значений для ключей
    /// </summary>
    public class SqliteDatabaseSequenceTable
    {
        #region private fields

        private SqliteDatabase _database;

        private Dictionary<string, long> _seqTable = new Dictionary<string, long>();

        /// <summary>
        /// Имя таблицы в БД
        /// </summary>
        private static readonly string SqliteName = "sqlite_sequence";

        #endregion

        #region ctor

        public SqliteDatabaseSequenceTable(SqliteDatabase database)
        {
            _database = database;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Throws KeyNotFoundException for a table with no cached row, so call ContainsTable first.
        /// </summary>
        public long SequenceValue(string tableName) => _seqTable[tableName];

        public bool ContainsTable(string tableName) => _seqTable.ContainsKey(tableName);

        /// <summary>
        /// Обновить таблицу последовательностей
        /// </summary>
        public void Update()
        {
            if (!_database.MasterTable.ContainsTable(SqliteName))
            {
                return;
            }

            using var command = _database.Connection.CreateCommand();
            command.CommandText = $"select * from {SqliteName}";

            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var name = reader["name"] as string;
                    var seq = (long)reader["seq"];
                    // Rows are added or overwritten by name; names cached earlier but no longer
                    // returned stay in the dictionary.
                    _seqTable[name] = seq;
                }
            }
        }

        #endregion
    }
}
