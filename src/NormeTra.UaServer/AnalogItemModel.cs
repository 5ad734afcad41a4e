/*
 * Redeclares EURange with new; both accessors forward to BaseAnalogModel.EURange, so there is one
 * stored range whichever type a caller reads it through.
 */
#region Using Directives
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2368, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class AnalogItemModel : BaseAnalogModel
    {
        #region Constructors
        public AnalogItemModel()
        :
            this(null)
        {}
        
        public AnalogItemModel(AnalogItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // BaseAnalogModel has already cloned a non-null EURange; this stores a second
                // clone in its place, and a null template range again gives null.
                this.EURange = (Range)(template.EURange?.Clone());
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Specifies the value range for the EngineeringUnits entry.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public new Range EURange
        {
            get
            {
                return base.EURange;
            }

            set
            {
                base.EURange = value;
            }
        }
        #endregion

        #region Methods
        #endregion
    }
}
