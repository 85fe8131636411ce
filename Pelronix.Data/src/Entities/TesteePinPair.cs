/*
 * Row pairing two testee ids under a generated key. The two id properties carry no foreign-key
 * attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities
{

    /// <summary>
	/// Пара пинов для обследуемых.
    /// </summary>
    public class TesteePinPair
    {      
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }      
        public int TesteeId1 { get; set; }
        public int TesteeId2 { get; set; }
    }
}
