/*
 * Handles the methods of ConfigurationFileType: apply and confirm a configuration update,
 * asynchronously; each returns a task of its status, or of a result that carries the status and the
 * outputs. A handler for this type handles FileType's methods too.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IConfigurationFileAsyncMethods : IFileAsyncMethods
    {
        Task<ConfigurationFileModel.CloseAndUpdateAsyncResult> CloseAndUpdateAsync(
            RequestContext context,
            ConfigurationFileModel model,
            uint fileHandle,
            uint versionToUpdate,
            ConfigurationUpdateTargetType[] targets,
            double revertAfterTime,
            double restartDelayTime,
            CancellationToken cancellationToken);

        Task<StatusCode> ConfirmUpdateAsync(
            RequestContext context,
            ConfigurationFileModel model,
            Guid updateId,
            CancellationToken cancellationToken);
    }
}
