/*
 * Handles the methods of ServerConfigurationType: manage the server's certificates and apply
 * changes, synchronously; each returns its status and hands its outputs back through out
 * parameters.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    /// <summary>
    /// Every method returns a StatusCode and receives the context and the ServerConfigurationModel
    /// first. C# requires an implementation to assign every out parameter before it returns
    /// normally, so a handler must fill its outputs even when it reports a bad status.
    /// </summary>
    public interface IServerConfigurationMethods
    {
        /// <summary>
        /// Has no inputs or outputs beyond the context and the model.
        /// </summary>
        StatusCode ApplyChanges(
            RequestContext context,
            ServerConfigurationModel model);

        StatusCode CancelChanges(
            RequestContext context,
            ServerConfigurationModel model);

        /// <summary>
        /// The single output is the certificate as raw bytes. The ushort parameters bound
        /// lifetimeInDays and keySizeInBits to 0 to 65535.
        /// </summary>
        StatusCode CreateSelfSignedCertificate(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            NodeId certificateTypeId,
            string subjectName,
            string[] dnsNames,
            string[] ipAddresses,
            ushort lifetimeInDays,
            ushort keySizeInBits,
            out byte[] certificate);

        /// <summary>
        /// The nonce and the regeneratePrivateKey flag go in, and the request comes back as one
        /// byte array.
        /// </summary>
        StatusCode CreateSigningRequest(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            NodeId certificateTypeId,
            string subjectName,
            bool regeneratePrivateKey,
            byte[] nonce,
            out byte[] certificateRequest);

        StatusCode DeleteCertificate(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            NodeId certificateTypeId);

        /// <summary>
        /// Two arrays come back, certificateTypeIds and certificates, for the one
        /// certificateGroupId passed in.
        /// </summary>
        StatusCode GetCertificates(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            out NodeId[] certificateTypeIds,
            out byte[][] certificates);

        /// <summary>
        /// Each certificate comes back as its own byte array inside certificates.
        /// </summary>
        StatusCode GetRejectedList(
            RequestContext context,
            ServerConfigurationModel model,
            out byte[][] certificates);

        StatusCode ResetToServerDefaults(
            RequestContext context,
            ServerConfigurationModel model);

        /// <summary>
        /// The inputs include the issuer chain, as one byte[] per certificate, and a private key
        /// with its format string. The only output is applyChangesRequired.
        /// </summary>
        StatusCode UpdateCertificate(
            RequestContext context,
            ServerConfigurationModel model,
            NodeId certificateGroupId,
            NodeId certificateTypeId,
            byte[] certificate,
            byte[][] issuerCertificates,
            string privateKeyFormat,
            byte[] privateKey,
            out bool applyChangesRequired);
    }
}
