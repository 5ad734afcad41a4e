/*
 * The ordered list of namespace URIs that maps namespace indexes to URIs; index 0 is always the
 * OPC UA namespace.
 */
using System.Collections.Generic;

namespace NormeTra.UaBase
{
    /// <summary>
    /// A table of namespace URIs.
    /// </summary>
    public class NamespaceTable
    {
        public NamespaceTable()
        {
            m_uris = new List<string> { Namespaces.OpcUa };
        }

        /// <summary>
        /// The index of a URI, or -1 when the table does not hold it.
        /// </summary>
        public int GetIndex(string uri)
        {
            return m_uris.IndexOf(uri);
        }

        /// <summary>
        /// Adds a URI unless the table holds it, and returns its index.
        /// </summary>
        public ushort Append(string uri)
        {
            int index = m_uris.IndexOf(uri);

            if (index < 0)
            {
                m_uris.Add(uri);
                index = m_uris.Count - 1;
            }

            return (ushort)index;
        }

        private readonly List<string> m_uris;
    }
}
