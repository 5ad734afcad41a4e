using System;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    #region CertificateExpirationAlarmModel Class
    #if (!OPCUA_EXCLUDE_CertificateExpirationAlarmModel)

    [UaTypeDefinition(
        NodeId = 13225,
        NamespaceUri = "http://opcfoundation.org/UA/")]
    public class CertificateExpirationAlarmModel : SystemOffNormalAlarmModel
    {
        #region Private Members
        private byte[] m_Certificate;
        private NodeId m_CertificateType;
        private DateTime m_ExpirationDate;
        private double? m_ExpirationLimit;
        private FieldHandle m_FieldHandles;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the object with default values.
        /// </summary>
        public CertificateExpirationAlarmModel()
        :
            this(null)
        {
        }

        /// <summary>
        /// Initializes the object as a copy of the specified template.
        /// </summary>
        public CertificateExpirationAlarmModel(CertificateExpirationAlarmModel template) : base(template)
        {
            m_FieldHandles = template != null ? template.m_FieldHandles : null;

            if (template != null)
            {
                Certificate = (byte[])template.Certificate?.Clone();
                CertificateType = (NodeId)template.CertificateType?.Clone();
                ExpirationDate = template.ExpirationDate;

                if (template.ExpirationLimit != null)
                {
                    ExpirationLimit = template.ExpirationLimit;
                }
            }
        }
        #endregion

        #region Public Properties
        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public byte[] Certificate
        {
            get
            {
                return m_Certificate;
            }

            set
            {
                SetField(ref m_Certificate, value, "Certificate");
            }
        }

        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public NodeId CertificateType
        {
            get
            {
                return m_CertificateType;
            }

            set
            {
                SetField(ref m_CertificateType, value, "CertificateType");
            }
        }

        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public DateTime ExpirationDate
        {
            get
            {
                return m_ExpirationDate;
            }

            set
            {
                SetField(ref m_ExpirationDate, value, "ExpirationDate");
            }
        }

        [UaInstanceDeclaration(
            NamespaceUri = "http://opcfoundation.org/UA/")]
        public double? ExpirationLimit
        {
            get
            {
                return m_ExpirationLimit;
            }

            set
            {
                SetField(ref m_ExpirationLimit, value, "ExpirationLimit");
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

            #region Certificate
            if (m_FieldHandles.Certificate == 0)
            {
                m_FieldHandles.Certificate = e.Manager.CreateFieldHandle("Certificate");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.Certificate))
            {
                e.Set(m_FieldHandles.Certificate, new Variant(Certificate));
            }
            #endregion

            #region CertificateType
            if (m_FieldHandles.CertificateType == 0)
            {
                m_FieldHandles.CertificateType = e.Manager.CreateFieldHandle("CertificateType");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.CertificateType))
            {
                e.Set(m_FieldHandles.CertificateType, new Variant(CertificateType));
            }
            #endregion

            #region ExpirationDate
            if (m_FieldHandles.ExpirationDate == 0)
            {
                m_FieldHandles.ExpirationDate = e.Manager.CreateFieldHandle("ExpirationDate");
            }

            if (e.Manager.IsSubscribed(m_FieldHandles.ExpirationDate))
            {
                e.Set(m_FieldHandles.ExpirationDate, new Variant(ExpirationDate));
            }
            #endregion

            #region ExpirationLimit
            if (ExpirationLimit != null)
            {
                if (m_FieldHandles.ExpirationLimit == 0)
                {
                    m_FieldHandles.ExpirationLimit = e.Manager.CreateFieldHandle("ExpirationLimit");
                }

                if (e.Manager.IsSubscribed(m_FieldHandles.ExpirationLimit))
                {
                    e.Set(m_FieldHandles.ExpirationLimit, ExpirationLimit.Value);
                }
            }
            #endregion
        }
        #endregion

        #region FieldHandle Class
        private class FieldHandle
        {
            #region Public Properties
            /// <summary>Cache handle for the specific property.</summary>
            public int Certificate;
            /// <summary>Cache handle for the specific property.</summary>
            public int CertificateType;
            /// <summary>Cache handle for the specific property.</summary>
            public int ExpirationDate;
            /// <summary>Cache handle for the specific property.</summary>
            public int ExpirationLimit;
            #endregion
        }
        #endregion
    }
    #endif
    #endregion
}
