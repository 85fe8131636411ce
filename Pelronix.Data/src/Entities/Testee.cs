/*
 * Abstract person under test, adding a birth date and a gender.
 */
using System;

namespace Pelronix.Data.Entities
{
    public abstract class Testee : Person
    {
        /// <summary> День рождения. </summary>
        public DateTime BirthDate { get; set; }
        /// <summary>
        /// New testees are Male unless set otherwise.
        /// </summary>
        public GenderType Gender { get; set; } = GenderType.Male;
    }
}
