/*
 * The base of the handles that collect the operations of one service call. ExpectedItemCount is the
 * number of operations the transaction is sized for.
 */
using System;

namespace NormeTra.UaServer
{
    public class TransactionHandle
    {
        public TransactionHandle(RequestContext context, TransactionType transactionType, Delegate callback, object callbackData)
        {
        }

        public uint ExpectedItemCount { get; set; }
    }
}
