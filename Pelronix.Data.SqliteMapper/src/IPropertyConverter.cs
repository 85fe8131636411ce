using System;

namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// 类型转换器接口
    /// </summary>
    public interface IPropertyConverter
    {
        /// <summary>
        /// 将对象值转换为数据库支持的格式
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        string Convert(object value);

        /// <summary>
        /// 将数据库支持的格式转换到功Entitie的数据格式
        /// </summary>
        /// <param name="dbValue"></param>
        /// <returns></returns>
        object ConvertBack(object dbValue);
    }


}
