/*
 * Models an array item with any number of axes, kept as one AxisInformation array, plus a generic
 * subclass that types Value as T. Its template constructor lets ArrayItemModel copy the shared
 * array settings, then copies the axis array. The generic constructor copies Value last.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 12068, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class NDimensionArrayItemModel : ArrayItemModel
    {
        #region Fields
        private AxisInformation[] m_AxisDefinition;
        #endregion

        #region Constructors
        public NDimensionArrayItemModel()
        :
            this(null)
        {}
        
        public NDimensionArrayItemModel(NDimensionArrayItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // Array.Clone makes a new array of the same length, but the AxisInformation
                // entries are not cloned, so template and copy refer to the same axis objects; a
                // null array stays null.
                this.AxisDefinition = (AxisInformation[])template.AxisDefinition?.Clone();
            }
        }
        
        #endregion

        #region Properties
        /// <summary>
        /// Defines the definition of each axis in NDimensionArrayItem.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public AxisInformation[] AxisDefinition
        {
            get { return m_AxisDefinition; }
            // SetField sees only a replacement of the whole array; writing to an element of the
            // stored array bypasses this setter.
            set { SetField(ref m_AxisDefinition, value, nameof(AxisDefinition)); }
        }
        #endregion

        #region Methods
        #endregion
    }
    
    /// <summary>
    /// Strongly typed version of the NDimensionArrayItemModel class.
    /// </summary>
    public class NDimensionArrayItemModel<T> : NDimensionArrayItemModel
    {
        #region Constructors
        public NDimensionArrayItemModel()
        :
            this(null)
        {}
        
        public NDimensionArrayItemModel(NDimensionArrayItemModel<T> template)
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
           // A null base Value reads as default(T); any other value must be a T or the cast
           // throws.
           get { return (T)(base.Value ?? default(T)); }
           set { base.Value = value; }
       }
       #endregion       
   }
}
