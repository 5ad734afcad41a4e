/*
 * The base of the handles that keep the state of one operation of a service call.
 */
namespace NormeTra.UaServer
{
    public class OperationHandle
    {
    }
}
