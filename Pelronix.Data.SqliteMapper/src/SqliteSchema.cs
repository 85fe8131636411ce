/*
 * Collects entity types and index declarations through the chained AddEntitie and AddIndex calls,
 * and Build turns them into SqliteTable objects. Build creates one table per entity type and
 * attaches each table's index set. It also fills in the target table and column of each foreign
 * key, then orders the tables so that every referenced table comes before the tables that refer to
 * it. Tables stays null until Build succeeds, so GetTable returns null before then. Adding an
 * entity resets Tables, so the next Build rebuilds everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// Схема базы данных Sqlite
    /// </summary>
    public class SqliteSchema
    {
        #region private fields

        private SqliteConvertersFactory _convertersFactory = new SqliteConvertersFactory();

        /// <summary>
        /// Информация о всех созданных индексах у сущностей
        /// </summary>
        private List<SqliteTableIndex> _indexes = new List<SqliteTableIndex>();

        /// <summary>
        /// Все типы сущностей, которые входят в схему
        /// </summary>
        private List<Type> _entitieTypes = new List<Type>();

        #endregion

        #region ctor

        public SqliteSchema(string database)
        {
            Database = database;
            ConnectionString = $"Data Source = {database}";
        }

        #endregion

        #region public properties

        /// <summary>
        /// Источник данных (файл БД)
        /// </summary>
        public string Database { get; }

        /// <summary>
        /// Строка соединения с БД
        /// </summary>
        public string ConnectionString { get; }

        /// <summary>
        /// Все типы сущностей, которые входят в схему
        /// </summary>
        public IEnumerable<Type> EntitieTypes => _entitieTypes;

        /// <summary>
        /// Все созданные таблицы
        /// </summary>
        public IEnumerable<SqliteTable> Tables { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// Получить информацию о таблице для указанной сущности
        /// </summary>
        /// <typeparam name="TEntitie">Тип сущности</typeparam>
        /// <returns></returns>
        public SqliteTable GetTable<TEntitie>() => Tables?.FirstOrDefault(t => t.EntitieType == typeof(TEntitie));

        /// <summary>
        /// Добавить в схему класс сущности
        /// </summary>
        /// <typeparam name="TEntitie">Класс сущности</typeparam>
        public SqliteSchema AddEntitie<TEntitie>() where TEntitie : class
        {
            _entitieTypes.Add(typeof(TEntitie));
            // Clearing Tables makes the next Build run again with the new type instead of
            // returning early.
            Tables = null;
            return this;
        }

        public SqliteSchema AddIndex<TEntitie>(string propertyName) where TEntitie : class
        {
            // Index properties for one entity type accumulate in a single SqliteTableIndex,
            // created on first use. Build attaches the first record it finds for the type.
            var tableIdx = _indexes.FirstOrDefault(idx => idx.Entitie == typeof(TEntitie));
            if (tableIdx == null)
                tableIdx = new SqliteTableIndex(typeof(TEntitie));
            tableIdx.AppendIndexProperty(propertyName);

            _indexes.Add(tableIdx);
            return this;
        }

        /// <summary>
        /// Создание таблиц для каждого типа сущности
        /// </summary>
        public void Build()
        {
            // Build does nothing when no entity was added or when Tables is already built.
            // AddIndex does not reset Tables, so indexes added after a build are not applied until
            // another entity is added.
            if (_entitieTypes.Count == 0 || Tables != null)
            {
                return;
            }

            var tables = _entitieTypes.Select(t => new SqliteTable(t, _convertersFactory)).ToArray();
            updateForeignKeysAndIndexes(tables);

            var orderedTables = sortTablesByForeignKeys(tables);

            if (hasCycles(orderedTables))
                throw new ArgumentOutOfRangeException("Schema contains cycles");

            Tables = orderedTables;
        }

        #endregion

        #region private methods

        private void updateForeignKeysAndIndexes(IEnumerable<SqliteTable> tables)
        {
            // A foreign key may name a base type. It resolves to the first table whose entity type
            // is that type or derives from it.
            Func<Type, Type, bool> isSubclassOf = (Type parent, Type child) => parent == child || child.IsSubclassOf(parent);
            foreach (var table in tables)
            {
                // Tables without declared indexes get null here.
                table.Indexes = _indexes.FirstOrDefault(idx => idx.Entitie == table.EntitieType);

                if (table.ForeignKeys == null)
                {
                    continue;
                }
                foreach (var key in table.ForeignKeys)
                {
                    // First throws InvalidOperationException when no table in the schema matches
                    // the referenced type.
                    var foreignTable = tables.First(t => isSubclassOf(key.ForeignEntitieType, t.EntitieType));
                    key.ForeignTable = foreignTable.Name;
                    key.ForeignColumn = foreignTable.KeyColumn.Name;
                }
            }
        }

        private IEnumerable<SqliteTable> sortTablesByForeignKeys(IEnumerable<SqliteTable> tables)
        {
            Func<SqliteTable, SqliteTable, bool> dependsOn = (table, foreignTable) => 
                                    table.ForeignKeys != null && 
                                    table.ForeignKeys.Any(fk => fk.ForeignTable == foreignTable.Name);

            var orderedList = new List<SqliteTable>();
            var restTables = tables.ToList();
            // Example: if A references B, on the first pass A depends on the remaining table B, so
            // B is taken first and then A, giving [B, A]. A table's reference to itself does not
            // block it here, because of the other != t check.
            while (restTables.Count > 0)
            {
                // следующей берется таблица, не зависящая от оставшихся; при цикле - первая (его найдет hasCycles)
                var table = restTables.FirstOrDefault(t => !restTables.Any(other => other != t && dependsOn(t, other))) ?? restTables[0];
                restTables.Remove(table);
                orderedList.Add(table);
            }
            return orderedList.ToArray();
        }

        private bool hasCycles(IEnumerable<SqliteTable> tables)
        {
            var resolvedTypes = new HashSet<string>();
            Func<SqliteTable, bool> hasUnresolvedDependency = (table) => 
                            table.ForeignKeys != null && table.ForeignKeys.Any(fk => !resolvedTypes.Contains(fk.ForeignTable));

            foreach (var table in tables)
            {
                // Each foreign key must point to a table already passed in the order. For a cycle
                // A to B to A, the sort took A first, so A's key to B is unresolved and the method
                // returns true. A self-referencing table also returns true, because its own name
                // is added only after this check.
                if (hasUnresolvedDependency(table))
                {
                    return true;
                }
                resolvedTypes.Add(table.Name);
            }

            return false;
        }

        #endregion
    }
}
