using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region ConfigurationUpdatedAuditEventModel Class
    #if (!OPCUA_EXCLUDE_ConfigurationUpdatedAuditEventModel)

    [UaTypeDefinition(
        NodeId = 15541,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class ConfigurationUpdatedAuditEventModel : AuditEventModel
    {
        #region Private Members
        private uint m_NewVersion;
        private uint m_OldVersion;
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public ConfigurationUpdatedAuditEventModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public ConfigurationUpdatedAuditEventModel(ConfigurationUpdatedAuditEventModel template) : base(template)
        {
            m_FieldHandles = template != null ? template.m_FieldHandles : null;

            if (template != null)
            {
                NewVersion = template.NewVersion;
                OldVersion = template.OldVersion;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The value of the ConfigurationVersion Variable after the configuration change.
        /// </summary>
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public uint NewVersion
        {
            get
            {
                return m_NewVersion;
            }

            set
            {
                SetField(ref m_NewVersion, value, "NewVersion");
            }
        }

        /// <summary>
        /// The value of the ConfigurationVersion Variable before the configuration change.
        /// </summary>
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public uint OldVersion
        {
            get
            {
                return m_OldVersion;
            }

            set
            {
                SetField(ref m_OldVersion, value, "OldVersion");
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Updates the model and the event.
        /// </summary>
        public override void UpdateEvent(GenericEvent e)
        {
            base.UpdateEvent(e);
            if (m_FieldHandles == null)
            {
                m_FieldHandles = new FieldHandle();
            }

            #region NewVersion
            if (m_FieldHandles.NewVersion == 0)
            {
                m_FieldHandles.NewVersion = e.Manager.CreateFieldHandle("NewVersion");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.NewVersion))
            {
                e.Set(m_FieldHandles.NewVersion, NewVersion);
            }
            #endregion

            #region OldVersion
            if (m_FieldHandles.OldVersion == 0)
            {
                m_FieldHandles.OldVersion = e.Manager.CreateFieldHandle("OldVersion");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.OldVersion))
            {
                e.Set(m_FieldHandles.OldVersion, OldVersion);
            }
            #endregion
        }
        #endregion

        #region FieldHandle Class
        private class FieldHandle
        {
            #region Public Properties
            /// <summary>Cache handle for the specific property.</summary>
            public int NewVersion;
            /// <summary>Cache handle for the specific property.</summary>
            public int OldVersion;
            #endregion
        }
        #endregion
    }
    #endif
    #endregion
}
