/*
 * Manages the nodes of one or more namespaces of a server.
 */
namespace NormeTra.UaServer
{
    public interface INodeManager
    {
    }
}
