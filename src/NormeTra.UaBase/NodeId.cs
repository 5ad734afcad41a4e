/*
 * Identifies a node by a namespace index and a numeric or string identifier. A NodeId never changes
 * after construction, so Clone returns an equal copy that shares nothing that can change. Two
 * NodeIds are equal when index and identifier are; null and the numeric 0 in namespace 0 count as
 * the null NodeId.
 */
using System;

namespace NormeTra.UaBase
{
    /// <summary>
    /// The identifier of a node.
    /// </summary>
    public class NodeId : ICloneable, IEquatable<NodeId>
    {
        #region Constructors
        public NodeId(uint value, ushort namespaceIndex = 0)
        {
            m_identifier = value;
            m_namespaceIndex = namespaceIndex;
        }

        public NodeId(string value, ushort namespaceIndex)
        {
            m_identifier = value ?? string.Empty;
            m_namespaceIndex = namespaceIndex;
        }
        #endregion

        #region Public Properties
        public ushort NamespaceIndex => m_namespaceIndex;

        /// <summary>
        /// The identifier: a boxed uint or a string.
        /// </summary>
        public object Identifier => m_identifier;
        #endregion

        #region Public Methods
        /// <summary>
        /// True for a null reference and for a NodeId in namespace 0 whose identifier is 0 or empty.
        /// </summary>
        public static bool IsNull(NodeId nodeId)
        {
            if (nodeId == null)
            {
                return true;
            }

            return nodeId.m_namespaceIndex == 0
                && (nodeId.m_identifier is uint id ? id == 0 : string.IsNullOrEmpty((string)nodeId.m_identifier));
        }

        /// <summary>
        /// True for a null reference and for an ExpandedNodeId whose NodeId is null.
        /// </summary>
        public static bool IsNull(ExpandedNodeId nodeId)
        {
            return nodeId == null || IsNull(nodeId.InnerNodeId);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public bool Equals(NodeId other)
        {
            return other is not null
                && other.m_namespaceIndex == m_namespaceIndex
                && Equals(other.m_identifier, m_identifier);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NodeId);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(m_namespaceIndex, m_identifier);
        }

        public static bool operator ==(NodeId left, NodeId right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(NodeId left, NodeId right)
        {
            return !(left == right);
        }

        /// <summary>
        /// The text form: "i=2253" or "ns=2;s=Boiler".
        /// </summary>
        public override string ToString()
        {
            string prefix = m_namespaceIndex == 0 ? string.Empty : "ns=" + m_namespaceIndex + ";";
            return prefix + (m_identifier is uint ? "i=" : "s=") + m_identifier;
        }
        #endregion

        #region Private Fields
        private readonly ushort m_namespaceIndex;
        private readonly object m_identifier;
        #endregion
    }
}
