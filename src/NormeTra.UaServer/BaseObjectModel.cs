/*
 * Maps an object in memory to an instance of BaseObjectType, the base of every object model.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    /// <summary>
    /// Stores an instance of the BaseObjectType ObjectType.
    /// </summary>
    [UaTypeDefinition(NodeId = 58, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class BaseObjectModel : ModelControllerBase
    {
        #region Constructors
        public BaseObjectModel() : this(null)
        {
        }

        /// <summary>
        /// BaseObjectType has no values of its own, so there is nothing to copy from the template.
        /// </summary>
        public BaseObjectModel(BaseObjectModel template, DummyArgument dummy = null)
        {
        }
        #endregion
    }
}
