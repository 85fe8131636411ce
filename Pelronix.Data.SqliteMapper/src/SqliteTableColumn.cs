using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;

namespace Pelronix.Data.SqliteMapper
{
    public class SqliteTableColumn
    {
        public SqliteTableColumn()
        {
        }


        /// <summary>
        /// 字段名称
        /// </summary>
        public string Name
        {
            get; internal set;
        }

        /// <summary>
        /// 字段是否是主键
        /// </summary>
        public bool IsPrimaryKey
        {
            get; internal set;
        }
        /// <summary>
        /// 主键自动生成规则
        /// </summary>
        public DatabaseGeneratedOption? PrimaryKeyGeneratedOptions
        {
            get; internal set;
        }

        /// <summary>
        /// 自动生成主键标记
        /// </summary>
        public bool IsAutogenerategPrimaryKey
        {
            get
            {
                if (IsPrimaryKey)
                {
                    if (PrimaryKeyGeneratedOptions != null)
                    {
                        return PrimaryKeyGeneratedOptions.Value == DatabaseGeneratedOption.Identity;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// 是否是外键
        /// </summary>
        public bool IsForeignKey
        {
            get; internal set;
        }

        /// <summary>
        /// 对应外键类公开属性名称
        /// </summary>
        public string NavigationPropertyName
        {
            get; internal set;
        }
        /// <summary>
        /// 对应外键类公开属性类型
        /// </summary>
        public Type NavigationPropertyType
        {
            get; internal set;
        }

        /// <summary>
        /// 是否为空
        /// </summary>
        public bool Nullable
        {
            get; internal set;
        }

        /// <summary>
        /// 是否允许空白字符
        /// </summary>
        public bool? AllowEmptyString
        {
            get; internal set;
        }
        /// <summary>
        /// Entitie公开属性类型
        /// </summary>
        public Type DataType
        {
            get; internal set;
        }

        /// <summary>
        /// Entitie属性
        /// </summary>
        public PropertyInfo DataPropertyInfo
        {
            get; internal set;
        }

        /// <summary>
        /// 存储库中的数据类型
        /// </summary>
        public string DatabaseType
        {
            get; internal set;
        }

        /// <summary>
        /// 值转换器
        /// </summary>
        public IPropertyConverter Converter
        {
            get; internal set;
        }

        /// <summary>
        /// 将Entitie数据转换为数据库的数据
        /// </summary>
        /// <param name="entitie"></param>
        /// <returns></returns>
        public string Convert(object entitie)
        {
            var value = DataPropertyInfo.GetValue(entitie);

            if (DataType == typeof(string))
            {
                if(this.AllowEmptyString != null)
                {
                    if(AllowEmptyString.Value == false && string.IsNullOrEmpty(value as string))
                    {
                        throw new ArgumentException("AllowEmptyString = false", DataPropertyInfo.Name);
                    }
                }
            }

            return Converter.Convert(value);
        }


    }
}
