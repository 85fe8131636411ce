/*
 * User account in the Users table, inheriting the Person fields. It adds a required role string of
 * at most 16 characters and a required password, and a static class lists the role names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities
{
    [Table("Users")]
    public class User : Person
    {
        /// <summary> Роль пользователя в системе. </summary>
        [Required(AllowEmptyStrings = false)]
        [StringLength(16)]
        public string Role { get; set; }
        /// <summary> Пароль. </summary>
        [Required(AllowEmptyStrings = false)]
        public string Password { get; set; }
    }
    public static class UserRoles
    {
        public static readonly string Admin = "admin";
        public static readonly string Psycho = "psycho";
        /// <summary>
        /// Yields admin and then psycho. Each enumeration starts a fresh iterator over the two
        /// static fields.
        /// </summary>
        public static IEnumerable<string> AllRoles
        {
            get
            {
                yield return Admin;
                yield return Psycho;
            }
        }
    }
}
