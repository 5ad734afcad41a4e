/*
 * Models a priority mapping table that holds an array of entries and routes
 * AddPriorityMappingEntry and DeletePriorityMappingEntry calls to a pluggable handler.
 * GetMethodDispatcher and GetAsyncMethodDispatcher return this object's DispatchMethod and
 * DispatchMethodAsync whatever ids are passed. Each dispatcher takes its handler from the matching
 * property, or from this object when a subclass implements the interface. It then compares the
 * method declaration id and unpacks the inputs by position. Neither method has output arguments,
 * so only the handler's status code is passed back.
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
	/// Stores an instance of the PriorityMappingTableType ObjectType.
	/// </summary>
	[NormeTra.UaBase.UaTypeDefinitionAttribute(NodeId = 25227u, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class PriorityMappingTableModel : BaseObjectModel, IMethodDispatcher
	{
        #region Private Members

		/// <summary>
		/// The array is held by reference; the getter returns the same instance that SetField
		/// stored.
		/// </summary>
		private NormeTra.UaBase.PriorityMappingEntryType[] m_PriorityMapppingEntries;
        #endregion

        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PriorityMappingTableModel"/> class.
		/// </summary>
		public PriorityMappingTableModel()
		:
			this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PriorityMappingTableModel"/> class.
		/// </summary>
		public PriorityMappingTableModel(PriorityMappingTableModel template, DummyArgument dummy = null)
		:
			base(template)
		{
			if (template != null)
			{
				// This is a shallow copy: the new array is separate, but each
				// PriorityMappingEntryType element is shared with the template.
				PriorityMapppingEntries = template.PriorityMapppingEntries ==
					null ? null : template.PriorityMapppingEntries.Clone() as NormeTra.UaBase.PriorityMappingEntryType[];
			}
		}
		#endregion

        #region Public Properties

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NormeTra.UaBase.PriorityMappingEntryType[] PriorityMapppingEntries
		{
			get
			{
				return m_PriorityMapppingEntries;
			}

			set
			{
				SetField(ref m_PriorityMapppingEntries, value, nameof(PriorityMapppingEntries));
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
			// Returns the same handler for any ids; the actual method is selected inside
			// DispatchMethod.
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
			IPriorityMappingTableMethods methods = PriorityMappingTableMethods ??(this as IPriorityMappingTableMethods);

			// check if implementation has been provided.
			if (methods== null)
			{
				// object does not support methods.
				return StatusCodes.BadUserAccessDenied;
			}
			
			// Add takes two strings, a byte and a UInt32 by position, so inputArguments needs at
			// least four entries. The handler's status is returned unchanged, whether good or bad.
			if (methodHandle.MethodDeclarationId == MethodIds.PriorityMappingTableType_AddPriorityMappingEntry)
			{
				// A null Variant becomes a null string instead of being passed to ToString, so the
				// handler must accept null for either string argument.
				StatusCode error  = methods.AddPriorityMappingEntry(
					context,
					this,
					inputArguments[0].IsNull ? null : inputArguments[0].ToString(),
					inputArguments[1].IsNull ? null : inputArguments[1].ToString(),
					inputArguments[2].ToByte(),
					inputArguments[3].ToUInt32());

				// return status.
				return error;
			}
			// This is reached only when the id is not Add. Delete reads just the first two string
			// arguments, with the same null mapping.
			if (methodHandle.MethodDeclarationId == MethodIds.PriorityMappingTableType_DeletePriorityMappingEntry)
			{
				StatusCode error  = methods.DeletePriorityMappingEntry(
					context,
					this,
					inputArguments[0].IsNull ? null : inputArguments[0].ToString(),
					inputArguments[1].IsNull ? null : inputArguments[1].ToString());

				// return status.
				return error;
			}

			// method not found.
			return StatusCodes.BadMethodInvalid;
		}
        /// <remarks />
        public IPriorityMappingTableMethods PriorityMappingTableMethods { get; set; }
        /// <remarks />
        public IPriorityMappingTableAsyncMethods PriorityMappingTableAsyncMethods { get; set; }
        /// <remarks />
        public virtual async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext					context,
			MethodHandle					methodHandle,
			IList<Variant>					inputArguments)
		{
			// get the implementation object that contains the methods associated with the object.
			IPriorityMappingTableAsyncMethods methods = PriorityMappingTableAsyncMethods ??(this as IPriorityMappingTableAsyncMethods);

			// Both collections stay empty on every path, since neither method here produces
			// per-argument results or outputs.
			StatusCodeCollection		inputArgumentResults  = new StatusCodeCollection();
			VariantCollection			outputArguments       = new VariantCollection();
			StatusCode					error                 = StatusCodes.Good;

			// check if implementation has been provided.
			if (methods== null)
			{
				// NodeManager has no impplementation for the method.
				error = StatusCodes.BadNotImplemented;
			}

			else if (methodHandle.MethodDeclarationId == MethodIds.PriorityMappingTableType_AddPriorityMappingEntry)
			{
				// The handler's awaited status replaces the initial Good. The request's
				// CancellationToken is forwarded so the handler can observe cancellation.
				error = await methods.AddPriorityMappingEntryAsync(
					context,
					this,
					inputArguments[0].IsNull ? null : inputArguments[0].ToString(),
					inputArguments[1].IsNull ? null : inputArguments[1].ToString(),
					inputArguments[2].ToByte(),
					inputArguments[3].ToUInt32(),
					context.CancellationToken)
					.ConfigureAwait(false);

			}

			else if (methodHandle.MethodDeclarationId == MethodIds.PriorityMappingTableType_DeletePriorityMappingEntry)
			{
				// Delete is handled the same way, with only the two string inputs and the
				// cancellation token.
				error = await methods.DeletePriorityMappingEntryAsync(
					context,
					this,
					inputArguments[0].IsNull ? null : inputArguments[0].ToString(),
					inputArguments[1].IsNull ? null : inputArguments[1].ToString(),
					context.CancellationToken)
					.ConfigureAwait(false);

			}

			else
			{
				// method not found.
				error = StatusCodes.BadMethodInvalid;
			}

			// A missing handler is reported as BadNotImplemented here, whereas DispatchMethod
			// returns BadUserAccessDenied for the same case.
			return new CallMethodResult()
			{
				StatusCode = error,
				InputArgumentResults = inputArgumentResults,
				OutputArguments = outputArguments
			};
		}

		#endregion

	}
}
