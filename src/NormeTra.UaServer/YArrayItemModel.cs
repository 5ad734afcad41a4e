/*
 * Models a Y array item: an ArrayItemModel with one extra setting, the X axis definition. The
 * template constructor lets ArrayItemModel and DataItemModel copy their settings first, then
 * clones the template's X axis definition; a null axis is carried over as null.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 12029, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class YArrayItemModel : ArrayItemModel
    {
        #region Fields
        private AxisInformation m_XAxisDefinition;
        #endregion

        #region Constructors
        public YArrayItemModel()
        :
            this(null)
        {}
        
        public YArrayItemModel(YArrayItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // The clone keeps the new model from sharing the template's axis object.
                this.XAxisDefinition = (AxisInformation)(template.XAxisDefinition?.Clone());
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Defines the definition of the XAxis in a YArrayItem.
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
