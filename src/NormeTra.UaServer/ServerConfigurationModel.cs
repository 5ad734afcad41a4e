using System;
using System.Collections;
using System.Collections.Generic;

using NormeTra.UaBase;

namespace NormeTra.UaServer
{
	#region ServerConfigurationModel Class
	#if (!OPCUA_EXCLUDE_ServerConfigurationModel)
	/// <remarks />
	[UaTypeDefinition(NodeId = Ids.ServerConfigurationType, NamespaceUri = Namespaces.OpcUa)]
	public class ServerConfigurationModel : BaseObjectModel,  IMethodDispatcher
	{
		#region Private Fields
		private LocalizedText[] m_applicationNames;
		private ApplicationType? m_applicationType;
		private string m_applicationUri;
		private bool? m_hasSecureElement;
		private bool? m_inApplicationSetup;
		private uint m_maxTrustListSize;
		private bool m_multicastDnsEnabled;
		private string m_productUri;
		private string[] m_serverCapabilities;
		private string[] m_supportedPrivateKeyFormats;
		private bool? m_supportsTransactions;
		#endregion

		#region Constructors
		/// <remarks />
		public ServerConfigurationModel() : 
			this(default(ServerConfigurationModel), default(DummyArgument))
		{
		}
		/// <remarks />
		public ServerConfigurationModel(ServerConfigurationModel template, DummyArgument dummy = default(DummyArgument)) :
			base(template)
		{
			if (template == null)
			{
				CertificateGroups = new CertificateGroupFolderModel();
			}
			else
			{
				if (template.ApplicationNames != null)
				{
					ApplicationNames = (LocalizedText[])template.ApplicationNames.Clone();
				}
				if (template.ApplicationType.HasValue)
				{
					ApplicationType = template.ApplicationType;
				}
				if (template.ApplicationUri != null)
				{
					ApplicationUri = (string)template.ApplicationUri.Clone();
				}
				CertificateGroups = new CertificateGroupFolderModel(template.CertificateGroups);
				if (template.ConfigurationFile != null)
				{
					ConfigurationFile = new ApplicationConfigurationFileModel(template.ConfigurationFile);
				}
				if (template.HasSecureElement.HasValue)
				{
					HasSecureElement = template.HasSecureElement;
				}
				if (template.InApplicationSetup.HasValue)
				{
					InApplicationSetup = template.InApplicationSetup;
				}
				MaxTrustListSize = template.MaxTrustListSize;
				MulticastDnsEnabled = template.MulticastDnsEnabled;
				if (template.ProductUri != null)
				{
					ProductUri = (string)template.ProductUri.Clone();
				}
				ServerCapabilities = template.ServerCapabilities == null ? default(string[]) : (string[])template.ServerCapabilities.Clone();
				SupportedPrivateKeyFormats = template.SupportedPrivateKeyFormats == null ? default(string[]) : (string[])template.SupportedPrivateKeyFormats.Clone();
				if (template.SupportsTransactions.HasValue)
				{
					SupportsTransactions = template.SupportsTransactions;
				}
				if (template.TransactionDiagnostics != null)
				{
					TransactionDiagnostics = new TransactionDiagnosticsModel(template.TransactionDiagnostics);
				}
			}
		}
		#endregion

