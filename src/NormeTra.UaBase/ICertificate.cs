/*
 * A certificate as the client libraries pass it on.
 */
namespace NormeTra.UaBase
{
    public interface ICertificate
    {
    }
}
