/*
 * Maps an in-memory model onto AuditEventType, the base of the audit event models. It adds no
 * fields of its own to the event.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2052, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class AuditEventModel : BaseEventModel
    {
        #region Constructors
        public AuditEventModel(AuditEventModel template) : base(template)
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
