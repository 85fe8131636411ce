using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities
{
    [Table("TestGroups")]
    public class TestGroup
    {
        /// <summary> Идентификатор. </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary> Дата проведения тестов. </summary>
        [Required]
        [DataType(DataType.DateTime)]
        public DateTime TestingDate { get; set; }
        /// <summary> Ключ группы тестов, напирмер A1, A2, B0. </summary>
        [Required(AllowEmptyStrings =false)]
        [StringLength(8)]
        public string GroupKey { get; set; }

        /// <summary> Идентификатор обследумого. </summary>
        [ForeignKey(nameof(Testee))]
        public int TesteeId { get; set; }

        /// <summary> Идентификатор исследователя. </summary>
        [ForeignKey(nameof(User))]
        public int UserId { get; set; }

        /// <summary> Обследумый. </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual Testee Testee { get; set; }
        /// <summary> Исследователь. </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual User User { get; set; }
    }
}
