/*
 * Handles the methods of AddressSpaceFileType: export a namespace into the file, asynchronously;
 * each returns a task of its status, or of a result that carries the status and the outputs. A
 * handler for this type handles FileType's methods too.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IAddressSpaceFileAsyncMethods : IFileAsyncMethods
    {
        Task<StatusCode> ExportNamespaceAsync(
            RequestContext context,
            AddressSpaceFileModel model,
            CancellationToken cancellationToken);
    }
}
