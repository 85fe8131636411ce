using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Pelronix.Data.Entities
{
    public abstract class TesteeRailroad : Testee
    {
        /// <summary> Внешний ключ id от таблицы профессий.  </summary>
        public int ProfessionId { get; set; }
        /// <summary> Внешний ключ id от таблицы типа поезда.  </summary>
        public int TrafficId { get; set; }
        /// <summary> Колонна.  </summary>
        [Required(AllowEmptyStrings = true)]
        public string Column { get; set; }
        /// <summary> Табельный номер.  </summary>
        [Required(AllowEmptyStrings = true)]
        public string TC { get; set; }
        /// <summary> Дата трудоустройства. </summary>
        public DateTime? EmploymentDate { get; set; }
        /// <summary> Уязвимые ПВК качества. </summary>
        [Required(AllowEmptyStrings = true)]
        public string VulnerablePVK { get; set; }
        /// <summary> Профгруппа ПВК. </summary>
        public int? PVKGroup { get; set; }
        /// <summary> Дата обследования.  </summary>
        public DateTime? ExaminationDate { get; set; }
        /// <summary> Дата следующего обследования.  </summary>
        public DateTime? NextExaminationDate { get; set; }

        /// <summary> Id пользователя медпсихолога. </summary>
        [ForeignKey(nameof(ExaminationUser))]
        public int? ExaminationUserId { get; set; }
        /// <summary> Пользователь-медпсихолог проводивший обследование.  </summary>
        [JsonIgnore]
        public virtual User ExaminationUser { get; set; }
    }
}
