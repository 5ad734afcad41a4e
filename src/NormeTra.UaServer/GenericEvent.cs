/*
 * Holds the field values of one event as Variants keyed by integer handles that a FilterManager
 * hands out for browse paths. Callers fill the event through one of the Initialize overloads,
 * which apply defaults and write the standard BaseEvent fields, or one field at a time through
 * Set. Readers fetch values by handle, by path, or through a filter operand whose UserData carries
 * a precomputed handle. The event also carries the access information, role permissions and access
 * restriction that decide who may receive it, and the two permission methods resolve these through
 * the node manager of a running server.
 */
namespace NormeTra.UaServer
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using NormeTra.UaBase;

    /// <summary>
    /// A generic event.
    /// </summary>
    public class GenericEvent
    {
        /// <summary>
        /// Supplies the field handles and the namespace table; fixed for the lifetime of the event.
        /// </summary>
        private readonly FilterManager m_manager;
        /// <summary>
        /// Holds only positive handles, because every Set overload drops handles of 0 or below.
        /// </summary>
        private readonly Dictionary<int, Variant> m_fields;

        /// <summary>
        /// Initializes the event.
        /// </summary>
        public GenericEvent(FilterManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException(nameof(manager));
            }

            m_manager = manager;
            m_fields = new Dictionary<int, Variant>();
        }

        /// <summary>
        /// Gets or sets the event id.
        /// </summary>
        public byte[] EventId { get; set; }

        /// <summary>
        /// Gets or sets the event type.
        /// </summary>
        public NodeId EventType { get; set; }

        /// <summary>
        /// Gets or sets the source node.
        /// </summary>
        public NodeId SourceNode { get; set; }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether requests to access the event should be restricted.
        /// </summary>
        /// <value>
        /// The node access info.
        /// </value>
        public INodeAccessInfo NodeAccessInfo { get; set; }

        /// <summary>
        /// Gets or sets the access restriction of the event.
        /// </summary>
        /// <value>
        /// The access restriction.
        /// </value>
        public AccessRestrictionType? AccessRestriction { get; set; }

        /// <summary>
        /// Gets or sets the role permissions of the event.
        /// </summary>
        /// <value>
        /// The role permissions.
        /// </value>
        public IRolePermissions RolePermissions { get; set; }

        /// <summary>
        /// Gets the filter manager of the event.
        /// </summary>
        public FilterManager Manager
        {
            get { return m_manager; }
        }

        /// <summary>
        /// Initializes the specified event.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="sourceName">Name of the source.</param>
        /// <param name="severity">The severity.</param>
        /// <param name="message">The message.</param>
        public void Initialize(
            byte[] eventId,
            ExpandedNodeId eventType,
            NodeId sourceNode,
            string sourceName,
            EventSeverity severity,
            LocalizedText message)
        {
            // Defaults: a new 16-byte Guid for a null id, BaseEventType for a null type, the
            // Server object as source and "Server" as source name. A non-null ExpandedNodeId type
            // is converted through the manager's namespace table.
            EventId = !ByteString.IsNull(eventId) ? eventId : Guid.NewGuid().ToByteArray();
            EventType = !NodeId.IsNull(eventType) ? ExpandedNodeId.ToNodeId(eventType, m_manager.NamespaceUris) : ObjectTypeIds.BaseEventType;
            SourceNode = !NodeId.IsNull(sourceNode) ? sourceNode : ObjectIds.Server;
            // Only the local parameter is replaced; GenericEvent has no SourceName property, so
            // the name is stored only as a field.
            sourceName = !string.IsNullOrEmpty(sourceName) ? sourceName : "Server";
            Time = DateTime.UtcNow;

            // set fields.

            Set("EventId", EventId);
            Set("EventType", EventType);
            Set("SourceNode", SourceNode);
            Set("SourceName", sourceName);
            Set("Time", Time);
            // ReceiveTime is set equal to Time, so both come from one clock read.
            Set("ReceiveTime", Time);
            Set("Message", message);
            // The EventSeverity value is cast to ushort to fill the Severity field.
            Set("Severity", (ushort)severity);
        }

        /// <summary>
        /// Initializes the specified event.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="severity">The severity.</param>
        /// <param name="message">The message.</param>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="nodeManager">The node manager of the source node.</param>
        public void Initialize(
            byte[] eventId,
            ExpandedNodeId eventType,
            EventSeverity severity,
            LocalizedText message,
            ObjectNode sourceNode,
            BaseNodeManager nodeManager)
        {
            if (sourceNode == null)
            {
                throw new ArgumentException("sourceNode must not be null");
            }

            if (nodeManager == null)
            {
                throw new ArgumentException("nodeManager must not be null");
            }

            EventId = !ByteString.IsNull(eventId) ? eventId : Guid.NewGuid().ToByteArray();
            EventType = !NodeId.IsNull(eventType) ? ExpandedNodeId.ToNodeId(eventType, m_manager.NamespaceUris) : ObjectTypeIds.BaseEventType;
            // The source comes from the node itself, so this overload applies no default source or
            // source name.
            SourceNode = sourceNode.NodeId;
            Time = DateTime.UtcNow;

            // read access restriction.

            if (nodeManager.TryGetAccessRestriction(sourceNode, out var accessRestriction))
            {
                // Left unchanged when the node manager has no access restriction for the node.
                AccessRestriction = accessRestriction;
            }

            // read role permissions.

            if (nodeManager.TryGetRolePermissions(sourceNode, out var rolePermissions))
            {
                // Left unchanged when the node manager has no role permissions for the node.
                RolePermissions = rolePermissions;
            }

            // set fields.

            Set("EventId", EventId);
            Set("EventType", EventType);
            Set("SourceNode", SourceNode);
            // The source name is the name part of the node's browse name, without its namespace
            // index.
            Set("SourceName", sourceNode.BrowseName.Name);
            Set("Time", Time);
            Set("ReceiveTime", Time);
            Set("Message", message);
            Set("Severity", (ushort)severity);
        }

        /// <summary>
        /// Sets the value of a field.
        /// </summary>
        /// <param name="handle">The handle returned by the CreateField method..</param>
        /// <param name="value">The value.</param>
        public void Set(int handle, IEncodeable value)
        {
            // A handle of 0 or less is ignored without error; setting the same handle again
            // overwrites the earlier value.
            if (handle > 0)
            {
                m_fields[handle] = new Variant(value);
            }
        }

        /// <summary>
        /// Sets the value of a field.
        /// </summary>
        /// <param name="handle">The handle returned by the CreateField method..</param>
        /// <param name="value">The value.</param>
        public void Set(int handle, Variant value)
        {
            if (handle > 0)
            {
                m_fields[handle] = value;
            }
        }

        /// <summary>
        /// Sets the value of a field.
        /// </summary>
        /// <param name="browsePath">The browse path.</param>
        /// <param name="value">The value.</param>
        public void Set(string browsePath, IEncodeable value)
        {
            // The path is resolved through the manager, and a path that gets no positive handle is
            // dropped silently.
            int handle = m_manager.GetFieldHandle(browsePath);

            if (handle > 0)
            {
                m_fields[handle] = new Variant(value);
            }
        }

        /// <summary>
        /// Sets the value of a field.
        /// </summary>
        /// <param name="browsePath">The browse path.</param>
        /// <param name="value">The value.</param>
        public void Set(string browsePath, Variant value)
        {
            int handle = m_manager.GetFieldHandle(browsePath);

            if (handle > 0)
            {
                m_fields[handle] = value;
            }
        }

        /// <summary>
        /// Converts a browse path from AbsoluteNames to a string format.
        /// </summary>
        /// <param name="browseNames">The browse names.</param>
        /// <returns>The converted path.</returns>
        public string ToPath(params AbsoluteName[] browseNames)
        {
            // Conversion uses the manager's namespace table, so namespace indexes resolve the same
            // way as in field lookups.
            return AbsoluteName.ToString(browseNames, m_manager.NamespaceUris);
        }

        /// <summary>
        /// Converts a browse path from QualifiedNames to a string format.
        /// </summary>
        /// <param name="browseNames">The browse names.</param>
        /// <returns>The converted path.</returns>
        public string ToPath(params QualifiedName[] browseNames)
        {
            // Joins the names with "/" and skips null names after the first; a null or empty array
            // gives an empty string. Example: names A, null, B give "A/B".
            string path = string.Empty;

            if (browseNames != null && browseNames.Length > 0)
            {
                path = browseNames[0].ToString();

                if (browseNames.Length > 1)
                {
                    var buffer = new StringBuilder();
                    buffer.Append(path);

                    for (int ii = 1; ii < browseNames.Length; ii++)
                    {
                        if (QualifiedName.IsNull(browseNames[ii]))
                        {
                            continue;
                        }

                        // Prevents a leading separator when the first name rendered as an empty
                        // string.
                        if (buffer.Length > 0)
                        {
                            buffer.Append("/");
                        }

                        buffer.Append(browseNames[ii].ToString());
                    }

                    path = buffer.ToString();
                }
            }

            return path;
        }

        /// <summary>
        /// Converts a browse path from strings to a string format.
        /// </summary>
        /// <param name="browseNames">The browse names.</param>
        /// <returns>The converted path.</returns>
        public string ToPath(params string[] browseNames)
        {
            // Example: ("", "Status", null, "Id") gives "Status/Id". The empty first name adds
            // nothing, so the buffer is still empty at "Status" and no separator is written. The
            // null name is skipped, and "Id" follows a separator.
            string path = string.Empty;

            if (browseNames != null && browseNames.Length > 0)
            {
                path = browseNames[0];

                if (browseNames.Length > 1)
                {
                    var buffer = new StringBuilder();
                    buffer.Append(path);

                    for (int ii = 1; ii < browseNames.Length; ii++)
                    {
                        if (string.IsNullOrEmpty(browseNames[ii]))
                        {
                            continue;
                        }

                        if (buffer.Length > 0)
                        {
                            buffer.Append("/");
                        }

                        buffer.Append(browseNames[ii].ToString());
                    }

                    path = buffer.ToString();
                }
            }

            return path;
        }

        /// <summary>
        /// Fetches the value of a field.
        /// </summary>
        /// <returns>A Variant containing the value if it exists; otherwise a empty Variant.</returns>
        public Variant Get(params AbsoluteName[] browseNames)
        {
            // Builds the path with the matching ToPath overload and looks up its handle; a path
            // with no handle, or a field never set, gives Variant.Null.
            int handle = m_manager.GetFieldHandle(ToPath(browseNames));
            if (handle > 0 && m_fields.TryGetValue(handle, out var value))
            {
                return value;
            }

            return Variant.Null;
        }
        
        /// <summary>
        /// Fetches the value of a field.
        /// </summary>
        /// <returns>A Variant containing the value if it exists; otherwise a empty Variant.</returns>
        public Variant Get(params QualifiedName[] browseNames)
        {
            int handle = m_manager.GetFieldHandle(ToPath(browseNames));
            if (handle > 0 && m_fields.TryGetValue(handle, out var value))
            {
                return value;
            }

            return Variant.Null;
        }

        /// <summary>
        /// Fetches the value of a field.
        /// </summary>
        /// <returns>A Variant containing the value if it exists; otherwise a empty Variant.</returns>
        public Variant Get(params string[] browseNames)
        {
            int handle = m_manager.GetFieldHandle(ToPath(browseNames));
            if (handle > 0 && m_fields.TryGetValue(handle, out var value))
            {
                return value;
            }

            return Variant.Null;
        }

        /// <summary>
        /// Fetches the value of a field.
        /// </summary>
        /// <param name="handle">The handle for the field to fetch.</param>
        /// <returns>A Variant containing the value if it exists; otherwise a empty Variant.</returns>
        public Variant Get(int handle)
        {
            // Needs no check for a positive handle, because only positive handles are ever stored.
            if (m_fields.TryGetValue(handle, out var value))
            {
                return value;
            }

            return Variant.Null;
        }

        /// <summary>
        /// Fetches the value of a field.
        /// </summary>
        /// <returns>A Variant containing the value if it exists; otherwise a empty Variant.</returns>
        public Variant Get(SimpleAttributeOperand clause)
        {
            // Relies on the filter layer having attached an OptimizedOperand with a resolved
            // handle as UserData; any other UserData gives Variant.Null. The clause itself must
            // not be null.
            var clauseModel = clause.UserData as OptimizedOperand;

            if (clauseModel != null)
            {
                if (m_fields.TryGetValue(clauseModel.Handle, out var value))
                {
                    return value;
                }
            }

            return Variant.Null;
        }

        /// <summary>
        /// Sets the role permissions of the event.
        /// </summary>
        /// <param name="rolePermissions">The role permissions.</param>
        /// <param name="nodeManager">The event source manager.</param>
        public void SetRolePermissions(RolePermissionTypeCollection rolePermissions, BaseNodeManager nodeManager)
        {
            if (nodeManager == null)
            {
                throw new ArgumentException("nodeManager must not be null.", nameof(nodeManager));
            }

            // Unlike BaseEventModel, nothing is deferred here, and a stopped server throws.
            if (!nodeManager.Server.IsRunning)
            {
                throw new Exception("Server is not running");
            }

            // Without explicit permissions the default of the SourceNode namespace is used; with
            // no SourceNode, or no default for its namespace, RolePermissions stays unchanged.
            if (null == rolePermissions)
            {
                if (this.SourceNode != null)
                {
                    if (nodeManager.TryGetDefaultRolePermissions(this.SourceNode.NamespaceIndex, out var rp))
                    {
                        RolePermissions = rp;
                        return;
                    }
                }
            }
            else
            {
                RolePermissions = NormeTra.UaServer.RolePermissions.Evaluate(
                    rolePermissions,
                    nodeManager.Server.EffectiveRoleConfigurations);
            }            
        }

        /// <summary>
        /// Sets the role permissions and access restriction.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="nodeManager">The event source manager.</param>
        public void SetRolePermissionsAndAccessRestriction(Node sourceNode, BaseNodeManager nodeManager)
        {
            if (sourceNode == null)
            {
                throw new ArgumentException("sourceNode must not be null", nameof(sourceNode));
            }
            
            if (nodeManager == null)
            {
                throw new ArgumentException("nodeManager must not be null.", nameof(nodeManager));
            }

            if (!nodeManager.Server.IsRunning)
            {
                throw new Exception("Server is not running");
            }

            // Each lookup applies on its own; a failed lookup keeps the existing value.
            if (nodeManager.TryGetRolePermissions(sourceNode, out var rolePermissions))
            {
                RolePermissions = rolePermissions;
            }

            if (nodeManager.TryGetAccessRestriction(sourceNode, out var accessRestriction))
            {
                AccessRestriction = accessRestriction;
            }
        }
    }
}
