using System.Collections.Concurrent;
using NormeTra.UaBase;
using NormeTra.UaServer;

namespace NormeTra.UaServer
{
    #region TestingConditionSubClassModel Class
    #if (!OPCUA_EXCLUDE_TestingConditionSubClassModel)
    /// <remarks />
    [UaTypeDefinition(NodeId = 17221u, NamespaceUri = Namespaces.OpcUa)]
    public class TestingConditionSubClassModel : BaseConditionClassModel
    {
        #region Constructors
        /// <remarks />
        public TestingConditionSubClassModel() : this(null)
        {
        }

        /// <remarks />
        public TestingConditionSubClassModel(TestingConditionSubClassModel template) : base(template)
        {
        }
        #endregion
    }
    #endif
    #endregion
}
