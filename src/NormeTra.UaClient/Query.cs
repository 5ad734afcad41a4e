using System.Collections.Generic;
using NormeTra.UaBase;

namespace NormeTra.UaClient
{
	/// <summary>
	/// The result of a <see cref="Session.QueryFirst"/> call.
	/// </summary>
	public class QueryResult
	{
		/// <summary>
		/// The list of returned QueryDataSets.
		/// </summary>
		public List<QueryDataSet> QueryDataSets { get; set; }

		/// <summary>
		/// The continuation point if not all data could be returned.
		/// </summary>
		public byte[] ContinuationPoint { get; set; }

		/// <summary>
		/// In case of BadViewParameterMismatch error, a validation result is returned.
		/// </summary>
		public QueryValidationResult ValidationResult { get; set; }
	}

	/// <summary>
	/// The result of a <see cref="Session.QueryNext"/> call.
	/// </summary>
	public class QueryNextResult
	{
		/// <summary>
		/// The list of returned QueryDataSets.
		/// </summary>
		public List<QueryDataSet> QueryDataSets { get; set; }

		/// <summary>
		/// The continuation point if not all data could be returned.
		/// </summary>
		public byte[] ContinuationPoint { get; set; }
	}
}
