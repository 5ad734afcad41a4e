/*
 * A NodeId that may name its namespace by URI instead of by index. ToNodeId resolves the URI through
 * a namespace table; without a URI the inner NodeId is used as it is.
 */
namespace NormeTra.UaBase
{
    /// <summary>
    /// A NodeId that may carry its namespace URI.
    /// </summary>
    public class ExpandedNodeId
    {
        #region Constructors
        /// <summary>
        /// With a namespace URI the index of <paramref name="nodeId"/> is ignored.
        /// </summary>
        public ExpandedNodeId(NodeId nodeId, string namespaceUri = null)
        {
            InnerNodeId = nodeId;
            NamespaceUri = namespaceUri;
        }
        #endregion

        #region Public Properties
        public NodeId InnerNodeId { get; }

        public string NamespaceUri { get; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Converts to a NodeId of the given table; null when the URI is not in the table.
        /// </summary>
        public static NodeId ToNodeId(ExpandedNodeId nodeId, NamespaceTable namespaceTable)
        {
            if (nodeId == null)
            {
                return null;
            }

            if (nodeId.NamespaceUri == null)
            {
                return nodeId.InnerNodeId;
            }

            int index = namespaceTable.GetIndex(nodeId.NamespaceUri);

            if (index < 0 || nodeId.InnerNodeId == null)
            {
                return null;
            }

            object identifier = nodeId.InnerNodeId.Identifier;

            return identifier is uint numeric
                ? new NodeId(numeric, (ushort)index)
                : new NodeId((string)identifier, (ushort)index);
        }
        #endregion
    }
}
