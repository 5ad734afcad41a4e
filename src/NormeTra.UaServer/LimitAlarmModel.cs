/*
 * Maps an in-memory model onto LimitAlarmType. It adds no fields of its own to the event.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2955, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class LimitAlarmModel : AlarmConditionModel
    {
        #region Constructors
        public LimitAlarmModel(LimitAlarmModel template) : base(template)
        {
        }
        #endregion

        #region Public Methods
        public override void UpdateEvent(GenericEvent e)
        {
            base.UpdateEvent(e);
        }
        #endregion
    }
}
