/*
 * The handle of one method call of a call transaction.
 */
namespace NormeTra.UaServer
{
    public class MethodOperationHandle : OperationHandle
    {
    }
}
