/*
 * Models a cube item: an ArrayItemModel with a definition for each of three axes, X, Y and Z. Its
 * template constructor first lets ArrayItemModel and DataItemModel copy their settings, then
 * clones each of the three axis definitions. A later change to the template's axis objects
 * therefore does not reach the new cube, and any axis the template leaves null stays null.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 12057, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class CubeItemModel : ArrayItemModel
    {
        #region Fields
        private AxisInformation m_XAxisDefinition;
        private AxisInformation m_YAxisDefinition;
        private AxisInformation m_ZAxisDefinition;
        #endregion

        #region Constructors
        public CubeItemModel()
        :
            this(null)
        {}
        
        public CubeItemModel(CubeItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // Each axis goes through ?.Clone() and a cast, so a null axis yields null instead
                // of throwing; the three axes are copied independently, so one can be null while
                // the others are set.
                this.XAxisDefinition = (AxisInformation)(template.XAxisDefinition?.Clone());
                this.YAxisDefinition = (AxisInformation)(template.YAxisDefinition?.Clone());
                this.ZAxisDefinition = (AxisInformation)(template.ZAxisDefinition?.Clone());
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Defines the definition of the XAxis in a CubeItem.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public AxisInformation XAxisDefinition
        {
            get { return m_XAxisDefinition; }
            set { SetField(ref m_XAxisDefinition, value, nameof(XAxisDefinition)); }
        }

        /// <summary>
        /// Defines the definition of the YAxis in a CubeItem.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public AxisInformation YAxisDefinition
        {
            get { return m_YAxisDefinition; }
            set { SetField(ref m_YAxisDefinition, value, nameof(YAxisDefinition)); }
        }

        /// <summary>
        /// Defines the definition of the ZAxis in a CubeItem.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public AxisInformation ZAxisDefinition
        {
            get { return m_ZAxisDefinition; }
            set { SetField(ref m_ZAxisDefinition, value, nameof(ZAxisDefinition)); }
        }
        #endregion

        #region Methods
        #endregion
    }
}
