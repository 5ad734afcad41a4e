/*
 * Handles the methods of ServerConfigurationType: manage the server's certificates and apply
 * changes, asynchronously; each returns a task of its status, or of a result that carries the
 * status and the outputs.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    /// <summary>
    /// Each method has a same-named counterpart in IServerConfigurationMethods, without the Async
    /// suffix, that takes the same inputs. Here a CancellationToken is added. Where the counterpart
    /// has out parameters, the task yields a ServerConfigurationModel result type instead;
    /// otherwise it yields a bare StatusCode.
    /// </summary>
    public interface IServerConfigurationAsyncMethods
    {
        /// <summary>
        /// Takes nothing beyond the context and the model, so the task yields only the status.
        /// </summary>
        Task<StatusCode> ApplyChangesAsync(
            RequestContext context,
            ServerConfigurationModel model,
            CancellationToken cancellationToken);

        Task<StatusCode> CancelChangesAsync(
            RequestContext context,
            ServerConfigurationModel model,
            CancellationToken cancellationToken);

        /// <summary>
        /// lifetimeInDays and keySizeInBits are ushort, so neither can exceed 65535. dnsNames and
        /// ipAddresses are arrays, so one call can name several of each.
        /// </summary>
        Task<ServerConfigurationModel.CreateSelfSignedCertificateAsyncResult> CreateSelfSignedCertificateAsync(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            NodeId certificateTypeId,
            string subjectName,
            string[] dnsNames,
            string[] ipAddresses,
            ushort lifetimeInDays,
            ushort keySizeInBits,
            CancellationToken cancellationToken);

        /// <summary>
        /// The result takes the place of the byte[] certificateRequest that the synchronous
        /// CreateSigningRequest hands back.
        /// </summary>
        Task<ServerConfigurationModel.CreateSigningRequestAsyncResult> CreateSigningRequestAsync(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            NodeId certificateTypeId,
            string subjectName,
            bool regeneratePrivateKey,
            byte[] nonce,
            CancellationToken cancellationToken);

        /// <summary>
        /// Has no outputs, so it yields a plain StatusCode, like ApplyChangesAsync.
        /// </summary>
        Task<StatusCode> DeleteCertificateAsync(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            NodeId certificateTypeId,
            CancellationToken cancellationToken);

        /// <summary>
        /// The result carries what the synchronous form returns as two separate arrays:
        /// certificateTypeIds and certificates.
        /// </summary>
        Task<ServerConfigurationModel.GetCertificatesAsyncResult> GetCertificatesAsync(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Takes no group id, only the context and the model.
        /// </summary>
        Task<ServerConfigurationModel.GetRejectedListAsyncResult> GetRejectedListAsync(
            RequestContext context,
            ServerConfigurationModel model,
            CancellationToken cancellationToken);

        Task<StatusCode> ResetToServerDefaultsAsync(
            RequestContext context,
            ServerConfigurationModel model,
            CancellationToken cancellationToken);

        /// <summary>
        /// The certificate arrives as byte[], and its issuers as byte[][] with one array per issuer
        /// certificate. The result takes the place of the bool applyChangesRequired out parameter.
        /// </summary>
        Task<ServerConfigurationModel.UpdateCertificateAsyncResult> UpdateCertificateAsync(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            NodeId certificateTypeId,
            byte[] certificate,
            byte[][] issuerCertificates,
            string privateKeyFormat,
            byte[] privateKey,
            CancellationToken cancellationToken);
    }
}
