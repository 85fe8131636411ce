using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// Фабрика конвертеров
    /// </summary>
    public class SqliteConvertersFactory
    {
        #region private fields

        /// <summary>
        /// Словарь конвертеров
        /// </summary>
        private Dictionary<Type, IPropertyConverter> _convertersDictionary = new Dictionary<Type, IPropertyConverter>()
        {
            { typeof(int), new IntConverter() },
            { typeof(long), new LongConverter() },
            { typeof(short), new ShortConverter() },
            { typeof(float), new FloatConverter() },
            { typeof(double), new DoubleConverter() },
            { typeof(string), new StringConverter() },
            { typeof(DateTime), new DateTimeConverter() },
            { typeof(bool), new BoolConverter() },
            { typeof(byte[]), new ByteArrayConverter() },
        };

        #endregion

        #region ctor

        /// <summary>
        /// конструктор
        /// </summary>
        public SqliteConvertersFactory()
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Создание конвертера
        /// </summary>
        /// <param name="column">Информация о колонке таблицы</param>
        /// <returns>Конвертер</returns>
        public IPropertyConverter CreateConverter(SqliteTableColumn column)
        {
            // Enum types never reach the dictionary. Any other type not listed there makes the
            // indexer throw KeyNotFoundException, so each new property type needs an entry in
            // _convertersDictionary.
            var converter = column.DataType.IsEnum ? new EnumConverter(column.DataType) as IPropertyConverter : _convertersDictionary[column.DataType];
            // The wrapper handles null and DBNull itself, so the inner converter is not called for
            // them.
            return column.Nullable ? new NullableValueConverter(converter) : converter;
        }

        #endregion

        #region private classes

        private class IntConverter : IPropertyConverter
        {
            public string Convert(object value) => value.ToString();

            /// <summary>
            /// SQLite integers come back as long, so the value is unboxed as long first and then
            /// narrowed. Unboxing straight to int would throw InvalidCastException.
            /// </summary>
            public object ConvertBack(object dbValue) => (int)(long)dbValue;
        }

        private class LongConverter : IPropertyConverter
        {
            public string Convert(object value) => value.ToString();

            public object ConvertBack(object dbValue) => (long)dbValue;
        }

        private class ShortConverter : IPropertyConverter
        {
            public string Convert(object value) => value.ToString();

            public object ConvertBack(object dbValue) => (short)(long)dbValue;
        }

        private class FloatConverter : IPropertyConverter
        {
            /// <summary>
            /// The round-trip format with invariant culture keeps a '.' decimal separator and
            /// enough digits to read back the same value; for example, 0.1f gives 0.1.
            /// </summary>
            public string Convert(object value) => ((float)value).ToString("R", CultureInfo.InvariantCulture);

            public object ConvertBack(object dbValue) => (float)System.Convert.ToDouble(dbValue);
        }

        private class DoubleConverter : IPropertyConverter
        {
            public string Convert(object value) => ((double)value).ToString("R", CultureInfo.InvariantCulture);

            public object ConvertBack(object dbValue) => System.Convert.ToDouble(dbValue);
        }

        private class StringConverter : IPropertyConverter
        {
            /// <summary>
            /// Single quotes are doubled so they stay inside the literal: O'Brien becomes
            /// 'O''Brien'. A null string becomes the bare keyword null.
            /// </summary>
            public string Convert(object value) => value == null ? "null" : $"'{value.ToString().Replace("'", "''")}'";

            public object ConvertBack(object dbValue) => dbValue is DBNull ? null : (string)dbValue;
        }

        private class DateTimeConverter : IPropertyConverter
        {
            private static readonly string Format = "yyyy-MM-dd HH.mm.ss";

            /// <summary>
            /// The value is written in double quotes using the fixed Format, and ConvertBack parses
            /// the stored text with the same Format, so both must change together.
            /// </summary>
            public string Convert(object value) => $"\"{((DateTime)value).ToString(Format, CultureInfo.InvariantCulture)}\"";

            public object ConvertBack(object dbValue) => DateTime.ParseExact((string)dbValue, Format, CultureInfo.InvariantCulture);
        }

        private class BoolConverter : IPropertyConverter
        {
            public string Convert(object value) => (bool)value ? "1" : "0";

            /// <summary>
            /// Only a stored 1 reads back as true; 0 or any other integer gives false.
            /// </summary>
            public object ConvertBack(object dbValue) => (long)dbValue == 1;
        }

        private class ByteArrayConverter : IPropertyConverter
        {
            /// <summary>
            /// Bytes become a SQLite blob literal of lowercase hex pairs; for example, {0x0A, 0xFF}
            /// becomes x'0aff'.
            /// </summary>
            public string Convert(object value) => "x'" + byteArrayToString((byte[])value) + "'";

            public object ConvertBack(object dbValue) => (byte[])dbValue;

            private static string byteArrayToString(byte[] data)
            {
                if (data == null)
                    return "null";
                var builder = new StringBuilder(data.Length * 2);

                foreach (byte b in data)
                    builder.AppendFormat("{0:x2}", b);

                return builder.ToString();
            }
        }

        private class NullableValueConverter : IPropertyConverter
        {
            private IPropertyConverter _basePropertyConverter;

            public NullableValueConverter(IPropertyConverter basePropertyConverter)
            {
                _basePropertyConverter = basePropertyConverter;
            }

            public string Convert(object value) => value == null ? "null" : _basePropertyConverter.Convert(value);

            public object ConvertBack(object dbValue) => dbValue is DBNull ? null : _basePropertyConverter.ConvertBack(dbValue);
        }

        private class EnumConverter : IPropertyConverter
        {
            private Type _enumType;
            private IPropertyConverter _intConverter = new IntConverter();

            public EnumConverter(Type enumType)
            {
                _enumType = enumType;
            }

            /// <summary>
            /// Enums are stored as their integer value. ConvertBack reads that value back as an int
            /// and rebuilds the member of _enumType with Enum.ToObject.
            /// </summary>
            public string Convert(object value) => _intConverter.Convert((int)value);

            public object ConvertBack(object dbValue) => Enum.ToObject(_enumType, _intConverter.ConvertBack(dbValue));
        }

        #endregion
    }
}
