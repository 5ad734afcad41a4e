/*
 * Models an XY array item: an ArrayItemModel with an X axis definition and a Value typed as
 * XVTypeCollection. The template constructor lets the base classes copy their settings and then
 * clones the X axis definition; this class's constructor does not copy Value itself.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 12038, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class XYArrayItemModel : ArrayItemModel
    {
        #region Fields
        private AxisInformation m_XAxisDefinition;
        #endregion

        #region Constructors
        public XYArrayItemModel()
        :
            this(null)
        {}
        
        public XYArrayItemModel(XYArrayItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                this.XAxisDefinition = (AxisInformation)(template.XAxisDefinition?.Clone());
            }
        }
        #endregion

        #region Properties
       /// <summary>
       /// The Value property specifies the value of the variable.
       /// </summary>
       [UaInstanceDeclaration(IsValue = true, NamespaceUri = "http://opcfoundation.org/UA/")]
       public new XVTypeCollection Value
       {
           // Unlike the generic models, there is no fallback: a null base Value reads as null, and
           // a value of another type makes the cast throw InvalidCastException.
           get { return (XVTypeCollection)base.Value; }
           set { base.Value = value; }
       }
        
        /// <summary>
        /// Defines the definition of the XAxis in an XYArrayItem.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public AxisInformation XAxisDefinition
        {
            get { return m_XAxisDefinition; }
            set { SetField(ref m_XAxisDefinition, value, nameof(XAxisDefinition)); }
        }
        #endregion

        #region Methods
        #endregion
    }
}
