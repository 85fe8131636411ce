/*
 * Holds the four SQLite storage type names and maps a CLR type to one of them, returning null when
 * no mapping exists.
 */
using System;

namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// SQLite 数据库类型
    /// </summary>
    public class SqliteTypes
    {
        /// <summary>
        /// 整数类型，可以为bool
        /// </summary>
        public static readonly string Int = "Integer";

        /// <summary>
        /// 字符串类型，DateTime类型，Guid
        /// </summary>
        public static readonly string Text = "Text";

        /// <summary>
        /// Double类型，Decimal
        /// </summary>
        public static readonly string Real = "Real";

        /// <summary>
        /// 二进制流
        /// </summary>
        public static readonly string Blob = "Blob";

        /// <summary>
        /// Requires a non-null sourceType, because IsEnum is read once the integer checks fail; for
        /// example, typeof(DateTime) fails the first two checks and yields Text.
        /// </summary>
        public static string GetDbType(Type sourceType)
        {
            // Enums of any underlying type map to Integer.
            if(sourceType == typeof(long) || sourceType == typeof(int) || sourceType == typeof(Int16) || sourceType == typeof(bool) || sourceType.IsEnum)
            {
                return SqliteTypes.Int;
            }

            if (sourceType == typeof(float) || sourceType == typeof(double))
            {
                return SqliteTypes.Real;
            }

            if (sourceType == typeof(string) || sourceType == typeof(DateTime))
            {
                return SqliteTypes.Text;
            }

            if (sourceType == typeof(byte[]))
            {
                return SqliteTypes.Blob;
            }
            // Any other type ends up here, including nullable forms such as int? and types such as
            // byte.
            return null;
        }


    }
}
