/*
 * Adds a list of state names, EnumStrings, to DiscreteItemModel, with a generic subclass that
 * types Value as T. The template constructor lets DiscreteItemModel and DataItemModel copy their
 * settings, then copies the state-name array. The generic constructor copies Value last.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2376, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class MultiStateDiscreteModel : DiscreteItemModel
    {
        #region Fields
        private LocalizedText[] m_EnumStrings;
        #endregion

        #region Constructors
        public MultiStateDiscreteModel()
        :
            this(null)
        {}
        
        public MultiStateDiscreteModel(MultiStateDiscreteModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // Array.Clone gives a new array of the same length, but the LocalizedText entries
                // themselves are not cloned, so template and copy share them; a null array stays
                // null.
                this.EnumStrings = (LocalizedText[])template.EnumStrings?.Clone();
            }
        }
        
        #endregion

        #region Properties
        /// <summary>
        /// Defines the strings for the states of the value.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public LocalizedText[] EnumStrings
        {
            get { return m_EnumStrings; }
            // Only replacing the whole array goes through SetField; changing an element in place
            // does not pass through this setter.
            set { SetField(ref m_EnumStrings, value, nameof(EnumStrings)); }
        }
        #endregion

        #region Methods
        #endregion
    }
    
    /// <summary>
    /// Strongly typed version of the MultiStateDiscreteModel class.
    /// </summary>
    public class MultiStateDiscreteModel<T> : MultiStateDiscreteModel
    {
        #region Constructors
        public MultiStateDiscreteModel()
        :
            this(null)
        {}
        
        public MultiStateDiscreteModel(MultiStateDiscreteModel<T> template)
        : 
            base(template)
        {
            if (template != null)
            {
                this.Value = template.Value;
            }
        }
        #endregion

        #region Properties
       /// <summary>
       /// The Value property specifies the value of the variable.
       /// </summary>
       [UaInstanceDeclaration(IsValue = true, NamespaceUri = "http://opcfoundation.org/UA/")]
       public new T Value
       {
           // Returns default(T) while the base Value is null; a stored value that is not a T
           // throws on the cast.
           get { return (T)(base.Value ?? default(T)); }
           set { base.Value = value; }
       }
       #endregion       
   }
}
