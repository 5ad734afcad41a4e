/*
 * Handles the methods of LogObjectType: read log records, synchronously; each returns its status
 * and hands its outputs back through out parameters.
 */
using System;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface ILogObjectMethods
    {
        StatusCode GetRecords(
            RequestContext context,
            LogObjectModel model,
            DateTime startTime,
            DateTime endTime,
            uint maxReturnRecords,
            ushort minimumSeverity,
            LogRecordMask requestMask,
            byte[] continuationPointIn,
            out LogRecordsDataType logRecords,
            out byte[] continuationPointOut);
    }
}
