/*
 * Maps an in-memory event model onto the BaseEvent object type and turns it into GenericEvent
 * instances for delivery. CreateEvent can refresh the id and timestamps, then builds the event,
 * and UpdateEvent copies each value into it, but only for fields that the event's FilterManager
 * reports as subscribed. Field handles are resolved on first use and cached in a FieldHandle
 * object, which a copy made with the template constructor shares. Role permissions and access
 * restriction can be configured before the server runs. They are then kept as pending input and
 * evaluated the first time RolePermissions is read while the server is running.
 */
namespace NormeTra.UaServer
{
    using System;

    using NormeTra.UaBase;

    /// <summary>
    /// A custom class that maps a object in memory to a node in the address space of a ObjectType.
    /// </summary>
    /// <remarks>
    /// The BaseEvent ObjectType has the following children:<br/>
    /// - EventId<br/>
    /// - EventType<br/>
    /// - SourceNode<br/>
    /// - SourceName<br/>
    /// - Time<br/>
    /// - ReceiveTime<br/>
    /// - LocalTime<br/>
    /// - Message<br/>
    /// - Severity<br/>
    /// </remarks>
    [UaTypeDefinition]
    public class BaseEventModel : ModelControllerBase
    {
        #region Private Members
        /// <summary>
        /// Pending source node whose role permissions and access restriction are read once the
        /// server runs; set only by SetRolePermissionsAndAccessRestriction while the server is
        /// stopped.
        /// </summary>
        private Node m_rolePermissionsSourceNode;
        /// <summary>
        /// Node manager stored with a pending configuration so the RolePermissions getter can
        /// evaluate it later; stays null until one of the two setters runs while the server is
        /// stopped.
        /// </summary>
        private BaseNodeManager m_nodeManager;
        /// <summary>
        /// Raw role permission collection stored while the server is stopped; evaluated against the
        /// server's role configurations on a later read of RolePermissions.
        /// </summary>
        private RolePermissionTypeCollection m_rolePermissions;
        /// <summary>
        /// Evaluated permissions handed to each created event; null means not yet resolved, and the
        /// getter then tries again.
        /// </summary>
        private IRolePermissions m_effectiveRolePermissions;

        private Byte[] m_eventId;
        private NodeId m_eventType;
        private NodeId m_sourceNode;
        private String m_sourceName;
        private DateTime m_time;
        private DateTime m_receiveTime;
        private TimeZoneDataType m_localTime;
        private LocalizedText m_message;
        private UInt16 m_severity;
        private NodeId m_conditionClassId;
        private LocalizedText m_conditionClassName;
        private NodeId[] m_conditionSubClassId;
        private LocalizedText[] m_conditionSubClassName;
        #endregion

