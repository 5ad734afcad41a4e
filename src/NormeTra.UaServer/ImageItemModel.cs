/*
 * Models an image item: an ArrayItemModel with axis definitions for X and Y only. The template
 * constructor runs the ArrayItemModel copy first and then clones both axis definitions
 * independently. A null axis in the template stays null, and a set one is not shared with the
 * template.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 12047, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class ImageItemModel : ArrayItemModel
    {
        #region Fields
        private AxisInformation m_XAxisDefinition;
        private AxisInformation m_YAxisDefinition;
        #endregion

        #region Constructors
        public ImageItemModel()
        :
            this(null)
        {}
        
        public ImageItemModel(ImageItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // ?.Clone() turns a missing axis into null rather than an exception, and the cast
                // to AxisInformation accepts null.
                this.XAxisDefinition = (AxisInformation)(template.XAxisDefinition?.Clone());
                this.YAxisDefinition = (AxisInformation)(template.YAxisDefinition?.Clone());
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Defines the definition of the XAxis in an ImageItem.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public AxisInformation XAxisDefinition
        {
            get { return m_XAxisDefinition; }
            set { SetField(ref m_XAxisDefinition, value, nameof(XAxisDefinition)); }
        }

        /// <summary>
        /// Defines the definition of the YAxis in an ImageItem.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public AxisInformation YAxisDefinition
        {
            get { return m_YAxisDefinition; }
            set { SetField(ref m_YAxisDefinition, value, nameof(YAxisDefinition)); }
        }
        #endregion

        #region Methods
        #endregion
    }
}
