/*
 * Maps an in-memory model onto ExclusiveLimitAlarmType. It adds no fields of its own to the event.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 9341, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class ExclusiveLimitAlarmModel : LimitAlarmModel
    {
        #region Constructors
        public ExclusiveLimitAlarmModel(ExclusiveLimitAlarmModel template) : base(template)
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
