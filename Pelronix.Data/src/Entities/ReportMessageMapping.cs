/*
 * Link row joining a ReportMessage to a TestGroup through their ids.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities
{
    public class ReportMessageMapping
    {
        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        //-----------------------------
        [ForeignKey(nameof(Message))]
        public int MessageId { get; set; }
        [ForeignKey(nameof(TestGroup))]
        public int TestGroupId { get; set; }
        //--------------------------
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual ReportMessage Message { get; set; }
        /// <summary>
        /// Both navigations are excluded from JSON, so EntitieSerializer writes only the two ids
        /// and the navigations come back null after deserialization.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual TestGroup TestGroup { get; set; }
        #endregion

    }
}
