/*
 * The base of the handles that collect the operations of one service call, with the callback that
 * reports their completion. ExpectedItemCount is the number of operations the transaction is sized
 * for.
 */
using System;

namespace NormeTra.UaServer
{
    public class TransactionHandle
    {
        public TransactionHandle(RequestContext context, TransactionType transactionType, Delegate callback, object callbackData)
        {
            Context = context;
            TransactionType = transactionType;
            Callback = callback;
            CallbackData = callbackData;
        }

        public RequestContext Context { get; }

        public TransactionType TransactionType { get; }

        public Delegate Callback { get; }

        public object CallbackData { get; }

        public uint ExpectedItemCount { get; set; }
    }
}
