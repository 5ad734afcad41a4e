/*
 * Handles the methods of SerializationEntityType: configure the serialization, synchronously;
 * each returns its status and hands its outputs back through out parameters.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface ISerializationEntityMethods
    {
        StatusCode ConfigureSerialization(
            RequestContext context,
            SerializationEntityModel model,
            KeyValuePair[] serializationProperties,
            out int[] results);
    }
}
