using System;

namespace Pelronix.Data.Entities.Metro
{
    public class MetroTestee : TesteeRailroad
    {
        /// <summary> Стаж работы на железной дороге с. </summary>
        public DateTime? StartExperienceDate { get; set; }
        /// <summary> Семейное положение бригадира.  </summary>
        public MaritalStatus MartialStatus { get; set; }
        /// <summary> Образование бригадира.  </summary>
        public EducationGrade EducationGrade { get; set; }
    }
}
