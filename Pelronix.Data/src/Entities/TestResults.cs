/*
 * Stores a test's results as a byte array and exposes them through Data, a property that is not
 * mapped to the database. Data deserializes lazily through TestResultsSerializer and serializes
 * again on assignment. SerializedData is the stored form, and _data only caches it.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelronix.Tests;

namespace Pelronix.Data.Entities
{
    [Table("TestResults")]
    public class TestResults
    {
        #region Fields
        /// <summary>
        /// Cache behind Data, filled on the first read that finds bytes.
        /// </summary>
        private Pelronix.Tests.TestResults _data;
        #endregion
        //-------------------------

        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        //-----------------------------
        [ForeignKey(nameof(TestGroup))]
        public int TestGroupId { get; set; }
        //--------------------------
        public Pelronix.Tests.TestType TestType { get; set; }
        //--------------------------
        public byte[] SerializedData { get; set; }

        //--------------------------
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual TestGroup TestGroup { get; set; }
        [NotMapped]
        [System.Text.Json.Serialization.JsonIgnore]
        public Pelronix.Tests.TestResults Data
        {
            get
            {
                // Once the cache is filled, later changes to SerializedData are not seen through
                // Data.
                if (_data == null && SerializedData != null)
                    _data = TestResultsSerializer.Deserialize(SerializedData);
                return _data;
            }
            set
            {
                // Assigning null clears the cache but keeps the old bytes, so the next read
                // deserializes them again.
                if (value != null)
                    SerializedData = TestResultsSerializer.Serialize(value);
                _data = value;
            }
        }
        #endregion
    }
}
