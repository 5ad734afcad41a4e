using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region BaseLogEventModel Class
    #if (!OPCUA_EXCLUDE_BaseLogEventModel)

    [UaTypeDefinition(
        NodeId = 19362,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class BaseLogEventModel : BaseEventModel
    {
        #region Private Members
        private StatusCode? m_ErrorCode;
        private NodeId m_ErrorCodeNode;
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public BaseLogEventModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public BaseLogEventModel(BaseLogEventModel template) : base(template)
        {
            m_FieldHandles = template != null ? template.m_FieldHandles : null;

            if (template != null)
            {
                ConditionClassId = (NodeId)template.ConditionClassId?.Clone();
                ConditionClassName = (LocalizedText)template.ConditionClassName?.Clone();

                if (template.ErrorCode != null)
                {
                    ErrorCode = template.ErrorCode;
                }

                if (template.ErrorCodeNode != null)
                {
                    ErrorCodeNode = (NodeId)template.ErrorCodeNode.Clone();
                }
            }
        }
        #endregion

        #region Public Properties
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public new NodeId ConditionClassId
        {
            get
            {
                return base.ConditionClassId;
            }

            set
            {
                base.ConditionClassId = value;
            }
        }

        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public new LocalizedText ConditionClassName
        {
            get
            {
                return base.ConditionClassName;
            }

            set
            {
                base.ConditionClassName = value;
            }
        }

        /// <summary>
        /// A code indicating the error associated with the failure.
        /// </summary>
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public StatusCode? ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }

            set
            {
                SetField(ref m_ErrorCode, value, "ErrorCode");
            }
        }

        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public NodeId ErrorCodeNode
        {
            get
            {
                return m_ErrorCodeNode;
            }

            set
            {
                SetField(ref m_ErrorCodeNode, value, "ErrorCodeNode");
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

            #region ErrorCode
            if (ErrorCode != null)
            {
                if (m_FieldHandles.ErrorCode == 0)
                {
                    m_FieldHandles.ErrorCode = e.Manager.CreateFieldHandle("ErrorCode");
                }

                if (e.Manager.IsSubscribed(m_FieldHandles.ErrorCode))
                {
                    e.Set(m_FieldHandles.ErrorCode, ErrorCode.Value);
                }
            }
            #endregion

            #region ErrorCodeNode
            if (ErrorCodeNode != null)
            {
                if (m_FieldHandles.ErrorCodeNode == 0)
                {
                    m_FieldHandles.ErrorCodeNode = e.Manager.CreateFieldHandle("ErrorCodeNode");
                }

                if (e.Manager.IsSubscribed(m_FieldHandles.ErrorCodeNode))
                {
                    e.Set(m_FieldHandles.ErrorCodeNode, ErrorCodeNode);
                }
            }
            #endregion
        }
        #endregion

        #region FieldHandle Class
        private class FieldHandle
        {
            #region Public Properties
            /// <summary>Cache handle for the specific property.</summary>
            public int ErrorCode;
            /// <summary>Cache handle for the specific property.</summary>
            public int ErrorCodeNode;
            #endregion
        }
        #endregion
    }
    #endif
    #endregion
}
