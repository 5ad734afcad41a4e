/*
 * Handles the methods of FileType: open, close, read, write and position a file, asynchronously;
 * each returns a task of its status, or of a result that carries the status and the outputs.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IFileAsyncMethods
    {
        Task<FileModel.OpenAsyncResult> OpenAsync(
            RequestContext context,
            FileModel model,
            byte mode,
            CancellationToken cancellationToken);

        Task<StatusCode> CloseAsync(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            CancellationToken cancellationToken);

        Task<FileModel.ReadAsyncResult> ReadAsync(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            int length,
            CancellationToken cancellationToken);

        Task<StatusCode> WriteAsync(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            byte[] data,
            CancellationToken cancellationToken);

        Task<FileModel.GetPositionAsyncResult> GetPositionAsync(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            CancellationToken cancellationToken);

        Task<StatusCode> SetPositionAsync(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            ulong position,
            CancellationToken cancellationToken);
    }
}
