/*
 * Maps an in-memory model onto SecurityGroupFolderType: the folder of the security groups. The
 * model is created by the constructors of the models that hold it.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 15452, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class SecurityGroupFolderModel : FolderModel
    {
        #region Constructors
        public SecurityGroupFolderModel() : this(null)
        {
        }

        public SecurityGroupFolderModel(SecurityGroupFolderModel template, DummyArgument dummy = null) : base(template)
        {
        }
        #endregion
    }
}
