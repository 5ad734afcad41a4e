using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region InstrumentDiagnosticAlarmModel Class
    #if (!OPCUA_EXCLUDE_InstrumentDiagnosticAlarmModel)

    [UaTypeDefinition(
        NodeId = 18347,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class InstrumentDiagnosticAlarmModel : OffNormalAlarmModel
    {
        #region Private Members
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public InstrumentDiagnosticAlarmModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public InstrumentDiagnosticAlarmModel(InstrumentDiagnosticAlarmModel template) : base(template)
        {
            m_FieldHandles = template != null ? template.m_FieldHandles : null;
        }
        #endregion

        #region Public Properties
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
        }
        #endregion

        #region FieldHandle Class
        private class FieldHandle
        {
        }
        #endregion
    }
    #endif
    #endregion
}
