/*
 * Maps an in-memory model onto KeyCredentialConfigurationFolderType: the folder of the key
 * credential configurations. The model is created by the constructors of the models that hold it.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 17496, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class KeyCredentialConfigurationFolderModel : FolderModel
    {
        #region Constructors
        public KeyCredentialConfigurationFolderModel() : this(null)
        {
        }

        public KeyCredentialConfigurationFolderModel(KeyCredentialConfigurationFolderModel template, DummyArgument dummy = null) : base(template)
        {
        }
        #endregion
    }
}
