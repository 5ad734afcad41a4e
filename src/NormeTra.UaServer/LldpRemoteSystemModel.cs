/*
 * Represents one remote system as a server object model. It holds the system's chassis, port,
 * management address, capability and system description values as typed properties, each bound to
 * an instance declaration. A new instance can be built empty or seeded from a template. The
 * constructor hands the template to the base class, then copies each value through the public
 * setters, so every copied value passes through SetField. Nullable members stay null unless given
 * a value. Array members are copied shallowly, so a copy shares its element objects with the
 * template.
 */
#region Using Directives


using NormeTra.UaBase;
using NormeTra.UaServer;

#endregion

namespace NormeTra.UaServer
{
    /// <summary>
	/// Stores an instance of the LldpRemoteSystemType ObjectType.
	/// </summary>
	[NormeTra.UaBase.UaTypeDefinitionAttribute(NodeId = 19033u, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class LldpRemoteSystemModel : BaseObjectModel
	{
        #region Private Members

		/// <summary>
		/// Backing fields. The nullable types (bool?, LldpSystemCapabilitiesMap?) mean a value may
		/// be absent and stays null until set. Non-nullable ones such as RemoteIndex and TimeMark
		/// always carry a value, which is 0 when never set.
		/// </summary>
		private string m_ChassisId;
		private NormeTra.UaBase.ChassisIdSubtype m_ChassisIdSubtype;
		/// <summary>
		/// Arrays are held by reference, and the getter returns this same array. Changing its
		/// elements in place does not go through SetField; only assigning a whole new array does.
		/// </summary>
		private NormeTra.UaBase.LldpManagementAddressType[] m_ManagementAddress;
		private string m_PortDescription;
		private string m_PortId;
		private NormeTra.UaBase.PortIdSubtype m_PortIdSubtype;
		/// <summary>
		/// Null means no value has been set. The template copy leaves it null whenever the
		/// template's value is null.
		/// </summary>
		private bool? m_RemoteChanges;
		private uint m_RemoteIndex;
		private bool? m_RemoteTooManyNeighbors;
		private NormeTra.UaBase.LldpTlvType[] m_RemoteUnknownTlv;
		private NormeTra.UaBase.LldpSystemCapabilitiesMap? m_SystemCapabilitiesEnabled;
		private NormeTra.UaBase.LldpSystemCapabilitiesMap? m_SystemCapabilitiesSupported;
		private string m_SystemDescription;
		private string m_SystemName;
		private uint m_TimeMark;
        #endregion

        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="LldpRemoteSystemModel"/> class.
		/// </summary>
		public LldpRemoteSystemModel()
		:
			this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LldpRemoteSystemModel"/> class.
		/// </summary>
		public LldpRemoteSystemModel(LldpRemoteSystemModel template, DummyArgument dummy = null)
		:
			base(template)
		{
			// A null template, as passed by the parameterless constructor, leaves every field at
			// its default. Strings, arrays and nullables stay null, numbers stay 0, and the
			// subtype enums keep their default value.
			if (template != null)
			{
				// string.Clone returns the same instance, which is harmless because strings are
				// immutable. The null check keeps a null ChassisId null instead of calling Clone
				// on null.
				ChassisId = template.ChassisId == null ? null : template.ChassisId.Clone() as string;

				ChassisIdSubtype = template.ChassisIdSubtype;

				// Array.Clone makes a shallow copy. The new array can be replaced or resized
				// independently, but each LldpManagementAddressType element is the same object as
				// in the template. The as-cast yields the same array type that Clone produced.
				ManagementAddress = template.ManagementAddress ==
					null ? null : template.ManagementAddress.Clone() as NormeTra.UaBase.LldpManagementAddressType[];
				PortDescription = template.PortDescription == null ? null : template.PortDescription.Clone() as string;

				PortId = template.PortId == null ? null : template.PortId.Clone() as string;

				PortIdSubtype = template.PortIdSubtype;

				// The setter is only called when the template holds a value. Otherwise the field
				// keeps its default null, so the outcome is the same but SetField is never invoked
				// for this property.
				if (template.RemoteChanges != null)
				{
					RemoteChanges = template.RemoteChanges.Value;
				}

				// Value types are copied directly, so no null handling is needed for RemoteIndex,
				// the subtypes or TimeMark.
				RemoteIndex = template.RemoteIndex;

				if (template.RemoteTooManyNeighbors != null)
				{
					RemoteTooManyNeighbors = template.RemoteTooManyNeighbors.Value;
				}

				// This is the same shallow copy as ManagementAddress: the LldpTlvType elements are
				// shared with the template.
				RemoteUnknownTlv = template.RemoteUnknownTlv ==
					null ? null : template.RemoteUnknownTlv.Clone() as NormeTra.UaBase.LldpTlvType[];
				// The two capability maps follow the same rule as RemoteChanges and are assigned
				// only when the template's value is non-null.
				if (template.SystemCapabilitiesEnabled != null)
				{
					SystemCapabilitiesEnabled = template.SystemCapabilitiesEnabled.Value;
				}

				if (template.SystemCapabilitiesSupported != null)
				{
					SystemCapabilitiesSupported = template.SystemCapabilitiesSupported.Value;
				}

				SystemDescription = template.SystemDescription == null ? null : template.SystemDescription.Clone() as string;

				SystemName = template.SystemName == null ? null : template.SystemName.Clone() as string;

				TimeMark = template.TimeMark;

			}
		}
		#endregion

        #region Public Properties

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string ChassisId
		{
			get
			{
				return m_ChassisId;
			}

			set
			{
				// Every setter routes through SetField with the property name, so assignments are
				// handled uniformly by the base class. Every getter reads the backing field
				// directly.
				SetField(ref m_ChassisId, value, nameof(ChassisId));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NormeTra.UaBase.ChassisIdSubtype ChassisIdSubtype
		{
			get
			{
				return m_ChassisIdSubtype;
			}

			set
			{
				SetField(ref m_ChassisIdSubtype, value, nameof(ChassisIdSubtype));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NormeTra.UaBase.LldpManagementAddressType[] ManagementAddress
		{
			get
			{
				return m_ManagementAddress;
			}

			set
			{
				SetField(ref m_ManagementAddress, value, nameof(ManagementAddress));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string PortDescription
		{
			get
			{
				return m_PortDescription;
			}

			set
			{
				SetField(ref m_PortDescription, value, nameof(PortDescription));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string PortId
		{
			get
			{
				return m_PortId;
			}

			set
			{
				SetField(ref m_PortId, value, nameof(PortId));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NormeTra.UaBase.PortIdSubtype PortIdSubtype
		{
			get
			{
				return m_PortIdSubtype;
			}

			set
			{
				SetField(ref m_PortIdSubtype, value, nameof(PortIdSubtype));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public bool? RemoteChanges
		{
			get
			{
				return m_RemoteChanges;
			}

			set
			{
				SetField(ref m_RemoteChanges, value, nameof(RemoteChanges));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public uint RemoteIndex
		{
			get
			{
				return m_RemoteIndex;
			}

			set
			{
				SetField(ref m_RemoteIndex, value, nameof(RemoteIndex));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public bool? RemoteTooManyNeighbors
		{
			get
			{
				return m_RemoteTooManyNeighbors;
			}

			set
			{
				SetField(ref m_RemoteTooManyNeighbors, value, nameof(RemoteTooManyNeighbors));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NormeTra.UaBase.LldpTlvType[] RemoteUnknownTlv
		{
			get
			{
				return m_RemoteUnknownTlv;
			}

			set
			{
				SetField(ref m_RemoteUnknownTlv, value, nameof(RemoteUnknownTlv));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NormeTra.UaBase.LldpSystemCapabilitiesMap? SystemCapabilitiesEnabled
		{
			get
			{
				return m_SystemCapabilitiesEnabled;
			}

			set
			{
				SetField(ref m_SystemCapabilitiesEnabled, value, nameof(SystemCapabilitiesEnabled));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NormeTra.UaBase.LldpSystemCapabilitiesMap? SystemCapabilitiesSupported
		{
			get
			{
				return m_SystemCapabilitiesSupported;
			}

			set
			{
				SetField(ref m_SystemCapabilitiesSupported, value, nameof(SystemCapabilitiesSupported));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string SystemDescription
		{
			get
			{
				return m_SystemDescription;
			}

			set
			{
				SetField(ref m_SystemDescription, value, nameof(SystemDescription));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string SystemName
		{
			get
			{
				return m_SystemName;
			}

			set
			{
				SetField(ref m_SystemName, value, nameof(SystemName));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public uint TimeMark
		{
			get
			{
				return m_TimeMark;
			}

			set
			{
				SetField(ref m_TimeMark, value, nameof(TimeMark));
			}
		}
		#endregion
	}
}
