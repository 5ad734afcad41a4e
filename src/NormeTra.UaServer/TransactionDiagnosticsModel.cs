/*
 * Maps an in-memory model onto TransactionDiagnosticsType: the diagnostics of the last
 * configuration transaction. The model is created by the constructors of the models that hold it.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 32286, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class TransactionDiagnosticsModel : BaseObjectModel
    {
        #region Constructors
        public TransactionDiagnosticsModel() : this(null)
        {
        }

        public TransactionDiagnosticsModel(TransactionDiagnosticsModel template, DummyArgument dummy = null) : base(template)
        {
        }
        #endregion
    }
}
