/*
 * Handles the methods of LogObjectType: read log records, asynchronously; each returns a task of
 * its status, or of a result that carries the status and the outputs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface ILogObjectAsyncMethods
    {
        Task<LogObjectModel.GetRecordsAsyncResult> GetRecordsAsync(
            RequestContext context,
            LogObjectModel model,
            DateTime startTime,
            DateTime endTime,
            uint maxReturnRecords,
            ushort minimumSeverity,
            LogRecordMask requestMask,
            byte[] continuationPointIn,
            CancellationToken cancellationToken);
    }
}
