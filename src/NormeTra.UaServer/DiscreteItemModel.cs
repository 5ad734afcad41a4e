/*
 * Adds no settings of its own: the template constructor only hands the template to DataItemModel,
 * which copies Definition and ValuePrecision. It is the common base of the multi-state models. The
 * generic subclass passes its template through the same chain and then copies Value, exposed as T.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 2372, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class DiscreteItemModel : DataItemModel
    {
        #region Constructors
        public DiscreteItemModel()
        :
            this(null)
        {}
        
        public DiscreteItemModel(DiscreteItemModel template, DummyArgument dummy = null)
        : 
            base(template)
        {}
        #endregion

        #region Properties
        #endregion

        #region Methods
        #endregion
    }
    
    /// <summary>
    /// Strongly typed version of the DiscreteItemModel class.
    /// </summary>
    public class DiscreteItemModel<T> : DiscreteItemModel
    {
        #region Constructors
        public DiscreteItemModel()
        :
            this(null)
        {}
        
        public DiscreteItemModel(DiscreteItemModel<T> template)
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
           // Null in the base reads as default(T), for example false for T = bool; a value of
           // another type fails the cast.
           get { return (T)(base.Value ?? default(T)); }
           set { base.Value = value; }
       }
       #endregion       
   }
}
