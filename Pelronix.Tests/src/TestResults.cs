/*
 * Converts test results to and from a compact binary layout, and holds them in memory as a list of
 * keyed values. Serialize first asks SizeOf for the exact total and allocates that many bytes. It
 * then writes a fixed results header, followed by one value header and one payload per value.
 * Deserialize walks the same layout back and bounds-checks each record before reading it. Both
 * directions map keys to one-byte ids through the metadata of the results' test type. The runtime
 * type of each TestResultValue payload decides both its type code and its byte size.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using static Pelronix.Tests.TestResultValueType;

namespace Pelronix.Tests {
    public static class TestResultsSerializer {
        /// <summary>
        /// Payload sizes in bytes of one int and one float. Array payload lengths are counted in
        /// these units.
        /// </summary>
        private const int SizeInt = 4;
        private const int SizeFloat = 4;

        /// <summary>
        /// Pack = 1 removes padding, so the header takes 4 + 8 + 8 = 20 bytes, read and written
        /// directly through pointer casts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct ResultsHeader {
            public int TestType;
            public System.DateTime BeginTime;
            public System.DateTime EndTime;
        }

        /// <summary>
        /// Precedes every value and holds the key id, the type code and the payload length in
        /// bytes. It is 4 bytes when packed, and the 16-bit size caps one payload at 65535 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct ValueHeader {
            public byte Id;
            public byte DataType;
            public ushort DataSize;
        }

        /// <summary>
        /// Writes straight into a pinned array sized by SizeOf(results), so the bytes written must
        /// match exactly what SizeOf counted. Values keep their list order. Example: one Int value
        /// and the string "abc" give 20 + (4 + 4) + (4 + 3) = 35 bytes.
        /// </summary>
        public static unsafe byte[] Serialize(TestResults results)
        {
            var bytes = new byte[TestResultsSerializer.SizeOf(results)];
            var tinfo = Metadata.GetTestInfo(results.Test);
            fixed (byte* ptr = bytes) {
                var cur = ptr;
                {
                    // DateTime values are copied as their in-memory struct. A missing EndTime is
                    // stored as DateTime.MinValue, which Deserialize turns back into null.
                    var header = (ResultsHeader*) cur;
                    header->TestType = (int) results.Test;
                    header->BeginTime = results.BeginTime;
                    header->EndTime = results.EndTime.HasValue ? results.EndTime.Value : System.DateTime.MinValue;
                    cur += sizeof(ResultsHeader);
                }
                foreach (var v in results.Values) {
                    var header = (ValueHeader*) cur;
                    // Checked per value after the whole buffer is already allocated. A string over
                    // 65535 UTF-8 bytes, or an array of more than 16383 elements, throws with the
                    // key as the parameter name.
                    if (SizeOf(v) > ushort.MaxValue) throw new System.ArgumentOutOfRangeException(v.Key);
                    header->Id = (byte) tinfo.GetResultKeyId(v.Key);
                    header->DataType = (byte) v.ValueType;
                    header->DataSize = (ushort) SizeOf(v);
                    cur += sizeof(ValueHeader);
                    // Scalars are stored through a pointer. Arrays and strings are block-copied,
                    // and strings get no length prefix or terminator, so DataSize alone marks
                    // where they end.
                    switch (v.ValueType) {
                        case Int:
                            *((int*) cur) = v.Int;
                            break;
                        case Float:
                            *((float*) cur) = v.Float;
                            break;
                        case IntArray:
                            Marshal.Copy(v.IntArray, 0, new System.IntPtr(cur), v.IntArray.Length);
                            break;
                        case FloatArray:
                            Marshal.Copy(v.FloatArray, 0, new System.IntPtr(cur), v.FloatArray.Length);
                            break;
                        case String:
                            var buf = Encoding.UTF8.GetBytes(v.String);
                            Marshal.Copy(buf, 0, new System.IntPtr(cur), buf.Length);
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }

                    // The advance uses the size just recorded, which equals SizeOf(v), so the next
                    // header starts right after this payload.
                    cur += header->DataSize;
                }
            }

            return bytes;
        }

        /// <summary>
        /// Reads the layout that Serialize writes and rebuilds the values in stored order. A
        /// truncated header, a payload longer than the remaining bytes, or an unknown type code
        /// throws ArgumentOutOfRangeException instead of reading past the buffer.
        /// </summary>
        public static unsafe TestResults Deserialize(byte[] buffer)
        {
            var results = new TestResults();
            fixed (byte* ptr = buffer) {
                var end = ptr + buffer.Length;
                var cur = ptr;
                {
                    // A buffer shorter than 20 bytes, an empty one included, cannot hold the
                    // results header.
                    if (buffer.Length < sizeof(ResultsHeader)) throw new System.ArgumentOutOfRangeException(nameof(buffer));
                    var header = (ResultsHeader*) cur;
                    cur += sizeof(ResultsHeader);
                    results.Test = (TestType) header->TestType;
                    results.BeginTime = header->BeginTime;
                    results.EndTime = header->EndTime;
                    // MinValue marks an absent end time, so a real EndTime equal to MinValue also
                    // comes back as null.
                    if (results.EndTime == System.DateTime.MinValue) results.EndTime = null;
                }

                // Metadata can only be looked up after the header, because the stored test type
                // decides how ids map back to keys.
                var tinfo = Metadata.GetTestInfo(results.Test);
                while (cur < end) {
                    // Both checks keep every read inside the buffer: first the 4-byte value
                    // header, then the full payload it declares.
                    if (end - cur < sizeof(ValueHeader)) throw new System.ArgumentOutOfRangeException(nameof(buffer));
                    var header = (ValueHeader*) cur;
                    cur += sizeof(ValueHeader);
                    if (header->DataSize > end - cur) throw new System.ArgumentOutOfRangeException(nameof(buffer));
                    var key = tinfo.GetResultKeyById(header->Id);
                    switch ((TestResultValueType) header->DataType) {
                        case Int:
                            // A larger DataSize is accepted: the first 4 bytes are read, and the
                            // rest is skipped by the advance at the end of the loop.
                            if (header->DataSize < SizeInt) throw new System.ArgumentOutOfRangeException(nameof(buffer));
                            var v_int = *((int*) cur);
                            results.AddValue(new TestResultValue(key, v_int));
                            break;
                        case Float:
                            if (header->DataSize < SizeFloat) throw new System.ArgumentOutOfRangeException(nameof(buffer));
                            var v_float = *((float*) cur);
                            results.AddValue(new TestResultValue(key, v_float));
                            break;
                        case IntArray:
                            // The element count is DataSize / 4, rounded down. For example,
                            // DataSize 10 gives 2 ints, and the 2 trailing bytes are skipped.
                            // DataSize 0 gives an empty array.
                            var u_int = new int[header->DataSize / SizeInt];
                            Marshal.Copy(new System.IntPtr(cur), u_int, 0, u_int.Length);
                            results.AddValue(new TestResultValue(key, u_int));
                            break;
                        case FloatArray:
                            var u_float = new float[header->DataSize / SizeFloat];
                            Marshal.Copy(new System.IntPtr(cur), u_float, 0, u_float.Length);
                            results.AddValue(new TestResultValue(key, u_float));
                            break;
                        // The string spans exactly DataSize bytes of UTF-8, just as Serialize
                        // wrote it.
                        case String:
                            var buf = new byte[header->DataSize];
                            Marshal.Copy(new System.IntPtr(cur), buf, 0, buf.Length);
                            var str = Encoding.UTF8.GetString(buf);
                            results.AddValue(new TestResultValue(key, str));
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }

                    cur += header->DataSize;
                }
            }

            return results;
        }

        /// <summary>
        /// Total serialized size: the 20-byte results header plus, for each value, a 4-byte value
        /// header and its payload.
        /// </summary>
        public static unsafe int SizeOf(TestResults results)
        {
            var valueHeaderSize = sizeof(ValueHeader);
            return sizeof(ResultsHeader) + results.Values.Sum(v => SizeOf(v) + valueHeaderSize);
        }

        /// <summary>
        /// Payload size only, without the value header: 4 for scalars, 4 per element for arrays,
        /// and the UTF-8 byte count for strings. A Raw that is null or of another type throws.
        /// </summary>
        public static int SizeOf(TestResultValue value)
        {
            switch (value.ValueType) {
                case Int:
                    return SizeInt;
                case Float:
                    return SizeFloat;
                case IntArray:
                    return SizeInt * value.IntArray.Length;
                case FloatArray:
                    return SizeFloat * value.FloatArray.Length;
                case String:
                    return Encoding.UTF8.GetByteCount(value.String);
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// In-memory results of one test run: the test, its time span and an ordered list of keyed
    /// values. Nothing here forces keys to be unique.
    /// </summary>
    public class TestResults {
        /// <summary>
        /// Key under which AddException stores an error message. ContainsException looks for this
        /// key.
        /// </summary>
        public static readonly string ErrorKey = "ERROR";

        public TestResults()
        {
        }

        public TestResults(TestType test)
        {
            Test = test;
        }

        public List<TestResultValue> Values { get; set; } = new List<TestResultValue>();
        public TestType Test { get; set; }
        public System.DateTime BeginTime { get; set; }
        public System.DateTime? EndTime { get; set; }

        public TestResultValue this[string key] {
            // Returns the first value with this key, or null when none matches. Later values with
            // the same key are not reachable through the indexer.
            get { return Values.FirstOrDefault(s => s.Key == key); }
        }

        public bool ContainsValues {
            get { return Values != null && Values.Count > 0; }
        }

        public bool ContainsException {
            get { return Values != null && Values.Any(rv => rv.Key == ErrorKey); }
        }

        public TestResults AddValue(TestResultValue value)
        {
            Values.Add(value);
            return this;
        }

        public TestResults AddException(System.Exception ex)
        {
            // Only the message is kept, as a string value, so the exception type and the stack
            // trace are not stored.
            Values.Add(new TestResultValue(ErrorKey, ex.Message));
            return this;
        }
    }

    /// <summary>
    /// One keyed result whose payload lives in Raw as an object. The typed getters and setters only
    /// succeed for the type Raw already has, and ValueType derives the serializer's type code from
    /// that type.
    /// </summary>
    public class TestResultValue {
        public TestResultValue(string key, object value)
        {
            Key = key;
            Raw = value;
        }

        public string Key { get; set; }
        public object Raw { get; private set; }

        public bool IsArray => IsTypeOf<int[]>() || IsTypeOf<float[]>();

        public int Int {
            get { return Get<int>(); }
            set { Set(value); }
        }

        public float Float {
            get { return Get<float>(); }
            set { Set(value); }
        }

        public string String {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public int[] IntArray {
            get { return Get<int[]>(); }
            set { Set(value); }
        }

        public float[] FloatArray {
            get { return Get<float[]>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Maps the runtime type of Raw to a type code. A null Raw or any other type, such as a
        /// double or a long, throws ArgumentOutOfRangeException.
        /// </summary>
        public TestResultValueType ValueType {
            get {
                if (IsTypeOf<int>()) return TestResultValueType.Int;
                if (IsTypeOf<float>()) return TestResultValueType.Float;
                if (IsTypeOf<int[]>()) return TestResultValueType.IntArray;
                if (IsTypeOf<float[]>()) return TestResultValueType.FloatArray;
                if (IsTypeOf<string>()) return TestResultValueType.String;
                throw new System.ArgumentOutOfRangeException();
            }
        }

        public T Get<T>()
        {
            // Uses an is test, so no numeric conversion happens. Get<float>() on a stored int
            // throws InvalidCastException, and a null Raw makes every Get throw.
            if (Raw is T) return (T) Raw;
            throw new System.InvalidCastException();
        }

        public void Set<T>(T value)
        {
            // Because of this check, the typed properties can never change a value's type. A null
            // Raw makes every Set throw.
            if (Raw is T) Raw = value;
            else throw new System.InvalidCastException();
        }

        public bool IsTypeOf<T>()
        {
            return Raw is T;
        }
    }
}
