/*
 * Holds one setting beyond BaseDataVariableModel: the time of the last state change. The
 * parameterless constructor chains to the template constructor with null, which leaves
 * SourceTimestamp at DateTime's default. Given a template, the base constructor first copies the
 * inherited settings. The timestamp is then copied by value, since DateTime is a struct.
 */
#region Using Directives
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    [UaTypeDefinition(NodeId = 9002, NamespaceUri = "http://opcfoundation.org/UA/")]
    public class ConditionVariableModel : BaseDataVariableModel
    {
        #region Fields
        private DateTime m_SourceTimestamp;
        #endregion

        #region Constructors
        public ConditionVariableModel()
        :
            this(null)
        {}
        
        public ConditionVariableModel(ConditionVariableModel template, DummyArgument dummy = null)
        : 
            base(template)
        {
            if (template != null)
            {
                this.SourceTimestamp = template.SourceTimestamp;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The timestamp of the last state change.
        /// </summary>
        [UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
        public DateTime SourceTimestamp
        {
            get { return m_SourceTimestamp; }
            // The setter goes through SetField and passes nameof, so the reported name stays
            // correct if the property is renamed.
            set { SetField(ref m_SourceTimestamp, value, nameof(SourceTimestamp)); }
        }
        #endregion

        #region Methods
        #endregion
    }
}
