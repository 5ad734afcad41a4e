/*
 * Models a provisionable device with an IsSingleton flag and two callable methods, RequestTickets
 * and SetRegistrarEndpoints, which are forwarded to a handler object. The dispatcher getters
 * return this object's DispatchMethod or DispatchMethodAsync. Each takes its handler from
 * ProvisionableDeviceMethods or ProvisionableDeviceAsyncMethods, falling back to this object when
 * a subclass implements the interface, then matches the method declaration id. RequestTickets
 * takes no inputs and returns a string array as its only output. SetRegistrarEndpoints takes an
 * ApplicationDescription array and returns only a status.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using NormeTra.UaBase;
using NormeTra.UaServer;

#endregion

namespace NormeTra.UaServer
{
    /// <summary>
	/// Stores an instance of the ProvisionableDeviceType ObjectType.
	/// </summary>
	[NormeTra.UaBase.UaTypeDefinitionAttribute(NodeId = 26871u, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class ProvisionableDeviceModel : BaseObjectModel, IMethodDispatcher
	{
        #region Private Members

		/// <summary>
		/// A plain bool, false unless it is set or copied from a template.
		/// </summary>
		private bool m_IsSingleton;
        #endregion

        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ProvisionableDeviceModel"/> class.
		/// </summary>
		public ProvisionableDeviceModel()
		:
			this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProvisionableDeviceModel"/> class.
		/// </summary>
		public ProvisionableDeviceModel(ProvisionableDeviceModel template, DummyArgument dummy = null)
		:
			base(template)
		{
			if (template != null)
			{
				IsSingleton = template.IsSingleton;

			}
		}
		#endregion

        #region Public Properties

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public bool IsSingleton
		{
			get
			{
				return m_IsSingleton;
			}

			set
			{
				SetField(ref m_IsSingleton, value, nameof(IsSingleton));
			}
		}
		#endregion
				#region Method Dispatching

		/// <remarks />
		public virtual CallMethodEventHandler GetMethodDispatcher(
			RequestContext	context,
			NodeId			objectId,
			NodeId			methodId)
		{
			// Returns the same handler for any ids; the method is chosen later by declaration id.
			return DispatchMethod;
		}
		
		/// <remarks />
		public virtual CallAsyncMethodEventHandler GetAsyncMethodDispatcher(
			RequestContext	context,
			NodeId			objectId,
			NodeId			methodId)
		{
			return DispatchMethodAsync;
		}
		
		/// <remarks />
		public virtual StatusCode DispatchMethod(
			RequestContext					context,
			MethodHandle					methodHandle,
			IList<Variant>					inputArguments,
			List<StatusCode>				inputArgumentResults,
			List<Variant>					outputArguments)
		{
			// get the implementation object that contains the methods associated with the object.
			IProvisionableDeviceMethods methods = ProvisionableDeviceMethods ??(this as IProvisionableDeviceMethods);

			// check if implementation has been provided.
			if (methods== null)
			{
				// object does not support methods.
				return StatusCodes.BadUserAccessDenied;
			}
			
			// RequestTickets takes no inputs, so inputArguments is never read on this path.
			if (methodHandle.MethodDeclarationId == MethodIds.ProvisionableDeviceType_RequestTickets)
			{
				StatusCode error  = methods.RequestTickets(
					context,
					this,
					out string[] tickets);

				// set output arguments.
				if (error.IsBad())
				{
					// A bad status returns before tickets is written, leaving outputArguments
					// untouched.
					return error;
				}

				// This is an index write, so the caller must size outputArguments with at least
				// one slot. An uncertain status also gets the tickets written.
				outputArguments[0] = new Variant(tickets);

				// return status.
				return error;
			}
			if (methodHandle.MethodDeclarationId == MethodIds.ProvisionableDeviceType_SetRegistrarEndpoints)
			{
				// Reads the first input as an ApplicationDescription array through GetValue, with
				// null passed as its second argument. Only the status comes back, so nothing is
				// written to the outputs.
				StatusCode error  = methods.SetRegistrarEndpoints(
					context,
					this,
					inputArguments[0].GetValue<ApplicationDescription[]>(null));

				// return status.
				return error;
			}

			// method not found.
			return StatusCodes.BadMethodInvalid;
		}
        /// <remarks />
        public IProvisionableDeviceMethods ProvisionableDeviceMethods { get; set; }
        /// <remarks />
        public IProvisionableDeviceAsyncMethods ProvisionableDeviceAsyncMethods { get; set; }
        /// <remarks />
        public virtual async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext					context,
			MethodHandle					methodHandle,
			IList<Variant>					inputArguments)
		{
			// get the implementation object that contains the methods associated with the object.
			IProvisionableDeviceAsyncMethods methods = ProvisionableDeviceAsyncMethods ??(this as IProvisionableDeviceAsyncMethods);

			// inputArgumentResults stays empty on every path. outputArguments is filled only by a
			// good RequestTickets result.
			StatusCodeCollection		inputArgumentResults  = new StatusCodeCollection();
			VariantCollection			outputArguments       = new VariantCollection();
			StatusCode					error                 = StatusCodes.Good;

			// check if implementation has been provided.
			if (methods== null)
			{
				// NodeManager has no impplementation for the method.
				error = StatusCodes.BadNotImplemented;
			}

			else if (methodHandle.MethodDeclarationId == MethodIds.ProvisionableDeviceType_RequestTickets)
			{
				RequestTicketsAsyncResult results = await methods.RequestTicketsAsync(
					context,
					this,
					context.CancellationToken)
					.ConfigureAwait(false);
				// The status comes from the result struct. Tickets are added only for a good
				// status, so an uncertain one yields no outputs, unlike the synchronous path.
				error = results.StatusCode;
				if (error.IsGood())
				{
					outputArguments.Add(new Variant(results.Tickets));
				}

			}

			else if (methodHandle.MethodDeclarationId == MethodIds.ProvisionableDeviceType_SetRegistrarEndpoints)
			{
				// Forwards the request's CancellationToken; the returned status is the only result
				// of this call.
				error = await methods.SetRegistrarEndpointsAsync(
					context,
					this,
					inputArguments[0].GetValue<ApplicationDescription[]>(null),
					context.CancellationToken)
					.ConfigureAwait(false);

			}

			else
			{
				// method not found.
				error = StatusCodes.BadMethodInvalid;
			}

			// A missing handler is reported as BadNotImplemented here, unlike BadUserAccessDenied
			// in DispatchMethod. An unknown id gives BadMethodInvalid on both paths.
			return new CallMethodResult()
			{
				StatusCode = error,
				InputArgumentResults = inputArgumentResults,
				OutputArguments = outputArguments
			};
		}
		
		/// <remarks />
		public struct RequestTicketsAsyncResult
		{
			/// <remarks />
			public StatusCode StatusCode;

			/// <remarks />
			public string[] Tickets;
		}
		#endregion

	}
}
