/*
 * Handles the methods of ConfigurationFileType: apply and confirm a configuration update,
 * synchronously; each returns its status and hands its outputs back through out parameters. A
 * handler for this type handles FileType's methods too.
 */
using System;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IConfigurationFileMethods : IFileMethods
    {
        StatusCode CloseAndUpdate(
            RequestContext context,
            ConfigurationFileModel model,
            uint fileHandle,
            uint versionToUpdate,
            ConfigurationUpdateTargetType[] targets,
            double revertAfterTime,
            double restartDelayTime,
            out StatusCode[] updateResults,
            out uint newVersion,
            out Uuid updateId);

        StatusCode ConfirmUpdate(
            RequestContext context,
            ConfigurationFileModel model,
            Guid updateId);
    }
}
