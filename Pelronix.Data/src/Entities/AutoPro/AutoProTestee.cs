using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Pelronix.Data.Entities.AutoPro
{
    [Table("Testees")]
    public class AutoProTestee : Testee
    {
        public AutoProTestee()
        {
        }
        public int ProfessionId { get; set; }
        /// <summary> Вид перевозок.  </summary>
        public string TrafficType { get; set;}
        /// <summary> Категория вождения.  </summary>
        [Required(AllowEmptyStrings = false)]
        [StringLength(64)]
        public string DriveCategory { get; set; }
        /// <summary> Профгруппа ПВК. </summary>
        public int? PvkGroup { get; set; }
        /// <summary> Колонна.  </summary>
        [Required(AllowEmptyStrings = true)]
        public string Column { get; set; }
        /// <summary> Дата обследования.  </summary>
        [DataType(DataType.Date)]
        public DateTime? ExaminationDate { get; set; }
        /// <summary> Идентфикатор пользовалетя проводившего обследование.  </summary>
        [ForeignKey(nameof(User))]
        public int? UserId { get; set; }
        /// <summary> Пользователь-медпсихолог проводивший обследование.  </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual User User { get; set; }
    }
}
