/*
 * Maps the TesteesPhoto table: an int key and the raw image bytes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities
{
    [Table("TesteesPhoto")]
    public class Photo
    {
        [Key]
        public int Id { get; set; }
        public byte[] ImageData { get; set; }
    }
}
