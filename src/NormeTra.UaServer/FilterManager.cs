/*
 * Hands out the integer handles that events use for their fields, and knows which fields an
 * event filter selects. Each select clause's browse path becomes a path string as
 * GenericEvent.ToPath writes it ("EventId", "EnabledState/Id"); a clause with an empty path that
 * selects the NodeId attribute selects the event's own NodeId, whose path is null. Every path gets
 * a positive handle, and each clause gets an OptimizedOperand with its handle in UserData. A path
 * has the same handle in every filter manager of the process, since the event models keep the
 * handles they resolved once for all the events they create.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public class FilterManager
    {
        #region Constructors
        public FilterManager(EventFilter filter, NamespaceTable namespaceUris)
        {
            NamespaceUris = namespaceUris;

            foreach (SimpleAttributeOperand clause in filter?.SelectClauses ?? new SimpleAttributeOperand[0])
            {
                string path = ToPath(clause.BrowsePath);

                if (path.Length == 0 && clause.AttributeId == Attributes.NodeId)
                {
                    path = null;
                }

                int handle = CreateFieldHandle(path);
                m_subscribed.Add(handle);
                clause.UserData = new OptimizedOperand(handle);
            }
        }
        #endregion

        #region Public Members
        /// <summary>
        /// The namespace table that resolves the namespaces of the paths.
        /// </summary>
        public NamespaceTable NamespaceUris { get; }

        /// <summary>
        /// The handle of a path; an unknown path gets a new one.
        /// </summary>
        public int CreateFieldHandle(string browsePath)
        {
            return s_handles.GetOrAdd(browsePath ?? string.Empty, _ => Interlocked.Increment(ref s_lastHandle));
        }

        /// <summary>
        /// The handle of a path, or 0 when the path has none.
        /// </summary>
        public int GetFieldHandle(string browsePath)
        {
            return s_handles.TryGetValue(browsePath ?? string.Empty, out int handle) ? handle : 0;
        }

        /// <summary>
        /// True when a select clause of the filter asks for the field.
        /// </summary>
        public bool IsSubscribed(int handle)
        {
            return m_subscribed.Contains(handle);
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Joins the names with "/", skipping null names, as GenericEvent.ToPath does.
        /// </summary>
        private static string ToPath(QualifiedName[] browsePath)
        {
            var buffer = new StringBuilder();

            foreach (QualifiedName name in browsePath ?? new QualifiedName[0])
            {
                if (QualifiedName.IsNull(name))
                {
                    continue;
                }

                if (buffer.Length > 0)
                {
                    buffer.Append('/');
                }

                buffer.Append(name.ToString());
            }

            return buffer.ToString();
        }

        /// <summary>
        /// The null path is kept under the empty string: both name the event itself.
        /// </summary>
        private static readonly ConcurrentDictionary<string, int> s_handles = new ConcurrentDictionary<string, int>();
        private static int s_lastHandle;
        private readonly HashSet<int> m_subscribed = new HashSet<int>();
        #endregion
    }
}
