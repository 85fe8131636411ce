/*
 * Collects, for one entity type, the ordered names of the properties that make up a database
 * index.
 */
using System;
using System.Collections.Generic;

namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// 数据库索引信息
    /// </summary>
    public class SqliteTableIndex
    {
        /// <summary>
        /// Backing list that keeps append order and allows duplicate names.
        /// </summary>
        private List<string> _indexProperties = new List<string>();

        public SqliteTableIndex(Type entitie)
        {
            this.Entitie = entitie;
        }

        /// <summary>
        /// 数据表对应的实体
        /// </summary>
        public Type Entitie { get;}

        /// <summary>
        /// 只读索性属性
        /// </summary>
        public IEnumerable<string> IndexProperties
        {
            get
            {
                // Returns the backing list itself, so names appended later show through any
                // reference already held.
                return _indexProperties;
            }
        }

        /// <summary>
        /// 添加索引字段
        /// </summary>
        /// <param name="propertyName"></param>
        public void AppendIndexProperty(string propertyName)
        {
            _indexProperties.Add(propertyName);
        }
    }
}
