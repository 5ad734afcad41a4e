/*
 * Handles the methods of ProvisionableDeviceType: request tickets and set registrar endpoints,
 * synchronously; each returns its status and hands its outputs back through out parameters.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IProvisionableDeviceMethods
    {
        StatusCode RequestTickets(
            RequestContext context,
            ProvisionableDeviceModel model,
            out string[] tickets);

        StatusCode SetRegistrarEndpoints(
            RequestContext context,
            ProvisionableDeviceModel model,
            ApplicationDescription[] registrars);
    }
}
