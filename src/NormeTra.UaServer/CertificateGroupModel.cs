/*
 * Maps an in-memory model onto CertificateGroupType: a group of certificates and their trust list.
 * The model is created by the constructors of the models that hold it.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 12555, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class CertificateGroupModel : BaseObjectModel
    {
        #region Constructors
        public CertificateGroupModel() : this(null)
        {
        }

        public CertificateGroupModel(CertificateGroupModel template, DummyArgument dummy = null) : base(template)
        {
        }
        #endregion
    }
}