        #region UaObject Implementation
        /// <summary>
        /// Bound to the node's NodeId attribute rather than to a child variable; UpdateEvent
        /// publishes it under the handle created with a null browse path.
        /// </summary>
        [UaInstanceDeclaration(AttributeId = Attributes.NodeId, IsAttribute = true)]
        public NodeId NodeId { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object.
        /// </summary>
        public BaseEventModel()
        {
        }
        /// <summary>
        /// Create a new instance of the class with values copied from the template.
        /// </summary>
        public BaseEventModel(BaseEventModel template)
        {
            // Only the reference is assigned, so this instance and the template share one
            // FieldHandle object, and handles resolved through either are reused by both. No
            // property values are taken from the template, and a null template leaves the handles
            // to be created on the first UpdateEvent.
            m_FieldHandles = (template != null) ? template.m_FieldHandles : null;
        }

        #endregion

        #region Public Members
        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public Byte[] EventId
        {
            get { return m_eventId; }
            // Every setter in this class goes through the base class's SetField with a reference
            // to its backing field instead of assigning the field directly.
            set { SetField(ref m_eventId, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public NodeId EventType
        {
            get { return m_eventType; }
            set { SetField(ref m_eventType, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public NodeId SourceNode
        {
            get { return m_sourceNode; }
            set { SetField(ref m_sourceNode, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public String SourceName
        {
            get { return m_sourceName; }
            set { SetField(ref m_sourceName, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public DateTime Time
        {
            get { return m_time; }
            set { SetField(ref m_time, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public DateTime ReceiveTime
        {
            get { return m_receiveTime; }
            set { SetField(ref m_receiveTime, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public TimeZoneDataType LocalTime
        {
            get { return m_localTime; }
            set { SetField(ref m_localTime, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public LocalizedText Message
        {
            get { return m_message; }
            set { SetField(ref m_message, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration]
        public UInt16 Severity
        {
            get { return m_severity; }
            set { SetField(ref m_severity, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
        public NodeId ConditionClassId
        {
            get { return m_conditionClassId; }
            set { SetField(ref m_conditionClassId, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
        public LocalizedText ConditionClassName
        {
            get { return m_conditionClassName; }
            set { SetField(ref m_conditionClassName, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
        public NodeId[] ConditionSubClassId
        {
            get { return m_conditionSubClassId; }
            set { SetField(ref m_conditionSubClassId, value); }
        }

        /// <summary>
        /// The value of the node.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
        public LocalizedText[] ConditionSubClassName
        {
            get { return m_conditionSubClassName; }
            set { SetField(ref m_conditionSubClassName, value); }
        }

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
        public IRolePermissions RolePermissions 
        { 
            get 
            {
                // Evaluation is only tried while nothing is resolved yet, a node manager was
                // stored by a setter called before start-up, and the server is now running. Before
                // start-up, or when evaluation finds nothing, the getter returns null and tries
                // again on the next read.
                if (null == m_effectiveRolePermissions)
                {
                    if (m_nodeManager != null && m_nodeManager.Server.IsRunning)
                    {
                        // A pending source node takes precedence over a pending collection, and it
                        // also resolves the access restriction in the same pass.
                        if (m_rolePermissionsSourceNode != null)
                        {
                            SetRolePermissionsAndAccessRestriction(m_rolePermissionsSourceNode, m_nodeManager);
                        }
                        else
                        {
                            SetRolePermissions(m_rolePermissions, m_nodeManager);
                        }
                    }
                }

                return m_effectiveRolePermissions;
            }
            set
            {
                // Assigning a value replaces any evaluated value and stops lazy evaluation,
                // because the getter only evaluates while this field is null.
                m_effectiveRolePermissions = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the role permissions are set.
        /// </summary>
        public bool AreRolePermissionsSet 
        {
            get
            {
                // True as soon as an evaluated value or a pending collection exists, even before
                // the collection is evaluated; a pending source node alone does not make this
                // true.
                return m_effectiveRolePermissions != null || m_rolePermissions != null;
            }
        }

        /// <summary>
        /// Sets the role permissions.
        /// </summary>
        /// <param name="rolePermissions">The role permissions.</param>
        /// <param name="nodeManager">The node manager.</param>
        public void SetRolePermissions(RolePermissionTypeCollection rolePermissions, BaseNodeManager nodeManager)
        {
            // While the server is running the result is computed at once; while it is stopped the
            // inputs are only stored for the RolePermissions getter.
            if (nodeManager.Server.IsRunning)
            {
                // Without explicit permissions the namespace default is used: the namespace of the
                // model's own NodeId when NodeId is set, otherwise that of SourceNode. If NodeId
                // is set but its namespace has no default, SourceNode is not tried and the current
                // value stays unchanged.
                if (null == rolePermissions)
                {
                    if (this.NodeId != null)
                    {
                        if (nodeManager.TryGetDefaultRolePermissions(this.NodeId.NamespaceIndex, out var rp))
                        {
                            m_effectiveRolePermissions = rp;
                            return;
                        }
                    }
                    else if (SourceNode != null)
                    {
                        if (nodeManager.TryGetDefaultRolePermissions(this.SourceNode.NamespaceIndex, out var rp))
                        {
                            m_effectiveRolePermissions = rp;
                            return;
                        }
                    }
                }
                else 
                {
                    // Explicit permissions are evaluated against the server's effective role
                    // configurations, and the result replaces any earlier value.
                    m_effectiveRolePermissions
                        = NormeTra.UaServer.RolePermissions.Evaluate(
                            rolePermissions,
                            nodeManager.Server.EffectiveRoleConfigurations);
                }
            }
            else
            { 
                // The getter only evaluates when a node manager is stored, so deferred evaluation
                // needs a non-null nodeManager here.
                m_rolePermissions = rolePermissions;
                m_nodeManager = nodeManager;
            }
        }

        /// <summary>
        /// Sets the role permissions and access restriction.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="nodeManager">The node manager.</param>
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

            // The two lookups are independent; a failed lookup leaves that value as it was.
            if (nodeManager.Server.IsRunning)
            {
                if (nodeManager.TryGetRolePermissions(sourceNode, out var rolePermissions))
                {
                    m_effectiveRolePermissions = rolePermissions;
                }

                if (nodeManager.TryGetAccessRestriction(sourceNode, out var accessRestriction))
                {
                    AccessRestriction = accessRestriction;
                }
            }
            else
            {
                // Deferred: both values are read from the node manager the first time
                // RolePermissions is read after the server starts running.
                m_rolePermissionsSourceNode = sourceNode;
                m_nodeManager = nodeManager;
            }
        }

        /// <summary>
        /// Assigns a new event id and sets the time and receive time to the current time.
        /// </summary>
        public void NewId()
        {
            // A new Guid gives a 16-byte event id.
            EventId = Guid.NewGuid().ToByteArray();

            // Time and ReceiveTime come from two separate clock reads, so they can differ by a few
            // ticks.
            Time = DateTime.UtcNow;
            ReceiveTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Creates a new event from the model.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="autoGenerateEventIdAndTime">Automatically set the event id and time when sending an event.</param>
        /// <returns>The event.</returns>
        public virtual GenericEvent CreateEvent(FilterManager manager, bool autoGenerateEventIdAndTime)
        {
            // An id and timestamps are generated when asked for or when no id exists yet, so the
            // first event from a model always gets them. With the flag off, later events reuse the
            // stored id and times.
            if (autoGenerateEventIdAndTime || EventId == null)
            {
                EventId = Guid.NewGuid().ToByteArray();

                Time = DateTime.UtcNow;
                ReceiveTime = DateTime.UtcNow;
            }

            // The event's FilterManager decides which fields UpdateEvent fills.
            GenericEvent e = new GenericEvent(manager);

            UpdateEvent(e);

            e.NodeAccessInfo = NodeAccessInfo;
            // Reading RolePermissions may run the deferred evaluation, which can also set
            // AccessRestriction, so it must be read before AccessRestriction on the next line.
            e.RolePermissions = RolePermissions;
            e.AccessRestriction = AccessRestriction;

            return e;
        }

        /// <summary>
        /// Updates the values stored in the event.
        /// </summary>
        /// <param name="e">The event.</param>
        public virtual void UpdateEvent(GenericEvent e)
        {
            // Created on the first update when no template supplied a handle set.
            if (m_FieldHandles == null)
            {
                m_FieldHandles = new FieldHandle();
            }

            // A handle of 0 means the field has not been resolved yet; each handle is created once
            // and then reused for every later event passed to this model.
            if (m_FieldHandles.NodeId == 0)
            {
                // The NodeId attribute's handle is created with a null browse path, unlike the
                // named child fields below.
                m_FieldHandles.NodeId = e.Manager.CreateFieldHandle(null);
            }

            // Values are written only for subscribed fields, so a field no client selected costs
            // one lookup and adds nothing to the event.
            if (e.Manager.IsSubscribed(m_FieldHandles.NodeId))
            {
                e.Set(m_FieldHandles.NodeId, this.NodeId);
            }


            // EventId, EventType, SourceNode and Time are also copied to the event's typed
            // properties whether subscribed or not; the other values exist only in the event's
            // field table.
            e.EventId = this.EventId;

            if (m_FieldHandles.EventId == 0)
            {
                m_FieldHandles.EventId = e.Manager.CreateFieldHandle("EventId");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.EventId))
            {
                e.Set(m_FieldHandles.EventId, this.EventId);
            }

            e.EventType = this.EventType;

            if (m_FieldHandles.EventType == 0)
            {
                m_FieldHandles.EventType = e.Manager.CreateFieldHandle("EventType");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.EventType))
            {
                e.Set(m_FieldHandles.EventType, this.EventType);
            }

            e.SourceNode = this.SourceNode;

            if (m_FieldHandles.SourceNode == 0)
            {
                m_FieldHandles.SourceNode = e.Manager.CreateFieldHandle("SourceNode");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.SourceNode))
            {
                e.Set(m_FieldHandles.SourceNode, this.SourceNode);
            }


            // GenericEvent has no SourceName property, so the source name travels only as a field.
            if (m_FieldHandles.SourceName == 0)
            {
                m_FieldHandles.SourceName = e.Manager.CreateFieldHandle("SourceName");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.SourceName))
            {
                e.Set(m_FieldHandles.SourceName, this.SourceName);
            }

            e.Time = this.Time;

            if (m_FieldHandles.Time == 0)
            {
                m_FieldHandles.Time = e.Manager.CreateFieldHandle("Time");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.Time))
            {
                e.Set(m_FieldHandles.Time, this.Time);
            }


            if (m_FieldHandles.ReceiveTime == 0)
            {
                m_FieldHandles.ReceiveTime = e.Manager.CreateFieldHandle("ReceiveTime");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.ReceiveTime))
            {
                e.Set(m_FieldHandles.ReceiveTime, this.ReceiveTime);
            }


            if (m_FieldHandles.LocalTime == 0)
            {
                m_FieldHandles.LocalTime = e.Manager.CreateFieldHandle("LocalTime");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.LocalTime))
            {
                e.Set(m_FieldHandles.LocalTime, this.LocalTime);
            }


            if (m_FieldHandles.Message == 0)
            {
                m_FieldHandles.Message = e.Manager.CreateFieldHandle("Message");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.Message))
            {
                e.Set(m_FieldHandles.Message, this.Message);
            }


            if (m_FieldHandles.Severity == 0)
            {
                m_FieldHandles.Severity = e.Manager.CreateFieldHandle("Severity");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.Severity))
            {
                e.Set(m_FieldHandles.Severity, this.Severity);
            }


            // The condition class fields use the same resolve-once, set-if-subscribed pattern as
            // the base fields above.
            if (m_FieldHandles.ConditionClassId == 0)
            {
                m_FieldHandles.ConditionClassId = e.Manager.CreateFieldHandle("ConditionClassId");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.ConditionClassId))
            {
                e.Set(m_FieldHandles.ConditionClassId, this.ConditionClassId);
            }


            if (m_FieldHandles.ConditionClassName == 0)
            {
                m_FieldHandles.ConditionClassName = e.Manager.CreateFieldHandle("ConditionClassName");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.ConditionClassName))
            {
                e.Set(m_FieldHandles.ConditionClassName, this.ConditionClassName);
            }


            if (m_FieldHandles.ConditionSubClassId == 0)
            {
                m_FieldHandles.ConditionSubClassId = e.Manager.CreateFieldHandle("ConditionSubClassId");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.ConditionSubClassId))
            {
                e.Set(m_FieldHandles.ConditionSubClassId, this.ConditionSubClassId);
            }


            if (m_FieldHandles.ConditionSubClassName == 0)
            {
                m_FieldHandles.ConditionSubClassName = e.Manager.CreateFieldHandle("ConditionSubClassName");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.ConditionSubClassName))
            {
                e.Set(m_FieldHandles.ConditionSubClassName, this.ConditionSubClassName);
            }

        }
        #endregion

        #region FieldHandle Class
        /// <summary>
        /// Cache of field handles from the FilterManager, one per published field; a value of 0
        /// marks a handle not yet created.
        /// </summary>
        private class FieldHandle
        {
            public Int32 NodeId;
            public Int32 EventId;
            public Int32 EventType;
            public Int32 SourceNode;
            public Int32 SourceName;
            public Int32 Time;
            public Int32 ReceiveTime;
            public Int32 LocalTime;
            public Int32 Message;
            public Int32 Severity;
            public Int32 ConditionClassId;
            public Int32 ConditionClassName;
            public Int32 ConditionSubClassId;
            public Int32 ConditionSubClassName;
        }
        #endregion

        #region Private Fields
        private BaseEventModel.FieldHandle m_FieldHandles;
        #endregion
    }
}
