/*
 * Extends DataItemModel with the settings of an array-valued item: axis scaling, engineering
 * units, the engineering-unit and instrument ranges, and a title. The template constructor lets
 * DataItemModel copy Definition and ValuePrecision first. It then copies the enum by value and
 * clones each reference-type setting, so the new model does not share those objects with its
 * template; a null setting stays null. The generic subclass adds a Value typed as T on top of the
 * same chain, and the cube, image, n-dimension, XY and Y array models derive from the non-generic
 * class.
 */
#region Using Directives
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 12021, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class ArrayItemModel : DataItemModel
    {
        #region Fields
        private AxisScaleEnumeration m_AxisScaleType;
        private EUInformation m_EngineeringUnits;
        private Range m_EURange;
        private Range m_InstrumentRange;
        private LocalizedText m_Title;
        #endregion

        #region Constructors
        public ArrayItemModel()
        :
            this(null)
        {}
        
        public ArrayItemModel(ArrayItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                this.AxisScaleType = template.AxisScaleType;
                // The null-conditional call yields null when the template has no units, and
                // casting null succeeds, so a missing setting is carried over as null rather than
                // throwing.
                this.EngineeringUnits = (EUInformation)(template.EngineeringUnits?.Clone());
                this.EURange = (Range)(template.EURange?.Clone());
                // InstrumentRange is assigned only when the template has one; otherwise the field
                // keeps its default null, the same result the unguarded EURange copy above gives.
                if (template.InstrumentRange != null)
                {
                    this.InstrumentRange = (Range)(template.InstrumentRange?.Clone());
                }
                // Title uses an explicit null test instead of ?. but follows the same rule: null
                // in the template stays null, otherwise a clone is stored.
                this.Title = (template.Title == null) ? null : (LocalizedText)template.Title.Clone();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Defines the scaling of the axis of the array values.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public AxisScaleEnumeration AxisScaleType
        {
            get { return m_AxisScaleType; }
            set { SetField(ref m_AxisScaleType, value, nameof(AxisScaleType)); }
        }

        /// <summary>
        /// A description of the engineering units for a variable.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public EUInformation EngineeringUnits
        {
            get { return m_EngineeringUnits; }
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

        /// <summary>
        /// Defines the title of an XYArray.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public LocalizedText Title
        {
            get { return m_Title; }
            set { SetField(ref m_Title, value, nameof(Title)); }
        }
        #endregion

        #region Methods
        #endregion
    }
    
    /// <summary>
    /// Strongly typed version of the ArrayItemModel class.
    /// </summary>
    public class ArrayItemModel<T> : ArrayItemModel
    {
        #region Constructors
        public ArrayItemModel()
        :
            this(null)
        {}
        
        /// <summary>
        /// base(template) runs the whole ArrayItemModel and DataItemModel copy before Value is
        /// taken over here.
        /// </summary>
        public ArrayItemModel(ArrayItemModel<T> template)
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
           // Returns default(T) while the base Value is null; a stored value that is not a T makes
           // the cast throw.
           get { return (T)(base.Value ?? default(T)); }
           set { base.Value = value; }
       }
       #endregion       
   }
}
