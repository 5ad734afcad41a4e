/*
 * Maps an in-memory model onto AcknowledgeableConditionType. It adds no fields of its own to the
 * event.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2881, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class AcknowledgeableConditionModel : ConditionModel
    {
        #region Constructors
        public AcknowledgeableConditionModel(AcknowledgeableConditionModel template) : base(template)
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
