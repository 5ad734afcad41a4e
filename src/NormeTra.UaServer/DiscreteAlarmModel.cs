using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region DiscreteAlarmModel Class
    #if (!OPCUA_EXCLUDE_DiscreteAlarmModel)

    [UaTypeDefinition(
        NodeId = 10523,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class DiscreteAlarmModel : AlarmConditionModel
    {
        #region Private Members
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public DiscreteAlarmModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public DiscreteAlarmModel(DiscreteAlarmModel template) : base(template)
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
