/*
 * Adds EnumValues, the allowed values, and ValueAsText to DiscreteItemModel, with a generic
 * subclass that types Value as T. Its template constructor lets the base chain copy Definition and
 * ValuePrecision first, then copies both settings. No code here derives ValueAsText from Value or
 * checks Value against EnumValues; each is set on its own.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 11238, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class MultiStateValueDiscreteModel : DiscreteItemModel
    {
        #region Fields
        private EnumValueType[] m_EnumValues;
        private LocalizedText m_ValueAsText;
        #endregion

        #region Constructors
        public MultiStateValueDiscreteModel()
        :
            this(null)
        {}
        
        public MultiStateValueDiscreteModel(MultiStateValueDiscreteModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // Array.Clone gives a new array, but its EnumValueType entries are not cloned one
                // by one; a null array stays null.
                this.EnumValues = (EnumValueType[])template.EnumValues?.Clone();
                // ValueAsText is cloned when present, so the new model does not share the
                // template's LocalizedText; null stays null.
                this.ValueAsText = (template.ValueAsText == null) ? null : (LocalizedText)template.ValueAsText.Clone();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Defines the valid values for this variable.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public EnumValueType[] EnumValues
        {
            get { return m_EnumValues; }
            set { SetField(ref m_EnumValues, value, nameof(EnumValues)); }
        }

        /// <summary>
        /// The Value as Text.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public LocalizedText ValueAsText
        {
            get { return m_ValueAsText; }
            // SetField gets the new text exactly as given; it is not checked against Value or
            // EnumValues.
            set { SetField(ref m_ValueAsText, value, nameof(ValueAsText)); }
        }
        #endregion

        #region Methods
        #endregion
    }
    
    /// <summary>
    /// Strongly typed version of the MultiStateValueDiscreteModel class.
    /// </summary>
    public class MultiStateValueDiscreteModel<T> : MultiStateValueDiscreteModel
    {
        #region Constructors
        public MultiStateValueDiscreteModel()
        :
            this(null)
        {}
        
        public MultiStateValueDiscreteModel(MultiStateValueDiscreteModel<T> template)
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
           // A null base Value reads as default(T); a value of any other type makes the cast throw
           // InvalidCastException.
           get { return (T)(base.Value ?? default(T)); }
           set { base.Value = value; }
       }
       #endregion       
   }
}
