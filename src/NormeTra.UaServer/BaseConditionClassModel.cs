/*
 * Maps an in-memory model onto BaseConditionClassType, the base of the condition classes. It adds
 * no fields of its own.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 11163, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class BaseConditionClassModel : BaseObjectModel
    {
        #region Constructors
        public BaseConditionClassModel(BaseConditionClassModel template) : base(template)
        {
        }
        #endregion
    }
}
