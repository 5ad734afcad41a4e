/*
 * Collects the method handles and their input arguments for one call transaction. The base
 * transaction is created with TransactionType.Call. Both lists are created only on first access,
 * with ExpectedItemCount as their starting capacity.
 */
namespace NormeTra.UaServer
{
    using System;
    using System.Collections.Generic;
    using System.Web;

    using NormeTra.UaBase;

    /// <summary>
    /// Stores data about call transactions.
    /// </summary>
    public class CallTransactionHandle : TransactionHandle
    {
        /// <summary>
        /// Creates an initializes a new instance.
        /// </summary>
        /// <param name="context">The call context.</param>
        /// <param name="callback">The callback to report operation results.</param>
        /// <param name="callbackData">The callback handle.</param>
        public CallTransactionHandle(
            RequestContext context,
            System.Delegate callback,
            object callbackData)
        : 
            base(
                context,
                TransactionType.Call,
                callback,
                callbackData)
        {
            // 10 is only the starting capacity of the two lists, which grow past it as needed;
            // changing ExpectedItemCount after a list exists no longer affects that list.
            this.ExpectedItemCount = 10;
        }

        /// <summary>
        /// Gets a value indicating whether the transaction has method handles.
        /// </summary>
        /// <value><c>true</c> if this instance has items; otherwise, <c>false</c>.</value>
        public bool HasItems
        {
            get
            {
                // Reads the backing field, so asking whether there are items never creates the
                // list.
                return m_methodHandles != null
                    && m_methodHandles.Count > 0;
            }
        }

        /// <summary>
        /// Gets the method handles to be invoked.
        /// </summary>
        public List<MethodOperationHandle> MethodHandles
        {
            get
            {
                if (m_methodHandles == null)
                {
                    // Created on first access, so a transaction that never adds a method allocates
                    // no list.
                    m_methodHandles = new List<MethodOperationHandle>((int)ExpectedItemCount);
                }

                return m_methodHandles;
            }
        }

        /// <summary>
        /// Gets the input arguments of the methods to be invoked.
        /// </summary>
        public List<IList<Variant>> InputArguments
        {
            get
            {
                if (m_inputArguments == null)
                {
                    // Created on first access like MethodHandles, with the same starting capacity.
                    m_inputArguments = new List<IList<Variant>>((int)ExpectedItemCount);
                }

                return m_inputArguments;
            }
        }

        #region Private Fields
        private List<MethodOperationHandle> m_methodHandles;
        private List<IList<Variant>> m_inputArguments;
        #endregion
    }
}
