using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region ExclusiveLevelAlarmModel Class
    #if (!OPCUA_EXCLUDE_ExclusiveLevelAlarmModel)

    [UaTypeDefinition(
        NodeId = 9482,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class ExclusiveLevelAlarmModel : ExclusiveLimitAlarmModel
    {
        #region Private Members
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public ExclusiveLevelAlarmModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public ExclusiveLevelAlarmModel(ExclusiveLevelAlarmModel template) : base(template)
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
