/*
 * Maps an in-memory model onto PubSubKeyPushTargetFolderType: the folder of the key push targets.
 * The model is created by the constructors of the models that hold it.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 25346, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class PubSubKeyPushTargetFolderModel : FolderModel
    {
        #region Constructors
        public PubSubKeyPushTargetFolderModel() : this(null)
        {
        }

        public PubSubKeyPushTargetFolderModel(PubSubKeyPushTargetFolderModel template, DummyArgument dummy = null) : base(template)
        {
        }
        #endregion
    }
}
