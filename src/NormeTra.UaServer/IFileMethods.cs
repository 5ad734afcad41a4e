/*
 * Handles the methods of FileType: open, close, read, write and position a file, synchronously;
 * each returns its status and hands its outputs back through out parameters.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IFileMethods
    {
        StatusCode Open(
            RequestContext context,
            FileModel model,
            byte mode,
            out uint fileHandle);

        StatusCode Close(
            RequestContext context,
            FileModel model,
            uint fileHandle);

        StatusCode Read(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            int length,
            out byte[] data);

        StatusCode Write(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            byte[] data);

        StatusCode GetPosition(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            out ulong position);

        StatusCode SetPosition(
            RequestContext context,
            FileModel model,
            uint fileHandle,
            ulong position);
    }
}
