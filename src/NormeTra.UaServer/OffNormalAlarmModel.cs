using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region OffNormalAlarmModel Class
    #if (!OPCUA_EXCLUDE_OffNormalAlarmModel)

    [UaTypeDefinition(
        NodeId = 10637,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class OffNormalAlarmModel : DiscreteAlarmModel
    {
        #region Private Members
        private NodeId m_NormalState;
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public OffNormalAlarmModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public OffNormalAlarmModel(OffNormalAlarmModel template) : base(template)
        {
            m_FieldHandles = template != null ? template.m_FieldHandles : null;

            if (template != null)
            {
                NormalState = (NodeId)template.NormalState?.Clone();
            }
        }
        #endregion

        #region Public Properties
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public NodeId NormalState
        {
            get
            {
                return m_NormalState;
            }

            set
            {
                SetField(ref m_NormalState, value, "NormalState");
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

            #region NormalState
            if (m_FieldHandles.NormalState == 0)
            {
                m_FieldHandles.NormalState = e.Manager.CreateFieldHandle("NormalState");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.NormalState))
            {
                e.Set(m_FieldHandles.NormalState, NormalState);
            }
            #endregion
        }
        #endregion

        #region FieldHandle Class
        private class FieldHandle
        {
            #region Public Properties
            /// <summary>Cache handle for the specific property.</summary>
            public int NormalState;
            #endregion
        }
        #endregion
    }
    #endif
    #endregion
}
