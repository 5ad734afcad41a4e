/*
 * A model whose methods can be called: it hands out the handler that calls a method on an object.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IMethodDispatcher
    {
        CallMethodEventHandler GetMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId);

        CallAsyncMethodEventHandler GetAsyncMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId);
    }
}
