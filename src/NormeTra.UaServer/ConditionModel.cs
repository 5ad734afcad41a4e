/*
 * Maps an in-memory model onto ConditionType, the base of the condition models. It adds no fields
 * of its own to the event.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2782, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class ConditionModel : BaseEventModel, ICondition
    {
        #region Constructors
        public ConditionModel(ConditionModel template) : base(template)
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
