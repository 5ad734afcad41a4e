#region Using Directives


using NormeTra.UaBase;
using NormeTra.UaServer;

#endregion

namespace NormeTra.UaServer
{
    /// <summary>
	/// Stores an instance of the NamespacesType ObjectType.
	/// </summary>
	[NormeTra.UaBase.UaTypeDefinitionAttribute(NodeId = 11645u, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class NamespacesModel : BaseObjectModel
	{
        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="NamespacesModel"/> class.
		/// </summary>
		public NamespacesModel()
		:
			this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NamespacesModel"/> class.
		/// </summary>
		public NamespacesModel(NamespacesModel template, DummyArgument dummy = null)
		:
			base(template)
		{
		}
		#endregion

	}
}
