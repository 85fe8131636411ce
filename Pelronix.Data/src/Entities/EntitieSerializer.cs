/*
 * Turns entities into UTF-8 JSON and back by wrapping each one in an envelope that records its
 * runtime type name. Deserialize uses a registry keyed by that name, filled in the static
 * constructor, to find the concrete type. An array is wrapped twice: each element gets its own
 * envelope, and the array of envelopes is then wrapped as a SerializedData[] entity, which
 * Deserialize detects and unpacks element by element. Only registered types can be read back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Pelronix.Tests;
using Pelronix.Data.Entities.AutoPro;
using Pelronix.Data.Entities.Metro;
using Pelronix.Data.Entities.Zenrorel;

namespace Pelronix.Data.Entities
{
    public static class EntitieSerializer
    {
        /// <summary>
        /// Envelope pairing the simple type name with the entity. After the first JSON pass, Entite
        /// holds a JsonElement rather than a typed object.
        /// </summary>
        public class SerializedData
        {
            public SerializedData()
            {
            }
            public SerializedData(object entitie)
            {
                EntitieType = entitie.GetType().Name;
                Entite = entitie;
            }
            public string EntitieType { get; set; }
            public object Entite { get; set; }
        }

        /// <summary>
        /// Keyed by Type.Name without the namespace, so two registered types with the same simple
        /// name share one slot and the later registration wins.
        /// </summary>
        private static Dictionary<string, System.Type> _entitieTypes;

        static EntitieSerializer()
        {
            _entitieTypes = new Dictionary<string, System.Type>();
            // Registering the envelope array itself lets the outer envelope of an array payload
            // resolve through the same lookup as single entities.
            RegisterEntitie<SerializedData[]>();
            RegisterEntitie<User>();
            RegisterEntitie<TestGroup>();
            RegisterEntitie<TestResults>();
            RegisterEntitie<Photo>();
            RegisterEntitie<StorageInfo>();
            RegisterEntitie<ReportMessage>();
            RegisterEntitie<ReportMessageMapping>();
            RegisterEntitie<TesteePinPair>();

            RegisterEntitie<ZenrorelTestee>();
            RegisterEntitie<AutoProTestee>();
            RegisterEntitie<MetroTestee>();
        }

        public static void RegisterEntitie<TEntitie>() where TEntitie : class
        {
            var type = typeof(TEntitie);
            // Indexer assignment rather than Add, so registering a type again replaces the entry
            // instead of throwing.
            _entitieTypes[type.Name] = type;
        }
        public static byte[] Serialize(object[] entities)
        {
            // The cast to object selects the single-object overload. For example, two entities
            // become one envelope whose type name is "SerializedData[]" and which holds two inner
            // envelopes.
            return Serialize((object)entities.Select(e => new SerializedData(e)).ToArray());
        }

        public static byte[] Serialize(object entitie)
        {
            var serialized = new SerializedData(entitie);
            return JsonSerializer.SerializeToUtf8Bytes(serialized);
        }
        public static object Deserialize(byte[] data)
        {
            var result = JsonSerializer.Deserialize<SerializedData>(data);
            var deserialized = deserialize(result);
            // For an array payload, the first pass yields envelopes whose Entite are still
            // JsonElements, so each element needs its own typed pass.
            if (result.EntitieType == typeof(SerializedData[]).Name)
            {
                return (deserialized as SerializedData[])
                    .Select(e => deserialize(e))
                    .ToArray();
            }
            else
                return deserialized;
        }
        private static object deserialize(SerializedData data)
        {
            // The dictionary indexer throws KeyNotFoundException for a type name that was never
            // registered.
            return JsonSerializer.Deserialize(((JsonElement)data.Entite).GetRawText(), _entitieTypes[data.EntitieType]);
        }
    }
}
