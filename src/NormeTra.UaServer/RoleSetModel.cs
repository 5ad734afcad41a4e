/*
 * Exposes a role-set object whose AddRole and RemoveRole calls go to a handler supplied through
 * RoleSetMethods or RoleSetAsyncMethods, or to a subclass implementing the matching interface. The
 * dispatcher getters hand out DispatchMethod or DispatchMethodAsync, which select the method by
 * declaration id, convert the Variant inputs and pack the results. The model holds no state of its
 * own beyond the two handler properties, so its copy constructor only forwards the template to the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NormeTra.UaBase;
using NormeTra.UaServer;

namespace NormeTra.UaServer
{
	#region RoleSetModel Class
	/// <summary>
	/// A model for the RoleSetType.
	/// </summary>
	[UaTypeDefinition(NodeId=15607, NamespaceUri="http://opcfoundation.org/UA/")]
	public class RoleSetModel : BaseObjectModel, IMethodDispatcher
	{
		#region Constructors
		/// <summary>
		/// Initializes the type in its default state.
		/// </summary>
		public RoleSetModel() : this(null, null)
		{
		}

		/// <summary>
		/// Initializes a new node using an existing node.
		/// </summary>
		/// <param name="template">The template.</param>
		/// <param name="dummy">A dummy parameter used to differentiate the copy constructor from the other constructors.</param>
		public RoleSetModel(RoleSetModel template, DummyArgument dummy = null) : base(template, null)
		{
		}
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
			// Both ids are ignored; the dispatched method is chosen later by MethodDeclarationId.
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
			// An assigned RoleSetMethods wins over the model itself; with neither, the call fails
			// with BadUserAccessDenied before the method id is checked.
			IRoleSetMethods instance = RoleSetMethods ?? this as IRoleSetMethods;

			// check implementation.
			if (instance == null)
			{
				return StatusCodes.BadUserAccessDenied;
			}

			// dispatch method.
			// AddRole
			if (methodHandle.MethodDeclarationId == MethodIds.RoleSetType_AddRole)
			{
				NodeId outRoleNodeId;
				// Both inputs are strings taken by position, each null Variant mapped to a null
				// string. The node id is written unless the status is Bad, into a slot that
				// outputArguments must already have.
				StatusCode statusCode = instance.AddRole(context, this, inputArguments[0].IsNull ? null : inputArguments[0].ToString(), inputArguments[1].IsNull ? null : inputArguments[1].ToString(), out outRoleNodeId);
				if (!statusCode.IsBad())
				{
					outputArguments[0] = new Variant(outRoleNodeId);
				}
				return statusCode;
			}

			// RemoveRole
			else if (methodHandle.MethodDeclarationId == MethodIds.RoleSetType_RemoveRole)
			{
				// RemoveRole takes the role's node id from the first input and has no outputs, so
				// its status is returned unchanged.
				return instance.RemoveRole(context, this, inputArguments[0].ToNodeId());
			}
			return StatusCodes.BadMethodInvalid;
		}


		/// <summary>
		/// Provides methods that can be used to dispatch method calls.
		/// </summary>
		public IRoleSetMethods RoleSetMethods { get; set; }

		/// <summary>
		/// Provides methods that can be used to dispatch method calls asynchronously.
		/// </summary>
		public IRoleSetAsyncMethods RoleSetAsyncMethods { get; set; }

		/// <summary>
		/// Dispatches the asynchronous method invocation.
		/// </summary>
		public virtual async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments)
		{
			// A missing async handler gives BadNotImplemented here, not BadUserAccessDenied as in
			// the synchronous path.
			var instance = RoleSetAsyncMethods ?? this as IRoleSetAsyncMethods;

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
			// AddRole
			else if (methodHandle.MethodDeclarationId == MethodIds.RoleSetType_AddRole)
			{
				var args = await instance.AddRoleAsync(context, this, inputArguments[0].IsNull ? null : inputArguments[0].ToString(), inputArguments[1].IsNull ? null : inputArguments[1].ToString(), context.CancellationToken).ConfigureAwait(false);
				statusCode = args.StatusCode;

				// Only Good adds the role node id. An Uncertain AddRole result returns with an
				// empty output list, whereas the synchronous path would still write it.
				if (statusCode.IsGood())
				{
					outputArguments.Add(new Variant(args.RoleNodeId));
				}
			}

			// RemoveRole
			else if (methodHandle.MethodDeclarationId == MethodIds.RoleSetType_RemoveRole)
			{
				// The async RemoveRole returns a StatusCode directly rather than a result struct,
				// so no outputs are added.
				statusCode = await instance.RemoveRoleAsync(context, this, inputArguments[0].ToNodeId(), context.CancellationToken).ConfigureAwait(false);
			}
			else
			{
				// Any other declaration id yields BadMethodInvalid with empty outputs.
				statusCode = StatusCodes.BadMethodInvalid;
			}

			// return results.
			return new CallMethodResult { StatusCode = statusCode, InputArgumentResults = inputArgumentResults, OutputArguments = outputArguments };
		}

		/// <summary>
		/// Stores the result for a call to AddRoleAsync().
		/// </summary>
		public struct AddRoleAsyncResult
		{
			/// <summary>
			/// The overall status code for the operation.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The node id of the added role.
			/// </summary>
			public NodeId RoleNodeId;
		}
		#endregion
	}
	#endregion
}
