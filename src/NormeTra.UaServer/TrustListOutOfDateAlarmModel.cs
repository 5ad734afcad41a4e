using System;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region TrustListOutOfDateAlarmModel Class
    #if (!OPCUA_EXCLUDE_TrustListOutOfDateAlarmModel)

    [UaTypeDefinition(
        NodeId = 19297,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class TrustListOutOfDateAlarmModel : SystemOffNormalAlarmModel
    {
        #region Private Members
        private DateTime m_LastUpdateTime;
        private NodeId m_TrustListId;
        private double m_UpdateFrequency;
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public TrustListOutOfDateAlarmModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public TrustListOutOfDateAlarmModel(TrustListOutOfDateAlarmModel template) : base(template)
        {
            m_FieldHandles = template != null ? template.m_FieldHandles : null;

            if (template != null)
            {
                LastUpdateTime = template.LastUpdateTime;
                TrustListId = (NodeId)template.TrustListId?.Clone();
                UpdateFrequency = template.UpdateFrequency;
            }
        }
        #endregion

        #region Public Properties
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public DateTime LastUpdateTime
        {
            get
            {
                return m_LastUpdateTime;
            }

            set
            {
                SetField(ref m_LastUpdateTime, value, "LastUpdateTime");
            }
        }

        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public NodeId TrustListId
        {
            get
            {
                return m_TrustListId;
            }

            set
            {
                SetField(ref m_TrustListId, value, "TrustListId");
            }
        }

        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public double UpdateFrequency
        {
            get
            {
                return m_UpdateFrequency;
            }

            set
            {
                SetField(ref m_UpdateFrequency, value, "UpdateFrequency");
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

            #region LastUpdateTime
            if (m_FieldHandles.LastUpdateTime == 0)
            {
                m_FieldHandles.LastUpdateTime = e.Manager.CreateFieldHandle("LastUpdateTime");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.LastUpdateTime))
            {
                e.Set(m_FieldHandles.LastUpdateTime, new Variant(LastUpdateTime));
            }
            #endregion

            #region TrustListId
            if (m_FieldHandles.TrustListId == 0)
            {
                m_FieldHandles.TrustListId = e.Manager.CreateFieldHandle("TrustListId");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.TrustListId))
            {
                e.Set(m_FieldHandles.TrustListId, new Variant(TrustListId));
            }
            #endregion

            #region UpdateFrequency
            if (m_FieldHandles.UpdateFrequency == 0)
            {
                m_FieldHandles.UpdateFrequency = e.Manager.CreateFieldHandle("UpdateFrequency");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.UpdateFrequency))
            {
                e.Set(m_FieldHandles.UpdateFrequency, new Variant(UpdateFrequency));
            }
            #endregion
        }
        #endregion

        #region FieldHandle Class
        private class FieldHandle
        {
            #region Public Properties
            /// <summary>Cache handle for the specific property.</summary>
            public int LastUpdateTime;
            /// <summary>Cache handle for the specific property.</summary>
            public int TrustListId;
            /// <summary>Cache handle for the specific property.</summary>
            public int UpdateFrequency;
            #endregion
        }
        #endregion
    }
    #endif
    #endregion
}
