/*
 * Maps a value in memory to an instance of BaseDataVariableType, the base of the variable models.
 * Value holds any object; the generic models type it on top. The template constructor copies the
 * template's Value as it is.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    /// <summary>
    /// Stores an instance of the BaseDataVariableType VariableType.
    /// </summary>
    [UaTypeDefinition(NodeId = 63, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class BaseDataVariableModel : ModelControllerBase
    {
        #region Fields
        private object m_Value;
        #endregion

        #region Constructors
        public BaseDataVariableModel() : this(null)
        {
        }

        public BaseDataVariableModel(BaseDataVariableModel template, DummyArgument dummy = null)
        {
            if (template != null)
            {
                Value = template.Value;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The value of the variable.
        /// </summary>
        [UaInstanceDeclaration(IsValue = true, NamespaceUri = "http://opcfoundation.org/UA/")]
        public object Value
        {
            get { return m_Value; }
            set { SetField(ref m_Value, value, nameof(Value)); }
        }
        #endregion
    }
}
