/*
 * Abstract base for stored people, with a generated identity key, a required full name of at most
 * 256 characters, a soft-delete flag with its date, a registration date, and a helper that
 * shortens the name to surname and initials.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities
{
    public abstract class Person
    {
        /// <summary> Идентификатор. </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary> Имя. </summary>
        [Required(AllowEmptyStrings = false)]
        [StringLength(256)]
        public string FullName { get; set; }
        /// <summary> Признак удаления. </summary>
        public bool Removed { get; set; }
        /// <summary> Дата регистрации. </summary>
        public DateTime RegistrationDate { get; set; }
        /// <summary> Дата удаления. </summary>
        public DateTime? RemoveDate { get; set; }

        /// <summary> Сокращает имя до "фамилия имя_0.". </summary>
        public string GetShortName()
        {
            if (string.IsNullOrEmpty(FullName))
                return string.Empty;

            // Splits on single spaces only, so a double space produces an empty part that shifts
            // the later words along.
            var args = FullName.Split(' ');
            string family = args[0];
            string name = args.Length > 1 ? args[1] : string.Empty;
            // The third word is used only when there are exactly three parts, so a name with four
            // or more words keeps just the first initial.
            string secondName = args.Length == 3 ? args[2] : string.Empty;

            // For example, "Surname Name Patronymic" gives "Surname N. P." and "Surname Name"
            // gives "Surname N.". "Surname  Name" splits into ["Surname", "", "Name"], so name is
            // empty and the result is "Surname N.", taken from the third part.
            var shortName = string.IsNullOrEmpty(name) ? family : $"{family} {name[0]}.";
            if (!string.IsNullOrEmpty(secondName))
                shortName += $" {secondName[0]}.";
            return shortName.Trim();
        }
    }
}
