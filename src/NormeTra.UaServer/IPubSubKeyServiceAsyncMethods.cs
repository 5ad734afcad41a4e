/*
 * Handles the methods of PubSubKeyServiceType: hand out security groups and keys,
 * asynchronously; each returns a task of its status, or of a result that carries the status and the
 * outputs.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IPubSubKeyServiceAsyncMethods
    {
        Task<PubSubKeyServiceModel.GetSecurityGroupAsyncResult> GetSecurityGroupAsync(
            RequestContext context,
            PubSubKeyServiceModel model,
            string securityGroupId,
            CancellationToken cancellationToken);

        Task<PubSubKeyServiceModel.GetSecurityKeysAsyncResult> GetSecurityKeysAsync(
            RequestContext context,
            PubSubKeyServiceModel model,
            string securityGroupId,
            uint startingTokenId,
            uint requestedKeyCount,
            CancellationToken cancellationToken);
    }
}
