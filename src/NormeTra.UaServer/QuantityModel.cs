/*
 * Holds the data of a measured quantity (annotations, conversion service, dimension, unit
 * container and symbol) and offers no client methods. Each stored value sits in a private field,
 * and its setter goes through SetField. The copy constructor fills all of them from a template.
 */
using NormeTra.UaBase;
using NormeTra.UaServer;

namespace NormeTra.UaServer
{
	#region QuantityModel Class
	/// <summary>
	/// A model for the QuantityType.
	/// </summary>
	[UaTypeDefinition(NodeId=32475, NamespaceUri="http://opcfoundation.org/UA/")]
	public class QuantityModel : BaseObjectModel
	{
		#region Constructors
		/// <summary>
		/// Initializes the type in its default state.
		/// </summary>
		public QuantityModel() : this(null, null)
		{
		}

		/// <summary>
		/// Initializes a new node using an existing node.
		/// </summary>
		/// <param name="template">The template.</param>
		/// <param name="dummy">A dummy parameter used to differentiate the copy constructor from the other constructors.</param>
		public QuantityModel(QuantityModel template, DummyArgument dummy = null) : base(template, null)
		{
			// Without a template, only ServerUnits gets an object; every other property stays
			// null.
			if (template == null)
			{
				ServerUnits = new BaseObjectModel();
				return;
			}

			#pragma warning disable CA2245
			if (template.Annotation != null)
			{
				// Array.Clone gives a new array holding the same elements, so replacing an entry
				// in one model's array does not affect the other.
				Annotation = template.Annotation.Clone() as AnnotationDataType[];
			}

			if (template.ConversionService != null)
			{
				ConversionService = template.ConversionService.Clone() as string;
			}

			// The as cast turns a Clone result of any other type into null rather than throwing.
			Dimension = template.Dimension == null ? null : template.Dimension.Clone() as QuantityDimension;
			// Unlike the other members, ServerUnits is built unconditionally, even when the
			// template's value is null.
			ServerUnits = new BaseObjectModel(template.ServerUnits);
			if (template.Symbol != null)
			{
				Symbol = template.Symbol.Clone() as LocalizedText;
			}
			#pragma warning restore CA2245
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// Backing fields for the properties routed through SetField. ServerUnits has none; it is
		/// an auto-property whose setter does not call SetField.
		/// </summary>
		private AnnotationDataType[] m_Annotation;
		private string m_ConversionService;
		private QuantityDimension m_Dimension;
		private LocalizedText m_Symbol;
		#endregion

		#region Public Properties
		/// <summary>
		/// A declaration for the Annotation.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public AnnotationDataType[] Annotation
		{
			get { return m_Annotation;  }

			set
			{
				this.SetField(ref m_Annotation, value, "Annotation");
			}
		}

		/// <summary>
		/// A declaration for the ConversionService.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public string ConversionService
		{
			get { return m_ConversionService;  }

			set
			{
				this.SetField(ref m_ConversionService, value, "ConversionService");
			}
		}

		/// <summary>
		/// A declaration for the Dimension.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public QuantityDimension Dimension
		{
			get { return m_Dimension;  }

			set
			{
				this.SetField(ref m_Dimension, value, "Dimension");
			}
		}

		/// <summary>
		/// A declaration for the ServerUnits.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public BaseObjectModel ServerUnits { get; set; }

		/// <summary>
		/// A declaration for the Symbol.
		/// </summary>
		[UaInstanceDeclaration(NamespaceUri = "http://opcfoundation.org/UA/")]
		public LocalizedText Symbol
		{
			get { return m_Symbol;  }

			set
			{
				this.SetField(ref m_Symbol, value, "Symbol");
			}
		}
		#endregion
	}
	#endregion
}
