/*
 * The base of the handles to a node: the node, the node manager that owns it and the user access
 * manager that checks access to it.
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
            UserAccessManager = userAccessManager;
        }

        public NodeId NodeId { get; }

        public INodeManager NodeManager { get; }

        public IUserAccessManager UserAccessManager { get; }
    }
}
