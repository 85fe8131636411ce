/*
 * Converts commands to UTF-8 JSON bytes and back. Serialize writes the properties of the command's
 * runtime type. Deserialize reads the buffer once as the base type to learn CommandName. For the
 * entity CUD name it reads the buffer a second time as EntitieCudCommand so that Operation is
 * kept, and any other name is returned as the base command.
 */
using System.Text.Json;
using Pelronix.Data.Entities;

namespace Pelronix.Data.Commands
{
    public static class CommandNames
    {
        /// <summary>
        /// nameof makes the stored value the identifier text itself.
        /// </summary>
        public static readonly string EntitieCud = nameof(EntitieCud);

    }

    public class CommandSerializer
    {
        public static byte[] Serialize<TCommand>(TCommand command) where TCommand : UpdkCommand
        {
            // Using GetType() instead of TCommand keeps the properties of derived commands such as
            // Operation in the output.
            return JsonSerializer.SerializeToUtf8Bytes(command, command.GetType());
        }

        public static UpdkCommand Deserialize(byte[] buffer)
        {
            var header = JsonSerializer.Deserialize(buffer, typeof(UpdkCommand)) as UpdkCommand;
            
            if (header.CommandName == CommandNames.EntitieCud)
            {
                return JsonSerializer.Deserialize(buffer, typeof(EntitieCudCommand)) as EntitieCudCommand;
            }

            return header;
        }
    }

    public class EntitieCudCommand : UpdkCommand
    {
        /// <summary>
        /// The JSON serializer builds the object through this constructor, and CommandName is then
        /// filled from the buffer.
        /// </summary>
        public EntitieCudCommand()
        {
        }

        public EntitieCudCommand(string operation)
        {
            this.CommandName = CommandNames.EntitieCud;
            Operation = operation;
        }

        public string Operation { get; set; }

        /// <summary>
        /// The payload holds the serialized entity, while the operation string travels beside it.
        /// </summary>
        public static EntitieCudCommand Create(object entitie, string operation)
        {
            return new EntitieCudCommand(operation) 
            { 
                Payload = EntitieSerializer.Serialize(entitie)
            };
        }

    }

    public class UpdkCommand
    {
        public string CommandName { get; set; }
        public byte[] Payload { get; set; }
    }
}
