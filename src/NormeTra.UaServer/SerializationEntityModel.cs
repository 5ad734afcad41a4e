/*
 * Models an entity whose serialization options and resulting serialized data are held as settable
 * properties. The options cover sub-element handling, custom metadata, included and excluded
 * reference types, dictionary reference, source timestamp, status and depth. Its single client
 * method, ConfigureSerialization, is forwarded to a handler. The flags and the depth are nullable,
 * so a model can leave any of them unset. The copy constructor duplicates every option from a
 * template. The dispatch methods route calls by declaration id to SerializationEntityMethods,
 * SerializationEntityAsyncMethods or a subclass implementing the matching interface.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NormeTra.UaBase;
using NormeTra.UaServer;

namespace NormeTra.UaServer
{
	#region SerializationEntityModel Class
	/// <summary>
	/// A model for the SerializationEntityType.
	/// </summary>
	[UaTypeDefinition(NodeId=19824, NamespaceUri="http://opcfoundation.org/UA/")]
	public class SerializationEntityModel : BaseObjectModel, IMethodDispatcher
	{
		#region Constructors
		/// <summary>
		/// Initializes the type in its default state.
		/// </summary>
		public SerializationEntityModel() : this(null, null)
		{
		}

		/// <summary>
		/// Initializes a new node using an existing node.
		/// </summary>
		/// <param name="template">The template.</param>
		/// <param name="dummy">A dummy parameter used to differentiate the copy constructor from the other constructors.</param>
		public SerializationEntityModel(SerializationEntityModel template, DummyArgument dummy = null) : base(template, null)
		{
			// A null template leaves every option and SerializedData null.
			if (template == null)
			{
				return;
			}

			#pragma warning disable CA2245
			if (template.ConsiderSubElementSerializationProperties != null)
			{
				// The nullable bool and ushort options hold values, not references, so they are
				// assigned directly without Clone; the other bool? options and SerializationDepth
				// follow the same rule.
				ConsiderSubElementSerializationProperties = template.ConsiderSubElementSerializationProperties;
			}

			if (template.CustomMetaDataProperties != null)
			{
				// Array.Clone makes a new array over the same KeyValuePair elements, so either
				// array's slots can be replaced without touching the other's.
				CustomMetaDataProperties = template.CustomMetaDataProperties.Clone() as KeyValuePair[];
			}

			if (template.CustomMetaDataRef != null)
			{
				// The Clone result is cast with as, so a Clone returning another type would leave
				// CustomMetaDataRef null.
				CustomMetaDataRef = template.CustomMetaDataRef.Clone() as NodeId;
			}

			if (template.ExcludeReferenceTypes != null)
			{
				// Reference-type lists are copied as new arrays holding the same NodeId elements;
				// IncludeReferenceTypes below follows the same rule.
				ExcludeReferenceTypes = template.ExcludeReferenceTypes.Clone() as NodeId[];
			}

			if (template.IncludeDictionaryReference != null)
			{
				IncludeDictionaryReference = template.IncludeDictionaryReference;
			}

			if (template.IncludeReferenceTypes != null)
			{
				IncludeReferenceTypes = template.IncludeReferenceTypes.Clone() as NodeId[];
			}

			if (template.IncludeSourceTimestamp != null)
			{
				IncludeSourceTimestamp = template.IncludeSourceTimestamp;
			}

			if (template.IncludeStatus != null)
			{
				IncludeStatus = template.IncludeStatus;
			}

			if (template.SerializationDepth != null)
			{
				SerializationDepth = template.SerializationDepth;
			}

			// SerializedData is assigned in both cases, null when the template has none, instead
			// of being guarded like the other members.
			SerializedData = template.SerializedData == null ? null : template.SerializedData.Clone() as ExtensionObject;
			#pragma warning restore CA2245
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// Backing fields for the properties below; all start null and change only through setters
		/// that call SetField.
		/// </summary>
		private bool? m_ConsiderSubElementSerializationProperties;
		private KeyValuePair[] m_CustomMetaDataProperties;
		private NodeId m_CustomMetaDataRef;
		private NodeId[] m_ExcludeReferenceTypes;
		private bool? m_IncludeDictionaryReference;
		private NodeId[] m_IncludeReferenceTypes;
		private bool? m_IncludeSourceTimestamp;
		private bool? m_IncludeStatus;
		private ushort? m_SerializationDepth;
		private ExtensionObject m_SerializedData;
		#endregion

		#region Public Properties
		/// <summary>
		/// A declaration for the ConsiderSubElementSerializationProperties.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public bool? ConsiderSubElementSerializationProperties
		{
			get { return m_ConsiderSubElementSerializationProperties;  }

			set
			{
				// Each setter hands the field by ref, together with the property name, to SetField
				// instead of assigning directly, so every option change passes through that one
				// helper.
				this.SetField(ref m_ConsiderSubElementSerializationProperties, value, "ConsiderSubElementSerializationProperties");
			}
		}

		/// <summary>
		/// A declaration for the CustomMetaDataProperties.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public KeyValuePair[] CustomMetaDataProperties
		{
			get { return m_CustomMetaDataProperties;  }

			set
			{
				this.SetField(ref m_CustomMetaDataProperties, value, "CustomMetaDataProperties");
			}
		}

		/// <summary>
		/// A declaration for the CustomMetaDataRef.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NodeId CustomMetaDataRef
		{
			get { return m_CustomMetaDataRef;  }

			set
			{
				this.SetField(ref m_CustomMetaDataRef, value, "CustomMetaDataRef");
			}
		}

		/// <summary>
		/// A declaration for the ExcludeReferenceTypes.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NodeId[] ExcludeReferenceTypes
		{
			get { return m_ExcludeReferenceTypes;  }

			set
			{
				this.SetField(ref m_ExcludeReferenceTypes, value, "ExcludeReferenceTypes");
			}
		}

		/// <summary>
		/// A declaration for the IncludeDictionaryReference.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public bool? IncludeDictionaryReference
		{
			get { return m_IncludeDictionaryReference;  }

			set
			{
				this.SetField(ref m_IncludeDictionaryReference, value, "IncludeDictionaryReference");
			}
		}

		/// <summary>
		/// A declaration for the IncludeReferenceTypes.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public NodeId[] IncludeReferenceTypes
		{
			get { return m_IncludeReferenceTypes;  }

			set
			{
				this.SetField(ref m_IncludeReferenceTypes, value, "IncludeReferenceTypes");
			}
		}

		/// <summary>
		/// A declaration for the IncludeSourceTimestamp.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public bool? IncludeSourceTimestamp
		{
			get { return m_IncludeSourceTimestamp;  }

			set
			{
				this.SetField(ref m_IncludeSourceTimestamp, value, "IncludeSourceTimestamp");
			}
		}

		/// <summary>
		/// A declaration for the IncludeStatus.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public bool? IncludeStatus
		{
			get { return m_IncludeStatus;  }

			set
			{
				this.SetField(ref m_IncludeStatus, value, "IncludeStatus");
			}
		}

		/// <summary>
		/// A declaration for the SerializationDepth.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public ushort? SerializationDepth
		{
			get { return m_SerializationDepth;  }

			set
			{
				// SerializationDepth is a ushort?, so when set it ranges from 0 to 65535.
				this.SetField(ref m_SerializationDepth, value, "SerializationDepth");
			}
		}

		/// <summary>
		/// A declaration for the SerializedData.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public ExtensionObject SerializedData
		{
			get { return m_SerializedData;  }

			set
			{
				this.SetField(ref m_SerializedData, value, "SerializedData");
			}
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
			// The object and method ids are not examined; ConfigureSerialization is selected later
			// by declaration id.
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
			// The assigned handler wins over the model itself; with neither, the call is refused
			// with BadUserAccessDenied before any input is read.
			ISerializationEntityMethods instance = SerializationEntityMethods ?? this as ISerializationEntityMethods;

			// check implementation.
			if (instance == null)
			{
				return StatusCodes.BadUserAccessDenied;
			}

			// dispatch method.
			// ConfigureSerialization
			if (methodHandle.MethodDeclarationId == MethodIds.SerializationEntityType_ConfigureSerialization)
			{
				int[] outResults;
				// The first input is read as a KeyValuePair[], with the typed null argument giving
				// GetValue its target type; the handler's int array comes back through outResults.
				StatusCode statusCode = instance.ConfigureSerialization(context, this, inputArguments[0].GetValue((KeyValuePair[])null), out outResults);
				// Outputs are written unless the status is Bad, so an Uncertain result still
				// returns the array; the indexer requires outputArguments to be pre-sized with one
				// slot.
				if (!statusCode.IsBad())
				{
					// The cast to IEnumerable<int> decides which Variant constructor overload gets
					// the array.
					outputArguments[0] = new Variant((IEnumerable<int>)outResults);
				}
				return statusCode;
			}
			return StatusCodes.BadMethodInvalid;
		}


		/// <summary>
		/// Provides methods that can be used to dispatch method calls.
		/// </summary>
		public ISerializationEntityMethods SerializationEntityMethods { get; set; }

		/// <summary>
		/// Provides methods that can be used to dispatch method calls asynchronously.
		/// </summary>
		public ISerializationEntityAsyncMethods SerializationEntityAsyncMethods { get; set; }

		/// <summary>
		/// Dispatches the asynchronous method invocation.
		/// </summary>
		public virtual async Task<CallMethodResult> DispatchMethodAsync(
			RequestContext context,
			MethodHandle methodHandle,
			IList<Variant> inputArguments)
		{
			// A missing async handler is reported as BadNotImplemented, not BadUserAccessDenied as
			// in the synchronous path.
			var instance = SerializationEntityAsyncMethods ?? this as ISerializationEntityAsyncMethods;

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
			// ConfigureSerialization
			else if (methodHandle.MethodDeclarationId == MethodIds.SerializationEntityType_ConfigureSerialization)
			{
				var args = await instance.ConfigureSerializationAsync(context, this, inputArguments[0].GetValue((KeyValuePair[])null), context.CancellationToken).ConfigureAwait(false);
				statusCode = args.StatusCode;

				// Only a Good status adds the results array, so an Uncertain outcome returns an
				// empty output list here while the synchronous path would still write it.
				if (statusCode.IsGood())
				{
					outputArguments.Add(new Variant((IEnumerable<int>)args.Results));
				}
			}
			else
			{
				// Any other declaration id yields BadMethodInvalid and empty outputs.
				statusCode = StatusCodes.BadMethodInvalid;
			}

			// return results.
			return new CallMethodResult { StatusCode = statusCode, InputArgumentResults = inputArgumentResults, OutputArguments = outputArguments };
		}

		/// <summary>
		/// Stores the result for a call to ConfigureSerializationAsync().
		/// </summary>
		public struct ConfigureSerializationAsyncResult
		{
			/// <summary>
			/// The overall status code for the operation.
			/// </summary>
			public StatusCode StatusCode;

			/// <summary>
			/// The results for each configured property.
			/// </summary>
			public int[] Results;
		}
		#endregion
	}
	#endregion
}
