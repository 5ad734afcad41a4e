/*
 * Bundles a certificate, raw private key bytes and an array of issuer certificates.
 */
using NormeTra.UaBase;

namespace NormeTra.UaClient;

public class FinishRequestResult{
    public ICertificate Certificate{ get; set; }
    public byte[] PrivateKey{ get; set; }
    public ICertificate[] IssuerCertificates { get; set; }
}
