using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region DiscrepancyAlarmModel Class
    #if (!OPCUA_EXCLUDE_DiscrepancyAlarmModel)

    [UaTypeDefinition(
        NodeId = 17080,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class DiscrepancyAlarmModel : AlarmConditionModel
    {
        #region Private Members
        private double m_ExpectedTime;
        private NodeId m_TargetValueNode;
        private double? m_Tolerance;
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public DiscrepancyAlarmModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public DiscrepancyAlarmModel(DiscrepancyAlarmModel template) : base(template)
        {
            m_FieldHandles = template != null ? template.m_FieldHandles : null;

            if (template != null)
            {
                ExpectedTime = template.ExpectedTime;
                TargetValueNode = (NodeId)template.TargetValueNode?.Clone();

                if (template.Tolerance != null)
                {
                    Tolerance = template.Tolerance;
                }
            }
        }
        #endregion

        #region Public Properties
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public double ExpectedTime
        {
            get
            {
                return m_ExpectedTime;
            }

            set
            {
                SetField(ref m_ExpectedTime, value, "ExpectedTime");
            }
        }

        /// <summary>
        /// The Node from which the Actual value is taken.
        /// </summary>
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public NodeId TargetValueNode
        {
            get
            {
                return m_TargetValueNode;
            }

            set
            {
                SetField(ref m_TargetValueNode, value, "TargetValueNode");
            }
        }

        /// <summary>
        /// The tolerance of compare between the Actual value and the Expected value.
        /// </summary>
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public double? Tolerance
        {
            get
            {
                return m_Tolerance;
            }

            set
            {
                SetField(ref m_Tolerance, value, "Tolerance");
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

            #region ExpectedTime
            if (m_FieldHandles.ExpectedTime == 0)
            {
                m_FieldHandles.ExpectedTime = e.Manager.CreateFieldHandle("ExpectedTime");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.ExpectedTime))
            {
                e.Set(m_FieldHandles.ExpectedTime, new Variant(ExpectedTime));
            }
            #endregion

            #region TargetValueNode
            if (m_FieldHandles.TargetValueNode == 0)
            {
                m_FieldHandles.TargetValueNode = e.Manager.CreateFieldHandle("TargetValueNode");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.TargetValueNode))
            {
                e.Set(m_FieldHandles.TargetValueNode, new Variant(TargetValueNode));
            }
            #endregion

            #region Tolerance
            if (Tolerance != null)
            {
                if (m_FieldHandles.Tolerance == 0)
                {
                    m_FieldHandles.Tolerance = e.Manager.CreateFieldHandle("Tolerance");
                }

                if (e.Manager.IsSubscribed(m_FieldHandles.Tolerance))
                {
                    e.Set(m_FieldHandles.Tolerance, Tolerance.Value);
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
            public int ExpectedTime;
            /// <summary>Cache handle for the specific property.</summary>
            public int TargetValueNode;
            /// <summary>Cache handle for the specific property.</summary>
            public int Tolerance;
            #endregion
        }
        #endregion
    }
    #endif
    #endregion
}
