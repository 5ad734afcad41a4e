/*
 * One record of a log object.
 */
using System;

namespace NormeTra.UaBase
{
    /// <summary>
    /// The fields are independent and none is required. BoilerLog leaves EventType and SourceNode
    /// null, so readers must allow null there.
    /// </summary>
    public class LogRecord
    {
        public DateTime Time { get; set; }

        /// <summary>
        /// Severity uses the same ushort scale as EventSeverity.
        /// </summary>
        public ushort Severity { get; set; }

        public NodeId EventType { get; set; }

        public NodeId SourceNode { get; set; }

        public string SourceName { get; set; }

        public LocalizedText Message { get; set; }
    }
}
