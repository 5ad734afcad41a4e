using NormeTra.UaBase;

namespace NormeTra.UaServer
{
	#region NonTransparentRedundancyModel Class
	#if (!OPCUA_EXCLUDE_NonTransparentRedundancyModel)
	/// <remarks />
	[UaTypeDefinition(NodeId = Ids.NonTransparentRedundancyType, NamespaceUri = Namespaces.OpcUa)]
	public class NonTransparentRedundancyModel : ServerRedundancyModel
	{
		#region Private Fields
		private string[] m_serverUriArray;
		#endregion

		#region Constructors
		/// <remarks />
		public NonTransparentRedundancyModel() : 
			this(default(NonTransparentRedundancyModel), default(DummyArgument))
		{
		}
		/// <remarks />
		public NonTransparentRedundancyModel(NonTransparentRedundancyModel template, DummyArgument dummy = default(DummyArgument)) :
			base(template)
		{
			if (template != null)
			{
				ServerUriArray = template.ServerUriArray == null ? default(string[]) : (string[])template.ServerUriArray.Clone();
			}
		}
		#endregion

		#region Public Properties
		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public string[] ServerUriArray
		{
			get { return m_serverUriArray;  }
			set { SetField(ref m_serverUriArray, value, "ServerUriArray");  }
		}
		#endregion
	}
	#endif
	#endregion
}
