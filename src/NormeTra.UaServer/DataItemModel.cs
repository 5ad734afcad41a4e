/*
 * Adds a Definition text and an optional ValuePrecision to BaseDataVariableModel, plus a generic
 * subclass that exposes Value as T. Every constructor path ends in the template constructor: the
 * parameterless ones pass null, and the generic one passes its template down. The non-generic
 * constructor copies Definition and ValuePrecision before the generic one copies Value. Properties
 * store through SetField with their own name, so copying from a template goes through the same
 * setters as any later change.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2365, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class DataItemModel : BaseDataVariableModel
    {
        #region Fields
        private string m_Definition;
        /// <summary>
        /// Null means no precision was given; the template constructor copies it only when it has a
        /// value, so a null in the template leaves the new model at null too.
        /// </summary>
        private double? m_ValuePrecision;
        #endregion

        #region Constructors
        public DataItemModel()
        :
            this(null)
        {}
        
        public DataItemModel(DataItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                // Definition is copied only when present; otherwise the field keeps its default of
                // null.
                if (template.Definition != null)
                {
                    this.Definition = (string)template.Definition.Clone();
                }
                if (template.ValuePrecision != null)
                {
                    this.ValuePrecision = template.ValuePrecision;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The Definition property indicates the semantics of an instance This is represented by
        /// convention and forces that each type that uses a definition (including variable instances only if they
        /// have a definition) has a unique definition.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public string Definition
        {
            get { return m_Definition; }
            set { SetField(ref m_Definition, value, nameof(Definition)); }
        }

        /// <summary>
        /// This is the maximum difference between two Variable values where the StatusCode and Result shall be
        /// unchanged. This value always represents a %, but is unitless.  This ValuePrecision property can be
        /// assigned to the DataItemType derivate Variables to indicate data value precision if applicable.
        /// (for example FolderType, DataItemType, AnalogItemType, TwoStateDiscreteType) . Setting
        /// ValuePrecision to ‘0’ means the precision is unknown. A negative ValuePrecision is invalid. If
        /// ValuePrecision is missing then the Variable is assumed to have unknown precision.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public double? ValuePrecision
        {
            get { return m_ValuePrecision; }
            set { SetField(ref m_ValuePrecision, value, nameof(ValuePrecision)); }
        }
        #endregion

        #region Methods
        #endregion
    }
    
    /// <summary>
    /// Strongly typed version of the DataItemModel class.
    /// </summary>
    public class DataItemModel<T> : DataItemModel
    {
        #region Constructors
        public DataItemModel()
        :
            this(null)
        {}
        
        /// <summary>
        /// This constructor takes no DummyArgument; base(template) binds to the non-generic
        /// constructor, whose dummy parameter defaults to null.
        /// </summary>
        public DataItemModel(DataItemModel<T> template)
        : 
            base(template)
        {
            if (template != null)
            {
                // Runs after the non-generic constructor has copied Definition and ValuePrecision;
                // Value is assigned through the typed property below, with no Clone call.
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
           // When the base holds null, default(T) is returned instead: for T = int that gives 0,
           // for a reference type null. A stored value of another type makes the cast throw
           // InvalidCastException, for example a boxed long read as int.
           get { return (T)(base.Value ?? default(T)); }
           set { base.Value = value; }
       }
       #endregion       
   }
}
