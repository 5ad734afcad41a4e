/*
 * Models a log object that exposes three optional retention limits and answers GetRecords calls
 * through a pluggable handler. The server obtains a dispatcher from GetMethodDispatcher or
 * GetAsyncMethodDispatcher; both ignore the ids passed in and return this object's DispatchMethod
 * or DispatchMethodAsync. Each dispatcher picks a handler: the LogObjectMethods or
 * LogObjectAsyncMethods property, or else this object itself if a subclass implements the
 * interface. It then matches the method declaration id, unpacks six positional inputs and packs
 * the two outputs. A missing handler is reported differently on the two paths: BadUserAccessDenied
 * when synchronous, BadNotImplemented when asynchronous.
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
	/// Stores an instance of the LogType ObjectType.
	/// </summary>
	[NormeTra.UaBase.UaTypeDefinitionAttribute(NodeId = 19352u, NamespaceUri = "http://opcfoundation.org/UA/")]
	public class LogObjectModel : BaseObjectModel, IMethodDispatcher
	{
        #region Private Members

		/// <summary>
		/// Nullable limits, where null means unset. The template copy assigns each one only when
		/// the template holds a value.
		/// </summary>
		private uint? m_MaxRecords;
		private double? m_MaxStorageDuration;
		private ushort? m_MinimumSeverity;
        #endregion

        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="LogObjectModel"/> class.
		/// </summary>
		public LogObjectModel()
		:
			this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LogObjectModel"/> class.
		/// </summary>
		public LogObjectModel(LogObjectModel template, DummyArgument dummy = null)
		:
			base(template)
		{
			// With a null template all three limits stay null.
			if (template != null)
			{
				if (template.MaxRecords != null)
				{
					MaxRecords = template.MaxRecords.Value;
				}

				if (template.MaxStorageDuration != null)
				{
					MaxStorageDuration = template.MaxStorageDuration.Value;
				}

				if (template.MinimumSeverity != null)
				{
					MinimumSeverity = template.MinimumSeverity.Value;
				}

			}
		}
		#endregion

        #region Public Properties

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public uint? MaxRecords
		{
			get
			{
				return m_MaxRecords;
			}

			set
			{
				SetField(ref m_MaxRecords, value, nameof(MaxRecords));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public double? MaxStorageDuration
		{
			get
			{
				return m_MaxStorageDuration;
			}

			set
			{
				SetField(ref m_MaxStorageDuration, value, nameof(MaxStorageDuration));
			}
		}

		/// <remarks />
		/// <exclude />
		[NormeTra.UaBase.UaInstanceDeclarationAttribute(NamespaceUri = "http://opcfoundation.org/UA/")]
		public ushort? MinimumSeverity
		{
			get
			{
				return m_MinimumSeverity;
			}

			set
			{
				SetField(ref m_MinimumSeverity, value, nameof(MinimumSeverity));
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
			// Returns the same handler for every objectId and methodId. The actual method is
			// chosen inside DispatchMethod by its declaration id.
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
			ILogObjectMethods methods = LogObjectMethods ??(this as ILogObjectMethods);

			// check if implementation has been provided.
			if (methods== null)
			{
				// object does not support methods.
				return StatusCodes.BadUserAccessDenied;
			}
			
			// Only GetRecords is handled; any other declaration id falls through to
			// BadMethodInvalid. Inputs are read by position with no count check, so inputArguments
			// must hold at least six entries: two DateTimes, a UInt32, a UInt16, a LogRecordMask
			// and a ByteString.
			if (methodHandle.MethodDeclarationId == MethodIds.LogObjectType_GetRecords)
			{
				StatusCode error  = methods.GetRecords(
					context,
					this,
					inputArguments[0].ToDateTime(),
					inputArguments[1].ToDateTime(),
					inputArguments[2].ToUInt32(),
					inputArguments[3].ToUInt16(),
					inputArguments[4].GetValue<LogRecordMask>(default(LogRecordMask)),
					inputArguments[5].ToByteString(),
					out LogRecordsDataType results,
					out byte[] continuationPointOut);

				// set output arguments.
				if (error.IsBad())
				{
					// On a bad status the method returns before writing outputs, so
					// outputArguments keeps whatever it already held.
					return error;
				}

				// Outputs are written by index, so the caller must supply outputArguments with at
				// least two slots. A status that is neither good nor bad (uncertain) also reaches
				// this point and returns with both outputs filled.
				outputArguments[0] = new Variant(results);
				outputArguments[1] = new Variant(continuationPointOut);

				// return status.
				return error;
			}

			// method not found.
			return StatusCodes.BadMethodInvalid;
		}
        /// <remarks />
        public ILogObjectMethods LogObjectMethods { get; set; }
        /// <remarks />
        public ILogObjectAsyncMethods LogObjectAsyncMethods { get; set; }
        /// <remarks />
        public virtual async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext					context,
			MethodHandle					methodHandle,
			IList<Variant>					inputArguments)
		{
			// get the implementation object that contains the methods associated with the object.
			ILogObjectAsyncMethods methods = LogObjectAsyncMethods ??(this as ILogObjectAsyncMethods);

			// inputArgumentResults stays empty on every path; no per-argument results are
			// produced.
			StatusCodeCollection		inputArgumentResults  = new StatusCodeCollection();
			VariantCollection			outputArguments       = new VariantCollection();
			StatusCode					error                 = StatusCodes.Good;

			// check if implementation has been provided.
			if (methods== null)
			{
				// NodeManager has no impplementation for the method.
				error = StatusCodes.BadNotImplemented;
			}

			else if (methodHandle.MethodDeclarationId == MethodIds.LogObjectType_GetRecords)
			{
				// The request's CancellationToken is forwarded so the handler can stop early. The
				// continuation only touches locals, so it need not resume on the captured context.
				GetRecordsAsyncResult results = await methods.GetRecordsAsync(
					context,
					this,
					inputArguments[0].ToDateTime(),
					inputArguments[1].ToDateTime(),
					inputArguments[2].ToUInt32(),
					inputArguments[3].ToUInt16(),
					inputArguments[4].GetValue<LogRecordMask>(default(LogRecordMask)),
					inputArguments[5].ToByteString(),
					context.CancellationToken)
					.ConfigureAwait(false);
				error = results.StatusCode;
				// Unlike the synchronous path, outputs are added only for a good status, so an
				// uncertain status returns with no outputs. Add appends, which puts Results at
				// index 0 and ContinuationPointOut at index 1.
				if (error.IsGood())
				{
					outputArguments.Add(new Variant(results.Results));
					outputArguments.Add(new Variant(results.ContinuationPointOut));
				}

			}

			else
			{
				// method not found.
				error = StatusCodes.BadMethodInvalid;
			}

			// Every branch ends here with a result object. A missing handler or an unknown method
			// is reported in StatusCode rather than thrown.
			return new CallMethodResult()
			{
				StatusCode = error,
				InputArgumentResults = inputArgumentResults,
				OutputArguments = outputArguments
			};
		}
		
		/// <remarks />
		public struct GetRecordsAsyncResult
		{
			/// <remarks />
			public StatusCode StatusCode;

			/// <remarks />
			public LogRecordsDataType Results;
			/// <remarks />
			public byte[] ContinuationPointOut;
		}
		#endregion

	}
}
