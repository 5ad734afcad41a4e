/*
 * The base of the handles to a node: the node and the node manager that owns it.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public class HandleBase
    {
        public HandleBase(NodeId nodeId, INodeManager nodeManager, IUserAccessManager userAccessManager)
        {
            NodeId = nodeId;
            NodeManager = nodeManager;
        }

        public NodeId NodeId { get; }

        public INodeManager NodeManager { get; }
    }
}
