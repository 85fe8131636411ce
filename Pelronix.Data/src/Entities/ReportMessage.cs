using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities
{
    /// <summary>
    /// Property defaults apply when the object is created in code; RegistrationDate records local
    /// time at construction.
    /// </summary>
    public class ReportMessage
    {
        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        //-----------------------------
        /// <summary> Признак блокировки использования сообщения. </summary>
        public bool Locked { get; set; }
        //-----------------------------
        /// <summary> Текст сообщения. </summary>
        [Required(AllowEmptyStrings = false)]
        public string Text { get; set; }
        //--------------------------
        /// <summary> Тип сообщения. </summary>
        public ReportMessageType MessageType { get; set; } = ReportMessageType.Goal;
        //-----------------------------
        public bool CanBeSet { get; set; } = true;
        /// <summary> Дата регистрации. </summary>
        public DateTime RegistrationDate { get; set; } = DateTime.Now;
        #endregion

    }
}
