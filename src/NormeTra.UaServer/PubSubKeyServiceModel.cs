/*
 * Exposes a key-service object whose two client methods, GetSecurityGroup and GetSecurityKeys, are
 * passed to a handler rather than implemented here. The server gets a handler through
 * GetMethodDispatcher or GetAsyncMethodDispatcher. DispatchMethod or DispatchMethodAsync then
 * picks the target by the method's declaration id, unpacks the Variant inputs, calls the handler
 * and packs its outputs back. The handler is PubSubKeyServiceMethods or
 * PubSubKeyServiceAsyncMethods when set, otherwise a subclass that implements the matching
 * interface itself. The copy constructor rebuilds the two child folders from a template.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NormeTra.UaBase;
using NormeTra.UaServer;

namespace NormeTra.UaServer
{
	#region PubSubKeyServiceModel Class
	/// <summary>
	/// A model for the PubSubKeyServiceType.
	/// </summary>
	[UaTypeDefinition(NodeId=15906, NamespaceUri="http://opcfoundation.org/UA/")]
	public class PubSubKeyServiceModel : BaseObjectModel, IMethodDispatcher
	{
		#region Constructors
		/// <summary>
		/// Initializes the type in its default state.
		/// </summary>
		public PubSubKeyServiceModel() : this(null, null)
		{
		}

		/// <summary>
		/// Initializes a new node using an existing node.
		/// </summary>
		/// <param name="template">The template.</param>
		/// <param name="dummy">A dummy parameter used to differentiate the copy constructor from the other constructors.</param>
		public PubSubKeyServiceModel(PubSubKeyServiceModel template, DummyArgument dummy = null) : base(template, null)
		{
			// A null template, as passed by the parameterless constructor, leaves both folders
			// null; they are only created when copying an instance that has them.
			if (template == null)
			{
				return;
			}

			#pragma warning disable CA2245
			if (template.KeyPushTargets != null)
			{
				// A new folder instance is built from the template's folder rather than sharing
				// the template's reference.
				KeyPushTargets = new PubSubKeyPushTargetFolderModel(template.KeyPushTargets);
			}

			if (template.SecurityGroups != null)
			{
				SecurityGroups = new SecurityGroupFolderModel(template.SecurityGroups);
			}
			#pragma warning restore CA2245
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// A declaration for the KeyPushTargets.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public PubSubKeyPushTargetFolderModel KeyPushTargets { get; set; }

		/// <summary>
		/// A declaration for the SecurityGroups.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public SecurityGroupFolderModel SecurityGroups { get; set; }
		#endregion
		#region Method Dispatcher Methods
		/// <summary>
		/// Returns the method to use to dispatch a Call service request.
		/// </summary>
		public virtual CallMethodEventHandler GetMethodDispatcher(
			RequestContext context,
			NodeId objectId,
			NodeId methodId)
		{
			// The object and method ids are not consulted; the same handler serves every call, and
			// the method is chosen later from methodHandle.MethodDeclarationId.
			return DispatchMethod;
		}

		/// <summary>
		/// Returns the method to use to dispatch an asynchronous Call service request.
		/// </summary>
		public virtual CallAsyncMethodEventHandler GetAsyncMethodDispatcher(
			RequestContext context,
			NodeId objectId,
			NodeId methodId)
		{
			return DispatchMethodAsync;
		}

		/// <summary>
		/// Dispatches the method invocation.
		/// </summary>
		public virtual StatusCode DispatchMethod(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments,
			List<StatusCode> inputArgumentResults,
			List<Variant> outputArguments)
		{
			// An assigned PubSubKeyServiceMethods wins; otherwise a subclass implementing
			// IPubSubKeyServiceMethods serves its own calls. With neither, every call is refused
			// with BadUserAccessDenied before the method id is examined.
			IPubSubKeyServiceMethods instance = PubSubKeyServiceMethods ?? this as IPubSubKeyServiceMethods;

			// check implementation.
			if (instance == null)
			{
				return StatusCodes.BadUserAccessDenied;
			}

			// dispatch method.
			// GetSecurityGroup
			if (methodHandle.MethodDeclarationId == MethodIds.PubSubKeyServiceType_GetSecurityGroup)
			{
				NodeId outSecurityGroupNodeId;
				// A null Variant input becomes a null group id rather than a text form. The
				// returned status is the call's overall result.
				StatusCode statusCode = instance.GetSecurityGroup(context, this, inputArguments[0].IsNull ? null : inputArguments[0].ToString(), out outSecurityGroupNodeId);
				// Outputs are written unless the status is Bad, so Good and Uncertain results both
				// return the node id. The write uses the indexer, so outputArguments must already
				// hold a slot at index 0.
				if (!statusCode.IsBad())
				{
					outputArguments[0] = new Variant(outSecurityGroupNodeId);
				}
				return statusCode;
			}

			// GetSecurityKeys
			else if (methodHandle.MethodDeclarationId == MethodIds.PubSubKeyServiceType_GetSecurityKeys)
			{
				string outSecurityPolicyUri;
				uint outFirstTokenId;
				byte[][] outKeys;
				double outTimeToNextKey;
				double outKeyLifetime;
				// Inputs are positional: index 0 is the group id (a null Variant gives null), and
				// indexes 1 and 2 are converted to uint. The handler must assign all five out
				// values.
				StatusCode statusCode = instance.GetSecurityKeys(context, this, inputArguments[0].IsNull ? null : inputArguments[0].ToString(), inputArguments[1].ToUInt32(), inputArguments[2].ToUInt32(), out outSecurityPolicyUri, out outFirstTokenId, out outKeys, out outTimeToNextKey, out outKeyLifetime);
				if (!statusCode.IsBad())
				{
					// Five pre-sized slots are written in the order policy URI, first token id,
					// keys, time to next key, key lifetime; callers reading them by position
					// depend on this order.
					outputArguments[0] = new Variant(outSecurityPolicyUri);
					outputArguments[1] = new Variant(outFirstTokenId);
					// The cast to IEnumerable<byte[]> decides which Variant constructor overload
					// receives the jagged key array.
					outputArguments[2] = new Variant((IEnumerable<byte[]>)outKeys);
					outputArguments[3] = new Variant(outTimeToNextKey);
					outputArguments[4] = new Variant(outKeyLifetime);
				}
				return statusCode;
			}
			// Any other declaration id yields BadMethodInvalid without touching the outputs.
			return StatusCodes.BadMethodInvalid;
		}


		/// <summary>
		/// Provides methods that can be used to dispatch method calls.
		/// </summary>
		public IPubSubKeyServiceMethods PubSubKeyServiceMethods { get; set; }

		/// <summary>
		/// Provides methods that can be used to dispatch method calls asynchronously.
		/// </summary>
		public IPubSubKeyServiceAsyncMethods PubSubKeyServiceAsyncMethods { get; set; }

		/// <summary>
		/// Dispatches the asynchronous method invocation.
		/// </summary>
		public virtual async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments)
		{
			// Resolution mirrors the synchronous path, but a missing async handler gives
			// BadNotImplemented instead of BadUserAccessDenied. The result collections are created
			// here rather than supplied by the caller.
			var instance = PubSubKeyServiceAsyncMethods ?? this as IPubSubKeyServiceAsyncMethods;

			// set up the collections to hold the results.
			var inputArgumentResults = new StatusCodeCollection();
			var outputArguments = new VariantCollection();

			// check if async methods are supported.
			StatusCode statusCode;
			if (instance == null)
			{
				statusCode = StatusCodes.BadNotImplemented;
			}

			// dispatch method.
			// GetSecurityGroup
			else if (methodHandle.MethodDeclarationId == MethodIds.PubSubKeyServiceType_GetSecurityGroup)
			{
				var args = await instance.GetSecurityGroupAsync(context, this, inputArguments[0].IsNull ? null : inputArguments[0].ToString(), context.CancellationToken).ConfigureAwait(false);
				statusCode = args.StatusCode;

				// Only a Good status adds outputs here, unlike the synchronous path, so an
				// Uncertain result comes back with an empty output list.
				if (statusCode.IsGood())
				{
					outputArguments.Add(new Variant(args.SecurityGroupNodeId));
				}
			}

			// GetSecurityKeys
			else if (methodHandle.MethodDeclarationId == MethodIds.PubSubKeyServiceType_GetSecurityKeys)
			{
				var args = await instance.GetSecurityKeysAsync(context, this, inputArguments[0].IsNull ? null : inputArguments[0].ToString(), inputArguments[1].ToUInt32(), inputArguments[2].ToUInt32(), context.CancellationToken).ConfigureAwait(false);
				statusCode = args.StatusCode;

				if (statusCode.IsGood())
				{
					// Add appends, so the five values land at indexes 0 to 4 in the same order as
					// the synchronous path.
					outputArguments.Add(new Variant(args.SecurityPolicyUri));
					outputArguments.Add(new Variant(args.FirstTokenId));
					outputArguments.Add(new Variant((IEnumerable<byte[]>)args.Keys));
					outputArguments.Add(new Variant(args.TimeToNextKey));
					outputArguments.Add(new Variant(args.KeyLifetime));
				}
			}
			else
			{
				statusCode = StatusCodes.BadMethodInvalid;
			}

			// return results.
			return new CallMethodResult { StatusCode = statusCode, InputArgumentResults = inputArgumentResults, OutputArguments = outputArguments };
		}

		/// <summary>
		/// Stores the result for a call to GetSecurityGroupAsync().
		/// </summary>
		public struct GetSecurityGroupAsyncResult
		{
			/// <summary>
			/// The overall status code for the operation.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The node id of the security group.
			/// </summary>
			public NodeId SecurityGroupNodeId;
		}

		/// <summary>
		/// Stores the result for a call to GetSecurityKeysAsync().
		/// </summary>
		public struct GetSecurityKeysAsyncResult
		{
			/// <summary>
			/// The overall status code for the operation.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The security policy uri.
			/// </summary>
			public string SecurityPolicyUri;

			/// <summary>
			/// The first valid token.
			/// </summary>
			public uint FirstTokenId;

			/// <summary>
			/// The keys.
			/// </summary>
			public byte[][] Keys;

			/// <summary>
			/// The time to next key.
			/// </summary>
			public double TimeToNextKey;

			/// <summary>
			/// The key lifetime.
			/// </summary>
			public double KeyLifetime;
		}
		#endregion
	}
	#endregion
}
