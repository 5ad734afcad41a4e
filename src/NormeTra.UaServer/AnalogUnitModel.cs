/*
 * Derives directly from BaseAnalogModel, not from AnalogItemModel, and redeclares EngineeringUnits
 * with new; the accessors forward to base, so the units stay in BaseAnalogModel's field. After the
 * base chain has copied the template, the constructor clones the template's units again, and a
 * null template value leaves null.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 17497, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class AnalogUnitModel : BaseAnalogModel
    {
        #region Constructors
        public AnalogUnitModel()
        :
            this(null)
        {}
        
        public AnalogUnitModel(AnalogUnitModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                this.EngineeringUnits = (EUInformation)(template.EngineeringUnits?.Clone());
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// A description of the engineering units for a variable.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public new EUInformation EngineeringUnits
        {
            get
            {
                return base.EngineeringUnits;
            }

            set
            {
                base.EngineeringUnits = value;
            }
        }
        #endregion

        #region Methods
        #endregion
    }
}
