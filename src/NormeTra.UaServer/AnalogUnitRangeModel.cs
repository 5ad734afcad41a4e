/*
 * Derives from AnalogItemModel and redeclares EngineeringUnits with new, forwarding both accessors
 * to BaseAnalogModel, so units and range live in BaseAnalogModel's fields. The template
 * constructor runs the whole chain first and then clones the template's units once more. The
 * generic subclass adds a Value typed as T and copies it last.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 17570, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class AnalogUnitRangeModel : AnalogItemModel
    {
        #region Constructors
        public AnalogUnitRangeModel()
        :
            this(null)
        {}
        
        public AnalogUnitRangeModel(AnalogUnitRangeModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // BaseAnalogModel has already copied non-null units; this replaces them with a
                // fresh clone, and a null template value gives null.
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
    
    /// <summary>
    /// Strongly typed version of the AnalogUnitRangeModel class.
    /// </summary>
    public class AnalogUnitRangeModel<T> : AnalogUnitRangeModel
    {
        #region Constructors
        public AnalogUnitRangeModel()
        :
            this(null)
        {}
        
        public AnalogUnitRangeModel(AnalogUnitRangeModel<T> template)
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
           // A null base Value reads as default(T); a stored value of another type makes the cast
           // throw.
           get { return (T)(base.Value ?? default(T)); }
           set { base.Value = value; }
       }
       #endregion       
   }
}
