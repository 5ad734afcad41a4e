/*
 * Maps an in-memory model onto AuditUpdateMethodEventType. It adds no fields of its own to the
 * event.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2127, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class AuditUpdateMethodEventModel : AuditEventModel
    {
        #region Constructors
        public AuditUpdateMethodEventModel(AuditUpdateMethodEventModel template) : base(template)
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
