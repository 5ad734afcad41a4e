/*
 * Handles the methods of AddressSpaceFileType: export a namespace into the file, synchronously;
 * each returns its status and hands its outputs back through out parameters. A handler for this
 * type handles FileType's methods too.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IAddressSpaceFileMethods : IFileMethods
    {
        StatusCode ExportNamespace(
            RequestContext context,
            AddressSpaceFileModel model);
    }
}
