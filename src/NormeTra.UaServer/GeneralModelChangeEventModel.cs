using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region GeneralModelChangeEventModel Class
    #if (!OPCUA_EXCLUDE_GeneralModelChangeEventModel)

    [UaTypeDefinition(
        NodeId = 2133,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class GeneralModelChangeEventModel : BaseModelChangeEventModel
    {
        #region Private Members
        private ModelChangeStructureDataType[] m_Changes;
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public GeneralModelChangeEventModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public GeneralModelChangeEventModel(GeneralModelChangeEventModel template) : base(template)
        {
            m_FieldHandles = template != null ? template.m_FieldHandles : null;

            if (template != null)
            {
                Changes = (ModelChangeStructureDataType[])template.Changes?.Clone();
            }
        }
        #endregion

        #region Public Properties
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public ModelChangeStructureDataType[] Changes
        {
            get
            {
                return m_Changes;
            }

            set
            {
                SetField(ref m_Changes, value, "Changes");
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Updates the model and the event.
        /// </summary>
        public override void UpdateEvent(GenericEvent e)
        {
            base.UpdateEvent(e);
            if (m_FieldHandles == null)
            {
                m_FieldHandles = new FieldHandle();
            }

            #region Changes
            if (m_FieldHandles.Changes == 0)
            {
                m_FieldHandles.Changes = e.Manager.CreateFieldHandle("Changes");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.Changes))
            {
                e.Set(m_FieldHandles.Changes, new Variant(Changes));
            }
            #endregion
        }
        #endregion

        #region FieldHandle Class
        private class FieldHandle
        {
            #region Public Properties
            /// <summary>Cache handle for the specific property.</summary>
            public int Changes;
            #endregion
        }
        #endregion
    }
    #endif
    #endregion
}
