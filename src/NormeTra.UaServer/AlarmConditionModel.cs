/*
 * Maps an in-memory model onto AlarmConditionType, the base of the alarm models. It adds no fields
 * of its own to the event.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2915, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class AlarmConditionModel : AcknowledgeableConditionModel
    {
        #region Constructors
        public AlarmConditionModel(AlarmConditionModel template) : base(template)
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
