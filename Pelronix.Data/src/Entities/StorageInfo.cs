using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelronix.Data.Entities
{
    [Table("StorageInfo")]
    public class StorageInfo
    {
        /// <summary> Версия приложения. </summary>
        public string Version { get; set; }
        /// <summary> Дата обслуживания хранилища. </summary>
        public DateTime Date { get; set; }
    }
}
