/*
 * Holds one foreign-key link from a column of the current table to another entity type's table.
 * Setters are internal, so code outside this assembly can only read the values. The constructors
 * set the entity type and, optionally, the column name; ForeignTable and ForeignColumn stay null
 * until assembly code fills them in.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// 数据模型外键信息对象，该对象为只读对象，不允许修改其值
    /// </summary>
    public class SqliteTableForeignKey
    {
        /// <summary>
        /// Leaves all four properties null.
        /// </summary>
        public SqliteTableForeignKey()
        {

        }


        public SqliteTableForeignKey(Type entitieType)
        {
            this.ForeignEntitieType = entitieType;
        }
        public SqliteTableForeignKey(Type entitieType, string columnName)
        {
            this.ForeignEntitieType = entitieType;
            this.ColumnName = columnName;
        }


        /// <summary>
        /// 当前数据表字段名称
        /// </summary>
        public string ColumnName { get; internal set; }

        /// <summary>
        /// 外键实体对象
        /// </summary>
        public Type ForeignEntitieType { get; internal set; }

        /// <summary>
        /// 外键实体对应的数据表名称（非当前表）
        /// </summary>
        public string ForeignTable { get; internal set; }

        /// <summary>
        /// 外键实体对应的数据表列名称（非当前表）
        /// </summary>
        public string ForeignColumn { get; internal set; }
    }
}
