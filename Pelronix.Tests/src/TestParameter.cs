/*
 * Holds one test setting as a key and a string value, with both members marked for data-contract
 * serialization.
 */
using System.Runtime.Serialization;

namespace Pelronix.Tests
{
    [DataContract]
    public class TestParameter
    {
        public TestParameter()
        {
        }

        public TestParameter(string key, string value)
        {
            Key = key;
            StringValue = value;
        }

        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string StringValue { get; set; }

    }
}
