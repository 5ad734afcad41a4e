using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
	#region AddressSpaceFileModel Class
	#if (!OPCUA_EXCLUDE_AddressSpaceFileModel)

	/// <summary>
	/// A file that describes a namespace used by the server's address space.
	/// </summary>
	[UaTypeDefinition(NodeId = 11595, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class AddressSpaceFileModel : FileModel, IMethodDispatcher
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public AddressSpaceFileModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public AddressSpaceFileModel(AddressSpaceFileModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
		}
		#endregion

		#region Public Declaration Members
		/// <summary>
		/// Returns a delegate used to dispatch method call for the specified method.
		/// </summary>
		/// <param name="context">The server context for the call.</param>
		/// <param name="objectId">The method call object.</param>
		/// <param name="methodId">The method to call.</param>
		public override CallMethodEventHandler GetMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId)
		{
			return DispatchMethod;
		}

		/// <summary>
		/// Returns a delegate used to dispatch asynchronous method call for the specified method.
		/// </summary>
		/// <param name="context">The server context for the call.</param>
		/// <param name="objectId">The method call object.</param>
		/// <param name="methodId">The method to call.</param>
		public override CallAsyncMethodEventHandler GetAsyncMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId)
		{
			return DispatchMethodAsync;
		}

		/// <summary>
		/// Executes the synchronous request to dispatch methods and invoke method callback.
		/// </summary>
		/// <param name="context">Server context information.</param>
		/// <param name="methodHandle">Method to dispatch.</param>
		/// <param name="inputArguments">Method input arguments.</param>
		/// <param name="inputArgumentResults">Input argument verification result array.</param>
		/// <param name="outputArguments">Method output arguments.</param>
		/// <returns>Method execution result.</returns>
		public override StatusCode DispatchMethod(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments,
			List<StatusCode> inputArgumentResults,
			List<Variant> outputArguments)
		{
			IAddressSpaceFileMethods methods = this.FileMethods as IAddressSpaceFileMethods;
			
			if (methods == null)
			{
				methods = this as IAddressSpaceFileMethods;
			}

			if (methods == null)
			{
				return StatusCodes.BadUserAccessDenied;
			}

			if (methodHandle.MethodDeclarationId == MethodIds.AddressSpaceFileType_ExportNamespace)
			{
				return methods.ExportNamespace(context, this);
			}

			return base.DispatchMethod(context, methodHandle, inputArguments, inputArgumentResults, outputArguments);
		}

		/// <summary>
		/// Called when a method call is requested.
		/// </summary>
		public override async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments)
		{
			IAddressSpaceFileAsyncMethods methods = this.FileAsyncMethods as IAddressSpaceFileAsyncMethods ?? this as IAddressSpaceFileAsyncMethods;
			StatusCodeCollection inputArgumentResults = new StatusCodeCollection();
			VariantCollection outputArguments = new VariantCollection();

			StatusCode error = StatusCodes.BadNotImplemented;

			if (methods == null)
			{
				error = StatusCodes.BadNotImplemented;
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.AddressSpaceFileType_ExportNamespace)
			{
				error = await methods.ExportNamespaceAsync(
					context,
					this,
					context.CancellationToken).ConfigureAwait(false);
			}
			else
			{
				return await base.DispatchMethodAsync(context, methodHandle, inputArguments).ConfigureAwait(false);
			}

			return new CallMethodResult() { StatusCode = error, InputArgumentResults = inputArgumentResults, OutputArguments = outputArguments };
		}
		#endregion
	}
	#endif
	#endregion

	#region ConfigurationFileModel Class
	#if (!OPCUA_EXCLUDE_ConfigurationFileModel)

	/// <summary>
	/// A file that describes a server configuration.
	/// </summary>
	[UaTypeDefinition(NodeId = 15437, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class ConfigurationFileModel : FileModel, IMethodDispatcher
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public ConfigurationFileModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public ConfigurationFileModel(ConfigurationFileModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
			if (template != null)
			{
				this.ActivityTimeout = template.ActivityTimeout;
				this.CurrentVersion = template.CurrentVersion;
				this.LastUpdateTime = template.LastUpdateTime;
				this.SupportedDataType = template.SupportedDataType == null ? null : template.SupportedDataType.Clone() as NodeId;
			}
		}
		#endregion

		#region Private Fields
		private double m_ActivityTimeout;
		private uint m_CurrentVersion;
		private DateTime m_LastUpdateTime;
		private NodeId m_SupportedDataType;
		#endregion

		#region Public Properties
		/// <summary>
		/// A vendor specific timeout for activity in a file server session.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public double ActivityTimeout
		{
			get
			{
				return m_ActivityTimeout;
			}

			set
			{
				SetField<double>(ref m_ActivityTimeout, value, "ActivityTimeout");
			}
		}

		/// <summary>
		/// A version of the file.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public uint CurrentVersion
		{
			get
			{
				return m_CurrentVersion;
			}

			set
			{
				SetField<uint>(ref m_CurrentVersion, value, "CurrentVersion");
			}
		}

		/// <summary>
		/// The date/time of the last update on the server.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public DateTime LastUpdateTime
		{
			get
			{
				return m_LastUpdateTime;
			}

			set
			{
				SetField<DateTime>(ref m_LastUpdateTime, value, "LastUpdateTime");
			}
		}

		/// <summary>
		/// The NodeId of the data type.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NodeId SupportedDataType
		{
			get
			{
				return m_SupportedDataType;
			}

			set
			{
				SetField<NodeId>(ref m_SupportedDataType, value, "SupportedDataType");
			}
		}
		#endregion

		#region Public Declaration Members
		/// <summary>
		/// Returns a delegate used to dispatch method call for the specified method.
		/// </summary>
		/// <param name="context">The server context for the call.</param>
		/// <param name="objectId">The method call object.</param>
		/// <param name="methodId">The method to call.</param>
		public override CallMethodEventHandler GetMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId)
		{
			return DispatchMethod;
		}

		/// <summary>
		/// Returns a delegate used to dispatch asynchronous method call for the specified method.
		/// </summary>
		/// <param name="context">The server context for the call.</param>
		/// <param name="objectId">The method call object.</param>
		/// <param name="methodId">The method to call.</param>
		public override CallAsyncMethodEventHandler GetAsyncMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId)
		{
			return DispatchMethodAsync;
		}

		/// <summary>
		/// Executes the synchronous request to dispatch methods and invoke method callback.
		/// </summary>
		/// <param name="context">Server context information.</param>
		/// <param name="methodHandle">Method to dispatch.</param>
		/// <param name="inputArguments">Method input arguments.</param>
		/// <param name="inputArgumentResults">Input argument verification result array.</param>
		/// <param name="outputArguments">Method output arguments.</param>
		/// <returns>Method execution result.</returns>
		public override StatusCode DispatchMethod(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments,
			List<StatusCode> inputArgumentResults,
			List<Variant> outputArguments)
		{
			IConfigurationFileMethods methods = this.FileMethods as IConfigurationFileMethods;
			
			if (methods == null)
			{
				methods = this as IConfigurationFileMethods;
			}

			if (methods == null)
			{
				return StatusCodes.BadUserAccessDenied;
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ConfigurationFileType_CloseAndUpdate)
			{
				StatusCode[] updateResults = null;
				uint newVersion = default(uint);
				Uuid updateId = default(Uuid);

				StatusCode error = methods.CloseAndUpdate(
					context,
					this,
					inputArguments[0].ToUInt32(),
					inputArguments[1].ToUInt32(),
					inputArguments[2].GetValue<ConfigurationUpdateTargetType[]>(null),
					inputArguments[3].ToDouble(),
					inputArguments[4].ToDouble(),
					out updateResults,
					out newVersion,
					out updateId);

				if (!error.IsBad())
				{
					outputArguments[0] = new Variant((IEnumerable<StatusCode>)updateResults);
					outputArguments[1] = new Variant(newVersion);
					outputArguments[2] = new Variant(updateId);
				}


				return error;
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ConfigurationFileType_ConfirmUpdate)
			{
				return methods.ConfirmUpdate(
					context,
					this,
					inputArguments[0].ToGuid());
			}

			return base.DispatchMethod(context, methodHandle, inputArguments, inputArgumentResults, outputArguments);
		}

		/// <summary>
		/// Called when a method call is requested.
		/// </summary>
		public override async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments)
		{
			IConfigurationFileAsyncMethods methods = this.FileAsyncMethods as IConfigurationFileAsyncMethods ?? this as IConfigurationFileAsyncMethods;
			StatusCodeCollection inputArgumentResults = new StatusCodeCollection();
			VariantCollection outputArguments = new VariantCollection();

			StatusCode error = StatusCodes.BadNotImplemented;

			if (methods == null)
			{
				error = StatusCodes.BadNotImplemented;
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ConfigurationFileType_CloseAndUpdate)
			{
				var resultCloseAndUpdateAsync = await methods.CloseAndUpdateAsync(
					context,
					this,
					inputArguments[0].ToUInt32(),
					inputArguments[1].ToUInt32(),
					inputArguments[2].GetValue<ConfigurationUpdateTargetType[]>(null),
					inputArguments[3].ToDouble(),
					inputArguments[4].ToDouble(),
					context.CancellationToken).ConfigureAwait(false);

				error = resultCloseAndUpdateAsync.StatusCode;

				if (error.IsGood())
				{
					outputArguments.Add(new Variant((IEnumerable<StatusCode>)resultCloseAndUpdateAsync.UpdateResults));
					outputArguments.Add(new Variant(resultCloseAndUpdateAsync.NewVersion));
					outputArguments.Add(new Variant(resultCloseAndUpdateAsync.UpdateId));
				}
				
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ConfigurationFileType_ConfirmUpdate)
			{
				error = await methods.ConfirmUpdateAsync(
					context,
					this,
					inputArguments[0].ToGuid(),
					context.CancellationToken).ConfigureAwait(false);
			}
			else
			{
				return await base.DispatchMethodAsync(context, methodHandle, inputArguments).ConfigureAwait(false);
			}

			return new CallMethodResult() { StatusCode = error, InputArgumentResults = inputArgumentResults, OutputArguments = outputArguments };
		}
		#endregion
		#region CloseAndUpdate AsyncResult Class

		/// <summary>
		/// The results of the CloseAndUpdate Method invocation.
		/// </summary>
		public struct CloseAndUpdateAsyncResult
		{
			/// <summary>
			/// Method execution StatusCode.
			/// </summary>
			public StatusCode StatusCode;
			/// <summary>
			/// Error info of status code for each update command.
			/// </summary>
			public StatusCode[] UpdateResults;
			/// <summary>
			/// New version of file.
			/// </summary>
			public uint NewVersion;
			/// <summary>
			/// A unique identifier indicating the successfull update.
			/// </summary>
			public Uuid UpdateId;
		}
		#endregion
	}
	#endif
	#endregion

	#region ApplicationConfigurationFileModel Class
	#if (!OPCUA_EXCLUDE_ApplicationConfigurationFileModel)

	/// <summary>
	/// A file that describes the configuration of a server application.
	/// </summary>
	[UaTypeDefinition(NodeId = 15550, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class ApplicationConfigurationFileModel : ConfigurationFileModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public ApplicationConfigurationFileModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public ApplicationConfigurationFileModel(ApplicationConfigurationFileModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
			if (template != null)
			{
				this.AvailableNetworks = template.AvailableNetworks == null ? null : template.AvailableNetworks.Clone() as string[];
				this.AvailablePorts = template.AvailablePorts == null ? null : template.AvailablePorts.Clone() as string;
				this.CertificateGroupPurposes = template.CertificateGroupPurposes == null ? null : template.CertificateGroupPurposes.Clone() as NodeId[];
				this.CertificateTypes = template.CertificateTypes == null ? null : template.CertificateTypes.Clone() as NodeId[];
				this.MaxCertificateGroups = template.MaxCertificateGroups;
				this.MaxEndpoints = template.MaxEndpoints;
				this.SecurityPolicyUris = template.SecurityPolicyUris == null ? null : template.SecurityPolicyUris.Clone() as string[];
				this.UserTokenTypes = template.UserTokenTypes == null ? null : template.UserTokenTypes.Clone() as UserTokenPolicy[];
			}
		}
		#endregion

		#region Private Fields
		private string[] m_AvailableNetworks;
		private string m_AvailablePorts;
		private NodeId[] m_CertificateGroupPurposes;
		private NodeId[] m_CertificateTypes;
		private ushort m_MaxCertificateGroups;
		private ushort m_MaxEndpoints;
		private string[] m_SecurityPolicyUris;
		private UserTokenPolicy[] m_UserTokenTypes;
		#endregion

		#region Public Properties
		/// <summary>
		/// A list of the network interfaces.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string[] AvailableNetworks
		{
			get
			{
				return m_AvailableNetworks;
			}

			set
			{
				SetField<string[]>(ref m_AvailableNetworks, value, "AvailableNetworks");
			}
		}

		/// <summary>
		/// A list of ports in use by the process.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string AvailablePorts
		{
			get
			{
				return m_AvailablePorts;
			}

			set
			{
				SetField<string>(ref m_AvailablePorts, value, "AvailablePorts");
			}
		}

		/// <summary>
		/// A list of certificate group purposes supported by the server.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NodeId[] CertificateGroupPurposes
		{
			get
			{
				return m_CertificateGroupPurposes;
			}

			set
			{
				SetField<NodeId[]>(ref m_CertificateGroupPurposes, value, "CertificateGroupPurposes");
			}
		}

		/// <summary>
		/// A list of certificate types supported by the server.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NodeId[] CertificateTypes
		{
			get
			{
				return m_CertificateTypes;
			}

			set
			{
				SetField<NodeId[]>(ref m_CertificateTypes, value, "CertificateTypes");
			}
		}

		/// <summary>
		/// Maximum number of certificate groups supported by the server.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public ushort MaxCertificateGroups
		{
			get
			{
				return m_MaxCertificateGroups;
			}

			set
			{
				SetField<ushort>(ref m_MaxCertificateGroups, value, "MaxCertificateGroups");
			}
		}

		/// <summary>
		/// The maximum number of endpoints supported by the server.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public ushort MaxEndpoints
		{
			get
			{
				return m_MaxEndpoints;
			}

			set
			{
				SetField<ushort>(ref m_MaxEndpoints, value, "MaxEndpoints");
			}
		}

		/// <summary>
		/// A list of security policy URIs supported by the server.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string[] SecurityPolicyUris
		{
			get
			{
				return m_SecurityPolicyUris;
			}

			set
			{
				SetField<string[]>(ref m_SecurityPolicyUris, value, "SecurityPolicyUris");
			}
		}

		/// <summary>
		/// A list of the user policy types supported by the server.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public UserTokenPolicy[] UserTokenTypes
		{
			get
			{
				return m_UserTokenTypes;
			}

			set
			{
				SetField<UserTokenPolicy[]>(ref m_UserTokenTypes, value, "UserTokenTypes");
			}
		}
		#endregion
	}
	#endif
	#endregion

	#region FolderModel Class
	#if (!OPCUA_EXCLUDE_FolderModel)

	/// <summary>
	/// An object used to organize other nodes.
	/// </summary>
	[UaTypeDefinition(NodeId = 61, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class FolderModel : BaseObjectModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public FolderModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public FolderModel(FolderModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
		}
		#endregion
	}
	#endif
	#endregion

	#region AlarmGroupModel Class
	#if (!OPCUA_EXCLUDE_AlarmGroupModel)

	/// <summary>
	/// Used to group alarms together.
	/// </summary>
	[UaTypeDefinition(NodeId = 16405, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class AlarmGroupModel : FolderModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public AlarmGroupModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public AlarmGroupModel(AlarmGroupModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
		}
		#endregion
	}
	#endif
	#endregion

	#region AlarmSuppressionGroupModel Class
	#if (!OPCUA_EXCLUDE_AlarmSuppressionGroupModel)

	/// <summary>
	/// A grouping of alarms used to indicate if the alarms may be suppressed.
	/// </summary>
	[UaTypeDefinition(NodeId = 32064, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class AlarmSuppressionGroupModel : AlarmGroupModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public AlarmSuppressionGroupModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public AlarmSuppressionGroupModel(AlarmSuppressionGroupModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
		}
		#endregion
	}
	#endif
	#endregion

	#region AliasNameCategoryModel Class
	#if (!OPCUA_EXCLUDE_AliasNameCategoryModel)

	/// <summary>
	/// A category for aliases.
	/// </summary>
	[UaTypeDefinition(NodeId = 23456, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class AliasNameCategoryModel : FolderModel, IMethodDispatcher
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public AliasNameCategoryModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public AliasNameCategoryModel(AliasNameCategoryModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
			if (template != null)
			{
				if (template.LastChange != null)
				{
					this.LastChange = template.LastChange;
				}
			}
		}
		#endregion

		#region Private Fields
		private uint? m_LastChange;
		#endregion

		#region Public Properties
		/// <summary>
		/// Incremented when aliases change.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public uint? LastChange
		{
			get
			{
				return m_LastChange;
			}

			set
			{
				SetField<uint?>(ref m_LastChange, value, "LastChange");
			}
		}
		#endregion

		#region Public Declaration Members
		/// <summary>
		/// Returns a delegate used to dispatch method call for the specified method.
		/// </summary>
		/// <param name="context">The server context for the call.</param>
		/// <param name="objectId">The method call object.</param>
		/// <param name="methodId">The method to call.</param>
		public virtual CallMethodEventHandler GetMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId)
		{
			return DispatchMethod;
		}

		/// <summary>
		/// Returns a delegate used to dispatch asynchronous method call for the specified method.
		/// </summary>
		/// <param name="context">The server context for the call.</param>
		/// <param name="objectId">The method call object.</param>
		/// <param name="methodId">The method to call.</param>
		public virtual CallAsyncMethodEventHandler GetAsyncMethodDispatcher(RequestContext context, NodeId objectId, NodeId methodId)
		{
			return DispatchMethodAsync;
		}

		/// <summary>
		/// Executes the synchronous request to dispatch methods and invoke method callback.
		/// </summary>
		/// <param name="context">Server context information.</param>
		/// <param name="methodHandle">Method to dispatch.</param>
		/// <param name="inputArguments">Method input arguments.</param>
		/// <param name="inputArgumentResults">Input argument verification result array.</param>
		/// <param name="outputArguments">Method output arguments.</param>
		/// <returns>Method execution result.</returns>
		public virtual StatusCode DispatchMethod(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments,
			List<StatusCode> inputArgumentResults,
			List<Variant> outputArguments)
		{
			IAliasNameCategoryMethods methods = this.AliasNameCategoryMethods;
			
			if (methods == null)
			{
				methods = this as IAliasNameCategoryMethods;
			}

			if (methods == null)
			{
				return StatusCodes.BadUserAccessDenied;
			}

			if (methodHandle.MethodDeclarationId == MethodIds.AliasNameCategoryType_FindAlias)
			{
				AliasNameDataType[] aliasNodeList = null;

				StatusCode error = methods.FindAlias(
					context,
					this,
					(inputArguments[0].IsNull) ? null : inputArguments[0].ToString(),
					inputArguments[1].ToNodeId(),
					out aliasNodeList);

				if (!error.IsBad())
				{
					outputArguments[0] = new Variant(aliasNodeList);
				}


				return error;
			}

			return StatusCodes.BadMethodInvalid;
		}

		/// <summary>
		/// Gets or sets the handler for synchronous method calls.
		/// </summary>
		public IAliasNameCategoryMethods AliasNameCategoryMethods
		{get; set;}

		/// <summary>
		/// Gets or sets the handler for asynchronous method calls.
		/// </summary>
		public IAliasNameCategoryAsyncMethods AliasNameCategoryAsyncMethods
		{get; set;}

		/// <summary>
		/// Called when a method call is requested.
		/// </summary>
		public virtual async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments)
		{
			IAliasNameCategoryAsyncMethods methods = this.AliasNameCategoryAsyncMethods ?? this as IAliasNameCategoryAsyncMethods;
			StatusCodeCollection inputArgumentResults = new StatusCodeCollection();
			VariantCollection outputArguments = new VariantCollection();

			StatusCode error = StatusCodes.BadNotImplemented;

			if (methods == null)
			{
				error = StatusCodes.BadNotImplemented;
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.AliasNameCategoryType_FindAlias)
			{
				var resultFindAliasAsync = await methods.FindAliasAsync(
					context,
					this,
					(inputArguments[0].IsNull) ? null : inputArguments[0].ToString(),
					inputArguments[1].ToNodeId(),
					context.CancellationToken).ConfigureAwait(false);

				error = resultFindAliasAsync.StatusCode;

				if (error.IsGood())
				{
					outputArguments.Add(new Variant(resultFindAliasAsync.AliasNodeList));
				}
				
			}
			else
			{
				error = StatusCodes.BadMethodInvalid;
			}

			return new CallMethodResult() { StatusCode = error, InputArgumentResults = inputArgumentResults, OutputArguments = outputArguments };
		}
		#endregion
		#region FindAlias AsyncResult Class

		/// <summary>
		/// The results of the FindAlias Method invocation.
		/// </summary>
		public struct FindAliasAsyncResult
		{
			/// <summary>
			/// Method execution StatusCode.
			/// </summary>
			public StatusCode StatusCode;
			/// <summary>
			/// List of alias NodeIds.
			/// </summary>
			public AliasNameDataType[] AliasNodeList;
		}
		#endregion
	}
	#endif
	#endregion

	#region ApplicationConfigurationFolderModel Class
	#if (!OPCUA_EXCLUDE_ApplicationConfigurationFolderModel)

	/// <summary>
	/// One or more application configuration file objects to represent the files.
	/// </summary>
	[UaTypeDefinition(NodeId = 16662, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class ApplicationConfigurationFolderModel : FolderModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public ApplicationConfigurationFolderModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public ApplicationConfigurationFolderModel(ApplicationConfigurationFolderModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
		}
		#endregion
	}
	#endif
	#endregion

	#region AuthorizationServicesConfigurationFolderModel Class
	#if (!OPCUA_EXCLUDE_AuthorizationServicesConfigurationFolderModel)

	/// <summary>
	/// A folder containing Authorization service configuration objects.
	/// </summary>
	[UaTypeDefinition(NodeId = 23556, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class AuthorizationServicesConfigurationFolderModel : FolderModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public AuthorizationServicesConfigurationFolderModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public AuthorizationServicesConfigurationFolderModel(AuthorizationServicesConfigurationFolderModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
		}
		#endregion
	}
	#endif
	#endregion

	#region CertificateGroupFolderModel Class
	#if (!OPCUA_EXCLUDE_CertificateGroupFolderModel)

	/// <summary>
	/// A container for the CertificateGroup objects.
	/// </summary>
	[UaTypeDefinition(NodeId = 13813, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class CertificateGroupFolderModel : FolderModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public CertificateGroupFolderModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public CertificateGroupFolderModel(CertificateGroupFolderModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
			if (template == null)
			{
				DefaultApplicationGroup = new CertificateGroupModel();
				return;
			}

			this.DefaultApplicationGroup = new CertificateGroupModel(template.DefaultApplicationGroup);
			if (template.DefaultHttpsGroup != null)
			{
				this.DefaultHttpsGroup = new CertificateGroupModel(template.DefaultHttpsGroup);
			}
			if (template.DefaultUserTokenGroup != null)
			{
				this.DefaultUserTokenGroup = new CertificateGroupModel(template.DefaultUserTokenGroup);
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// The default certificate group for an application.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public CertificateGroupModel DefaultApplicationGroup
		{get; set;}

		/// <summary>
		/// The default certificate group for the 'Https' purpose.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public CertificateGroupModel DefaultHttpsGroup
		{get; set;}

		/// <summary>
		/// The default certificate group for the 'UserToken' purpose.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public CertificateGroupModel DefaultUserTokenGroup
		{get; set;}
		#endregion
	}
	#endif
	#endregion

	#region DictionaryFolderModel Class
	#if (!OPCUA_EXCLUDE_DictionaryFolderModel)

	/// <summary>
	/// A folder objects representing the dictionaries in a server.
	/// </summary>
	[UaTypeDefinition(NodeId = 17591, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class DictionaryFolderModel : FolderModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the object with default values.
		/// </summary>
		public DictionaryFolderModel() : this(null)
		{
		}

		/// <summary>
		/// Initializes the instance with a deep copy of the specified instance.
		/// </summary>
		/// <param name="template">An existing object to use as a template.</param>
		/// <param name="dummy">A dummy argument to distinguish constructors.</param>
		public DictionaryFolderModel(DictionaryFolderModel template, DummyArgument dummy = default(DummyArgument))
		: base(template)
		{
		}
		#endregion
	}
	#endif
	#endregion
}
