using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelronix.Network.NeuronMQ;

namespace Pelronix.Customers.Zenrorel.Master.DataNode
{
    /// <summary>
    /// Сообщение очереди <see cref="SqliteServerQueue"/>, хранимое в БД
    /// </summary>
    public class MessageEntitie
    {
        /// <summary> Идентификатор. </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary> Направление сообщения. </summary>
        public MessageDirection Direction { get; set; }
        /// <summary> Получатель. </summary>
        [Column("ToAddress")]
        public string To { get; set; }
        /// <summary> Отправитель. </summary>
        [Column("FromAddress")]
        public string From { get; set; }
        /// <summary> Содержимое. </summary>
        public byte[] Payload { get; set; }
        /// <summary> Время создания. </summary>
        public DateTime CreationTime { get; set; }

        public static MessageEntitie FromMessage(Message message, MessageDirection direction)
        {
            return new MessageEntitie
            {
                Direction = direction,
                To = message.To,
                From = message.From,
                Payload = message.Payload,
                CreationTime = message.CreationTime
            };
        }

        public Message ToMessage()
        {
            return new Message(To, From, Payload) { CreationTime = CreationTime };
        }
    }
}
