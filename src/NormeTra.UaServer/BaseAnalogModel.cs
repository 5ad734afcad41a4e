/*
 * Adds engineering units, an engineering-unit range and an instrument range to DataItemModel, and
 * is the base of the analog item models. The template constructor copies each of the three
 * settings only when the template has it, cloning it so the new model keeps its own object;
 * settings the template lacks stay at their default null. AnalogItemModel, AnalogUnitModel and
 * AnalogUnitRangeModel redeclare some of these properties with new but store them through the
 * properties here. The generic subclass adds a Value typed as T.
 */
#region Using Directives
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 15318, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class BaseAnalogModel : DataItemModel
    {
        #region Fields
        private EUInformation m_EngineeringUnits;
        private Range m_EURange;
        private Range m_InstrumentRange;
        #endregion

        #region Constructors
        public BaseAnalogModel()
        :
            this(null)
        {}
        
        public BaseAnalogModel(BaseAnalogModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // Each of the three copies has its own null test, so a template with units but no
                // ranges yields a model with units and two null ranges.
                if (template.EngineeringUnits != null)
                {
                    this.EngineeringUnits = (EUInformation)(template.EngineeringUnits.Clone());
                }
                if (template.EURange != null)
                {
                    this.EURange = (Range)(template.EURange.Clone());
                }
                if (template.InstrumentRange != null)
                {
                    this.InstrumentRange = (Range)(template.InstrumentRange.Clone());
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// A description of the engineering units for a variable.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public EUInformation EngineeringUnits
        {
            get { return m_EngineeringUnits; }
            // All analog models keep their units in this one field, because the redeclared
            // EngineeringUnits properties in subclasses read and write through base.
            set { SetField(ref m_EngineeringUnits, value, nameof(EngineeringUnits)); }
        }

        /// <summary>
        /// Specifies the value range for the EngineeringUnits entry. This property is categorized as
        /// 'Dynamic' because a client may need to reread the property when the underlying device has
        /// been reset.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public Range EURange
        {
            get { return m_EURange; }
            set { SetField(ref m_EURange, value, nameof(EURange)); }
        }

        /// <summary>
        /// Valid maximum and minimum of a sensor range. This property is categorized as 'Dynamic' because
        /// a client may need to reread the property when the underlying device has been reset.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public Range InstrumentRange
        {
            get { return m_InstrumentRange; }
            set { SetField(ref m_InstrumentRange, value, nameof(InstrumentRange)); }
        }
        #endregion

        #region Methods
        #endregion
    }
    
    /// <summary>
    /// Strongly typed version of the BaseAnalogModel class.
    /// </summary>
    public class BaseAnalogModel<T> : BaseAnalogModel
    {
        #region Constructors
        public BaseAnalogModel()
        :
            this(null)
        {}
        
        /// <summary>
        /// base(template) copies units, ranges, Definition and ValuePrecision; only Value is left
        /// for this constructor.
        /// </summary>
        public BaseAnalogModel(BaseAnalogModel<T> template)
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
           // When the base Value is null this returns default(T), for example 0.0 for T = double;
           // a stored value of another type throws on the cast.
           get { return (T)(base.Value ?? default(T)); }
           set { base.Value = value; }
       }
       #endregion       
   }
}
