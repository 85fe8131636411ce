using System.Collections.Generic;
using System.Linq;

namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// Метаданные о БД, получаемые из sqlite_master только для чтения.
    /// Таблица sqlite_master собирает основные характеристики всех таблиц,
    /// включая значения поля sql, которые ссылаются на SQL-текст, использовавшийся при 
    /// создании таблиц и индексов базы данных.
    /// </summary>
    public class SqliteDatabaseMasterTable
    {
        #region public nested classes

        public class MasterTableRow
        {
            public string Type { get; set; }
            public string Name { get; set; }
            public string TableName { get; set; }
            public string Sql { get; set; }
        }

        #endregion

        #region private fields

        private SqliteDatabase _database;

        #endregion

        #region ctor

        public SqliteDatabaseMasterTable(SqliteDatabase database)
        {
            _database = database;
        }

        #endregion

        #region private fields

        /// <summary>
        /// Имя таблицы в БД
        /// </summary>
        private static readonly string SqliteName = "sqlite_master";

        #endregion

        #region public properties

        /// <summary>
        /// Информация о существующих объектах БД
        /// </summary>
        public IEnumerable<MasterTableRow> Tables { get; private set; }

        /// <summary>
        /// Кол-во таблиц в БД
        /// </summary>
        public int TablesCount => Tables.Count();

        #endregion

        #region public methods

        /// <summary>
        /// Содержит ли БД таблицу с заданным именем
        /// </summary>
        /// <param name="tableName">Имя таблицы</param>
        /// <returns></returns>
        public bool ContainsTable(string tableName) => Tables.Any(t => t.TableName == tableName);

        /// <summary>
        /// Обновить метаданные
        /// </summary>
        public void Update()
        {
            var list = new List<MasterTableRow>();
            using var command = _database.Connection.CreateCommand();
            command.CommandText = $"select * from {SqliteName}";

            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    list.Add(new MasterTableRow {
                        Type = reader["type"] as string,
                        Name = reader["name"] as string,
                        TableName = reader["tbl_name"] as string,
                        Sql = reader["sql"] as string
                    });
                }
            }

            Tables = list;
        }

        #endregion
    }
}
