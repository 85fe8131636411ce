using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities.Zenrorel
{
    [Table("Testees")]
    public class ZenrorelTestee : TesteeRailroad
    {
        public ZenrorelTestee()
        {
        }
        /// <summary> Стаж работы на железной дороге с. </summary>
        public DateTime? StartExperienceDate { get; set; }
        /// <summary> Табельный номер.  </summary>
        [Required(AllowEmptyStrings = true)]
        public string PersonnalNumber { get; set; }
        /// <summary> Семейное положение бригадира.  </summary>
        public MaritalStatus MartialStatus { get; set; }
        /// <summary> Образование бригадира.  </summary>
        public EducationGrade EducationGrade { get; set; }
    }
}
