/*
 * Models an ordered-list object that carries one optional NodeVersion string, copied from a
 * template when one is given.
 */
#region Using Directives


using NormeTra.UaBase;
using NormeTra.UaServer;

#endregion

namespace NormeTra.UaServer
{
    /// <summary>
	/// Stores an instance of the OrderedListType ObjectType.
	/// </summary>
	[NormeTra.UaBase.UaTypeDefinitionAttribute(NodeId = 23518u, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class OrderedListModel : BaseObjectModel
	{
        #region Private Members

		private string m_NodeVersion;
        #endregion

        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="OrderedListModel"/> class.
		/// </summary>
		public OrderedListModel()
		:
			this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrderedListModel"/> class.
		/// </summary>
		public OrderedListModel(OrderedListModel template, DummyArgument dummy = null)
		:
			base(template)
		{
			if (template != null)
			{
				// string.Clone returns the same immutable instance. The null check keeps a null
				// NodeVersion null instead of calling Clone on it.
				NodeVersion = template.NodeVersion == null ? null : template.NodeVersion.Clone() as string;

			}
		}
		#endregion

        #region Public Properties

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string NodeVersion
		{
			get
			{
				return m_NodeVersion;
			}

			set
			{
				// The setter goes through SetField with the property name; the getter returns the
				// field directly.
				SetField(ref m_NodeVersion, value, nameof(NodeVersion));
			}
		}
		#endregion
	}
}
