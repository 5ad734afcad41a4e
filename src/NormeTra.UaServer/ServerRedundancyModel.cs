using NormeTra.UaBase;

namespace NormeTra.UaServer
{
	#region ServerRedundancyModel Class
	#if (!OPCUA_EXCLUDE_ServerRedundancyModel)
	/// <remarks />
	[UaTypeDefinition(NodeId = Ids.ServerRedundancyType, NamespaceUri = Namespaces.OpcUa)]
	public class ServerRedundancyModel : BaseObjectModel
	{
		#region Private Fields
		private RedundancySupport m_redundancySupport;
		private RedundantServerDataType[] m_redundantServerArray;
		#endregion

		#region Constructors
		/// <remarks />
		public ServerRedundancyModel() : 
			this(default(ServerRedundancyModel), default(DummyArgument))
		{
		}
		/// <remarks />
		public ServerRedundancyModel(ServerRedundancyModel template, DummyArgument dummy = default(DummyArgument)) :
			base(template)
		{
			if (template != null)
			{
				RedundancySupport = template.RedundancySupport;
				if (template.RedundantServerArray != null)
				{
					RedundantServerArray = (RedundantServerDataType[])template.RedundantServerArray.Clone();
				}
			}
		}
		#endregion

		#region Public Properties
		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public RedundancySupport RedundancySupport
		{
			get { return m_redundancySupport;  }
			set { SetField(ref m_redundancySupport, value, "RedundancySupport");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public RedundantServerDataType[] RedundantServerArray
		{
			get { return m_redundantServerArray;  }
			set { SetField(ref m_redundantServerArray, value, "RedundantServerArray");  }
		}
		#endregion
	}
	#endif
	#endregion
}
