/*
 * Handles the methods of ProvisionableDeviceType: request tickets and set registrar endpoints,
 * asynchronously; each returns a task of its status, or of a result that carries the status and the
 * outputs.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IProvisionableDeviceAsyncMethods
    {
        Task<ProvisionableDeviceModel.RequestTicketsAsyncResult> RequestTicketsAsync(
            RequestContext context,
            ProvisionableDeviceModel model,
            CancellationToken cancellationToken);

        Task<StatusCode> SetRegistrarEndpointsAsync(
            RequestContext context,
            ProvisionableDeviceModel model,
            ApplicationDescription[] registrars,
            CancellationToken cancellationToken);
    }
}
