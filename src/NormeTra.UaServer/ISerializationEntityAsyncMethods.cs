/*
 * Handles the methods of SerializationEntityType: configure the serialization, asynchronously;
 * each returns a task of its status, or of a result that carries the status and the outputs.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface ISerializationEntityAsyncMethods
    {
        Task<SerializationEntityModel.ConfigureSerializationAsyncResult> ConfigureSerializationAsync(
            RequestContext context,
            SerializationEntityModel model,
            KeyValuePair[] serializationProperties,
            CancellationToken cancellationToken);
    }
}
