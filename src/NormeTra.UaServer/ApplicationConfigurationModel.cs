using NormeTra.UaBase;

namespace NormeTra.UaServer
{
	#region ApplicationConfigurationModel Class
	#if (!OPCUA_EXCLUDE_ApplicationConfigurationModel)
	/// <remarks />
	[UaTypeDefinition(NodeId = Ids.ApplicationConfigurationType, NamespaceUri = Namespaces.OpcUa)]
	public class ApplicationConfigurationModel : ServerConfigurationModel
	{
		#region Private Fields
		private bool m_enabled;
		private bool? m_isNonUaApplication;
		#endregion

		#region Constructors
		/// <remarks />
		public ApplicationConfigurationModel() : 
			this(default(ApplicationConfigurationModel), default(DummyArgument))
		{
		}
		/// <remarks />
		public ApplicationConfigurationModel(ApplicationConfigurationModel template, DummyArgument dummy = default(DummyArgument)) :
			base(template)
		{
			if (template != null)
			{
				ApplicationType = template.ApplicationType;
				ApplicationUri = template.ApplicationUri == null ? default(string) : (string)template.ApplicationUri.Clone();
				if (template.AuthorizationServices != null)
				{
					AuthorizationServices = new AuthorizationServicesConfigurationFolderModel(template.AuthorizationServices);
				}
				Enabled = template.Enabled;
				if (template.IsNonUaApplication.HasValue)
				{
					IsNonUaApplication = template.IsNonUaApplication;
				}
				if (template.KeyCredentials != null)
				{
					KeyCredentials = new KeyCredentialConfigurationFolderModel(template.KeyCredentials);
				}
				ProductUri = template.ProductUri == null ? default(string) : (string)template.ProductUri.Clone();
			}
		}
		#endregion

		#region Public Properties
		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public new ApplicationType ApplicationType
		{
			get { return (ApplicationType?)base.ApplicationType ?? default(ApplicationType); }
			set { base.ApplicationType = value; }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public new string ApplicationUri
		{
			get { return base.ApplicationUri;  }
			set { base.ApplicationUri = value;  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public AuthorizationServicesConfigurationFolderModel AuthorizationServices
		{
			get; set;
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public bool Enabled
		{
			get { return m_enabled;  }
			set { SetField(ref m_enabled, value, "Enabled");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public bool? IsNonUaApplication
		{
			get { return m_isNonUaApplication;  }
			set { SetField(ref m_isNonUaApplication, value, "IsNonUaApplication");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public KeyCredentialConfigurationFolderModel KeyCredentials
		{
			get; set;
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public new string ProductUri
		{
			get { return base.ProductUri;  }
			set { base.ProductUri = value;  }
		}
		#endregion
	}
	#endif
	#endregion
}
