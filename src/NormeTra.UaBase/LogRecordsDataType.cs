/*
 * The records that a log object returns.
 */
namespace NormeTra.UaBase
{
    public class LogRecordsDataType
    {
        public LogRecord[] LogRecordArray { get; set; }
    }
}