		#region Public Properties
		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public LocalizedText[] ApplicationNames
		{
			get { return m_applicationNames;  }
			set { SetField(ref m_applicationNames, value, "ApplicationNames");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public ApplicationType? ApplicationType
		{
			get { return m_applicationType;  }
			set { SetField(ref m_applicationType, value, "ApplicationType");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public string ApplicationUri
		{
			get { return m_applicationUri;  }
			set { SetField(ref m_applicationUri, value, "ApplicationUri");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public CertificateGroupFolderModel CertificateGroups
		{
			get; set;
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public ApplicationConfigurationFileModel ConfigurationFile
		{
			get; set;
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public bool? HasSecureElement
		{
			get { return m_hasSecureElement;  }
			set { SetField(ref m_hasSecureElement, value, "HasSecureElement");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public bool? InApplicationSetup
		{
			get { return m_inApplicationSetup;  }
			set { SetField(ref m_inApplicationSetup, value, "InApplicationSetup");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public uint MaxTrustListSize
		{
			get { return m_maxTrustListSize;  }
			set { SetField(ref m_maxTrustListSize, value, "MaxTrustListSize");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public bool MulticastDnsEnabled
		{
			get { return m_multicastDnsEnabled;  }
			set { SetField(ref m_multicastDnsEnabled, value, "MulticastDnsEnabled");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public string ProductUri
		{
			get { return m_productUri;  }
			set { SetField(ref m_productUri, value, "ProductUri");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public string[] ServerCapabilities
		{
			get { return m_serverCapabilities;  }
			set { SetField(ref m_serverCapabilities, value, "ServerCapabilities");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public string[] SupportedPrivateKeyFormats
		{
			get { return m_supportedPrivateKeyFormats;  }
			set { SetField(ref m_supportedPrivateKeyFormats, value, "SupportedPrivateKeyFormats");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public bool? SupportsTransactions
		{
			get { return m_supportsTransactions;  }
			set { SetField(ref m_supportsTransactions, value, "SupportsTransactions");  }
		}

		/// <remarks />
		[UaInstanceDeclaration(NamespaceUri = Namespaces.OpcUa)]
		public TransactionDiagnosticsModel TransactionDiagnostics
		{
			get; set;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Allows methods associated with the type to be dispatched.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="objectId">The id of the object that defines the method.</param>
		/// <param name="methodId">The id of the method.</param>
		/// <returns>The handler.</returns>
		/// <seealso cref="DispatchMethod" />
		public virtual CallMethodEventHandler GetMethodDispatcher(
			RequestContext context,
			NodeId objectId,
			NodeId methodId)
		{	
			return DispatchMethod;
		}
		
		/// <summary>
		/// Allows async methods associated with the type to be dispatched.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="objectId">The id of the object that defines the method.</param>
		/// <param name="methodId">The id of the method.</param>
		/// <returns>The handler.</returns>
		/// <seealso cref="DispatchMethod" />
		public virtual CallAsyncMethodEventHandler GetAsyncMethodDispatcher(
			RequestContext context,
			NodeId objectId,
			NodeId methodId)
		{
			return DispatchMethodAsync;
		}

		/// <summary>
		/// Allows methods associated with the type to be dispatched.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="methodHandle">The method.</param>
		/// <param name="inputArguments">The input arguments.</param>
		/// <param name="inputArgumentResults">The input argument results.</param>
		/// <param name="outputArguments">The output arguments.</param>
		/// <returns>The result.</returns>
		/// <seealso cref="GetMethodDispatcher" />
		public virtual StatusCode DispatchMethod(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments,
			List<StatusCode> inputArgumentResults,
			List<Variant> outputArguments)
		{
			IServerConfigurationMethods methods = ServerConfigurationMethods;
			
			if (methods == null)
			{
				methods = this as IServerConfigurationMethods;
				
				if (methods == null)
				{
					return StatusCodes.BadUserAccessDenied;
				}
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_ApplyChanges)
			{
				return methods.ApplyChanges(context, this);
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_CancelChanges)
			{
				return methods.CancelChanges(context, this);
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_CreateSelfSignedCertificate)
			{
				byte[] certificate;
				StatusCode result = methods.CreateSelfSignedCertificate(
					context,
					this,
					inputArguments[0].ToNodeId(),
					inputArguments[1].ToNodeId(),
					inputArguments[2].IsNull ? null : inputArguments[2].ToString(),
					inputArguments[3].ToStringArray(),
					inputArguments[4].ToStringArray(),
					inputArguments[5].ToUInt16(),
					inputArguments[6].ToUInt16(),
					out certificate);

				if (!result.IsBad())
				{
					outputArguments[0] = new Variant((IEnumerable<byte>)certificate);
				}

				return result;
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_CreateSigningRequest)
			{
				byte[] certificateRequest;
				StatusCode result = methods.CreateSigningRequest(
					context,
					this,
					inputArguments[0].ToNodeId(),
					inputArguments[1].ToNodeId(),
					inputArguments[2].IsNull ? null : inputArguments[2].ToString(),
					inputArguments[3].ToBoolean(),
					inputArguments[4].ToByteString(),
					out certificateRequest);

				if (!result.IsBad())
				{
					outputArguments[0] = new Variant((IEnumerable<byte>)certificateRequest);
				}

				return result;
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_DeleteCertificate)
			{
				return methods.DeleteCertificate(
					context,
					this,
					inputArguments[0].ToNodeId(),
					inputArguments[1].ToNodeId());
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_GetCertificates)
			{
				NodeId[] certificateTypeIds;
				byte[][] certificates;
				StatusCode result = methods.GetCertificates(
					context,
					this,
					inputArguments[0].ToNodeId(),
					out certificateTypeIds,
					out certificates);

				if (!result.IsBad())
				{
					outputArguments[0] = new Variant((IEnumerable<NodeId>)certificateTypeIds);
					outputArguments[1] = new Variant((IEnumerable<byte[]>)certificates);
				}

				return result;
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_GetRejectedList)
			{
				byte[][] certificates;
				StatusCode result = methods.GetRejectedList(context, this, out certificates);

				if (!result.IsBad())
				{
					outputArguments[0] = new Variant((IEnumerable<byte[]>)certificates);
				}

				return result;
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_ResetToServerDefaults)
			{
				return methods.ResetToServerDefaults(context, this);
			}

			if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_UpdateCertificate)
			{
				bool applyChangesRequired;
				StatusCode result = methods.UpdateCertificate(
					context,
					this,
					inputArguments[0].ToNodeId(),
					inputArguments[1].ToNodeId(),
					inputArguments[2].ToByteString(),
					inputArguments[3].ToByteStringArray(),
					inputArguments[4].IsNull ? null : inputArguments[4].ToString(),
					inputArguments[5].ToByteString(),
					out applyChangesRequired);

				if (!result.IsBad())
				{
					outputArguments[0] = new Variant(applyChangesRequired);
				}

				return result;
			}

			return StatusCodes.BadMethodInvalid;
		}

		IServerConfigurationMethods m_ServerConfigurationMethods;
		public IServerConfigurationMethods ServerConfigurationMethods {
			get => m_ServerConfigurationMethods;
			set => m_ServerConfigurationMethods = value;
		}
		IServerConfigurationAsyncMethods m_ServerConfigurationAsyncMethods;
		public IServerConfigurationAsyncMethods ServerConfigurationAsyncMethods {
			get => m_ServerConfigurationAsyncMethods;
			set => m_ServerConfigurationAsyncMethods = value;
		}

		/// <summary>
		/// Allows methods associated with the type to be dispatched asynchronously.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="methodHandle">The method.</param>
		/// <param name="inputArguments">The input arguments.</param>
		/// <returns>The result.</returns>
		/// <seealso cref="GetAsyncMethodDispatcher" />
		public virtual async System.Threading.Tasks.Task<CallMethodResult> DispatchMethodAsync(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments)
		{
			IServerConfigurationAsyncMethods methodsAsync = ServerConfigurationAsyncMethods 
				?? this as IServerConfigurationAsyncMethods;
			StatusCodeCollection inputArgumentResults = new StatusCodeCollection();
			VariantCollection outputArguments = new VariantCollection();
			StatusCode error;
			if (methodsAsync == null)
			{
				error = StatusCodes.BadNotImplemented;
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_ApplyChanges)
			{
				error = await methodsAsync.ApplyChangesAsync(
					context, 
					this, context.CancellationToken)
					.ConfigureAwait(false);
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_CancelChanges)
			{
				error = await methodsAsync.CancelChangesAsync(
					context, 
					this, context.CancellationToken)
					.ConfigureAwait(false);
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_CreateSelfSignedCertificate)
			{
				var result = await methodsAsync.CreateSelfSignedCertificateAsync(
					context,
					this,
					inputArguments[0].ToNodeId(),
					inputArguments[1].ToNodeId(),
					inputArguments[2].IsNull ? null : inputArguments[2].ToString(),
					inputArguments[3].ToStringArray(),
					inputArguments[4].ToStringArray(),
					inputArguments[5].ToUInt16(),
					inputArguments[6].ToUInt16(),
					context.CancellationToken)
					.ConfigureAwait(false);
				error = result.StatusCode;
				if (error.IsGood())
				{
					outputArguments.Add(new Variant((IEnumerable<byte>)result.Certificate));
				}
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_CreateSigningRequest)
			{
				var result = await methodsAsync.CreateSigningRequestAsync(
					context,
					this,
					inputArguments[0].ToNodeId(),
					inputArguments[1].ToNodeId(),
					inputArguments[2].IsNull ? null : inputArguments[2].ToString(),
					inputArguments[3].ToBoolean(),
					inputArguments[4].ToByteString(),
					context.CancellationToken)
					.ConfigureAwait(false);
				error = result.StatusCode;
				if (error.IsGood())
				{
					outputArguments.Add(new Variant((IEnumerable<byte>)result.CertificateRequest));
				}
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_DeleteCertificate)
			{
				error = await methodsAsync.DeleteCertificateAsync(
					context,
					this,
					inputArguments[0].ToNodeId(),
					inputArguments[1].ToNodeId(),
					context.CancellationToken)
					.ConfigureAwait(false);
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_GetCertificates)
			{
				var result = await methodsAsync.GetCertificatesAsync(
					context,
					this,
					inputArguments[0].ToNodeId(),
					context.CancellationToken)
					.ConfigureAwait(false);
				error = result.StatusCode;
				if (error.IsGood())
				{
					outputArguments.Add(new Variant((IEnumerable<NodeId>)result.CertificateTypeIds));
					outputArguments.Add(new Variant((IEnumerable<byte[]>)result.Certificates));
				}
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_GetRejectedList)
			{
				var result = await methodsAsync.GetRejectedListAsync(
					context,
					this, context.CancellationToken)
					.ConfigureAwait(false);
				error = result.StatusCode;
				if (error.IsGood())
				{
					outputArguments.Add(new Variant((IEnumerable<byte[]>)result.Certificates));
				}
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_ResetToServerDefaults)
			{
				error = await methodsAsync.ResetToServerDefaultsAsync(
					context, 
					this, context.CancellationToken)
					.ConfigureAwait(false);
			}
			else if (methodHandle.MethodDeclarationId == MethodIds.ServerConfigurationType_UpdateCertificate)
			{
				var result = await methodsAsync.UpdateCertificateAsync(
					context,
					this,
					inputArguments[0].ToNodeId(),
					inputArguments[1].ToNodeId(),
					inputArguments[2].ToByteString(),
					inputArguments[3].ToByteStringArray(),
					inputArguments[4].IsNull ? null : inputArguments[4].ToString(),
					inputArguments[5].ToByteString(),
					context.CancellationToken)
					.ConfigureAwait(false);
				error = result.StatusCode;
				if (error.IsGood())
				{
					outputArguments.Add(new Variant(result.ApplyChangesRequired));
				}
			}
			else
			{
				error = StatusCodes.BadMethodInvalid;
			}

			return new CallMethodResult {
				StatusCode = error,
				InputArgumentResults = inputArgumentResults,
				OutputArguments = outputArguments
			};
		}

		/// <summary>
		/// Defines the result structure of the CreateSelfSignedCertificateAsync() method.
		/// </summary>
		public struct CreateSelfSignedCertificateAsyncResult
		{
			/// <summary>
			/// The status code of the method call.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The [out] Argument certificate.
			/// </summary>
			public byte[] Certificate;
		}

		/// <summary>
		/// Defines the result structure of the CreateSigningRequestAsync() method.
		/// </summary>
		public struct CreateSigningRequestAsyncResult
		{
			/// <summary>
			/// The status code of the method call.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The [out] Argument certificateRequest.
			/// </summary>
			public byte[] CertificateRequest;
		}

		/// <summary>
		/// Defines the result structure of the GetCertificatesAsync() method.
		/// </summary>
		public struct GetCertificatesAsyncResult
		{
			/// <summary>
			/// The status code of the method call.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The [out] Argument certificateTypeIds.
			/// </summary>
			public NodeId[] CertificateTypeIds;

			/// <summary>
			/// The [out] Argument certificates.
			/// </summary>
			public byte[][] Certificates;
		}

		/// <summary>
		/// Defines the result structure of the GetRejectedListAsync() method.
		/// </summary>
		public struct GetRejectedListAsyncResult
		{
			/// <summary>
			/// The status code of the method call.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The [out] Argument certificates.
			/// </summary>
			public byte[][] Certificates;
		}

		/// <summary>
		/// Defines the result structure of the UpdateCertificateAsync() method.
		/// </summary>
		public struct UpdateCertificateAsyncResult
		{
			/// <summary>
			/// The status code of the method call.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The [out] Argument applyChangesRequired.
			/// </summary>
			public bool ApplyChangesRequired;
		}
		#endregion
	}
	#endif
	#endregion
}
