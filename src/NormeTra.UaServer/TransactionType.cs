/*
 * The service that a transaction carries out.
 */
namespace NormeTra.UaServer
{
    public enum TransactionType
    {
        Call
    }
}
