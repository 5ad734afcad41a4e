/*
 * A short tour of the server library: a server with a node manager, an analog item copied from a
 * template, a log object whose GetRecords call reaches a handler, an alarm event that carries only
 * the fields a filter selects, and a browse filter that accepts a subtype.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NormeTra.UaBase;
using NormeTra.UaServer;

namespace NormeTra.Example
{
    public static class Program
    {
        public static void Main()
        {
            var server = new ServerManager();
            var nodeManager = new BaseNodeManager(server);
            // The index that Append returned is kept in plant and qualifies the alarm's NodeIds
            // below, so they print as "ns=<plant>;s=Boiler" rather than falling into namespace 0.
            ushort plant = server.NamespaceUris.Append("urn:normetra:example");
            server.Start();
            Console.WriteLine($"Server running: {server.IsRunning}");

            // An analog item copied from a template.
            var template = new AnalogItemModel
            {
                Definition = "Boiler temperature",
                EngineeringUnits = new EUInformation { DisplayName = new LocalizedText("°C") },
                EURange = new Range { Low = 0, High = 120 },
                Value = 21.5
            };
            // The line below reads every value from the copy and none from the template, so its
            // output shows what this constructor carried over.
            var temperature = new AnalogItemModel(template);
            Console.WriteLine($"Analog item: {temperature.Definition} = {temperature.Value} {temperature.EngineeringUnits.DisplayName}, range {temperature.EURange.Low}..{temperature.EURange.High}");

            // A log object whose GetRecords call is dispatched to a handler.
            var log = new LogObjectModel { LogObjectMethods = new BoilerLog() };
            // The code after the call reads slot 0 as the record set and slot 1 as the
            // continuation point, so the list has to hold two entries before the dispatcher fills
            // them.
            var outputs = new List<Variant> { Variant.Null, Variant.Null };
            // GetMethodDispatcher returns a delegate that is called at once. The inputs line up
            // with the parameters of BoilerLog.GetRecords: start an hour ago, end now, at most 10
            // records, minimum severity 1, mask SourceName, and no continuation point.
            StatusCode status = log.GetMethodDispatcher(server.DefaultRequestContext, null, null)(
                server.DefaultRequestContext,
                new MethodHandle { MethodDeclarationId = MethodIds.LogObjectType_GetRecords },
                new List<Variant> { new Variant(DateTime.UtcNow.AddHours(-1)), new Variant(DateTime.UtcNow), new Variant(10u), new Variant((ushort)1), new Variant(LogRecordMask.SourceName), Variant.Null },
                new List<StatusCode>(),
                outputs);
            // This cast throws if slot 0 holds anything other than a LogRecordsDataType.
            var records = (LogRecordsDataType)outputs[0].Value;
            // With minimum severity 1 and a cap of 10, BoilerLog keeps both of its records
            // (severities 100 and 700). It also returns a null continuation point, so the expected
            // output is two records and "none".
            Console.WriteLine($"GetRecords: status {status}, {records.LogRecordArray.Length} records, continuation point {(outputs[1].IsNull ? "none" : "set")}");
            foreach (LogRecord record in records.LogRecordArray)
            {
                Console.WriteLine($"  [{record.Severity}] {record.SourceName}: {record.Message}");
            }

            // An alarm event built for a filter that selects a few fields.
            SimpleAttributeOperand[] clauses = new[] { "SourceName", "Message", "Severity", "NormalState" }
                .Select(name => new SimpleAttributeOperand { AttributeId = Attributes.Value, BrowsePath = new[] { new QualifiedName(name) } })
                .ToArray();
            // The select clauses name fields by plain browse names in namespace 0, and the
            // server's namespace table is passed along for resolving names.
            var filter = new FilterManager(new EventFilter { SelectClauses = clauses }, server.NamespaceUris);
            // The fields set here are the four that the clauses select. Severity High casts to
            // 900.
            var alarm = new OffNormalAlarmModel
            {
                SourceNode = new NodeId("Boiler", plant),
                SourceName = "Boiler",
                Message = new LocalizedText("Temperature off normal"),
                Severity = (ushort)EventSeverity.High,
                NormalState = new NodeId("Boiler.Normal", plant)
            };
            // The Operator role gets Browse (1) or ReceiveEvents (2048), which is 2049. The line
            // after CreateEvent reads this set back from the event.
            alarm.SetRolePermissions(
                new RolePermissionTypeCollection { new RolePermissionType { RoleId = ObjectIds.WellKnownRole_Operator, Permissions = PermissionType.Browse | PermissionType.ReceiveEvents } },
                nodeManager);
            GenericEvent e = alarm.CreateEvent(filter, true);
            Console.WriteLine($"Alarm event for operators: {e.RolePermissions.GetPermissions(ObjectIds.WellKnownRole_Operator)}");
            foreach (SimpleAttributeOperand clause in clauses)
            {
                // Each clause has one path element in namespace 0, so QualifiedName.ToString
                // prints it as the bare name, for example "Severity".
                Console.WriteLine($"  {clause.BrowsePath[0]} = {e.Get(clause)}");
            }
            // Time is not among the select clauses, so this line shows whether the event still
            // carries it.
            Console.WriteLine($"  Time selected: {!e.Get("Time").IsNull}");

            // A browse filter that accepts a subtype through the server's type table.
            bool selected = BrowseHandle.IsReferenceSelected(
                server.DefaultRequestContext,
                ReferenceTypeIds.HasProperty,
                false,
                new BrowseDescription { BrowseDirection = BrowseDirection.Forward, ReferenceTypeId = ReferenceTypeIds.HierarchicalReferences, IncludeSubtypes = true });
            // The result depends on how the server's type table relates HasProperty (46) to
            // HierarchicalReferences (33); the two ids alone say nothing about it.
            Console.WriteLine($"HasProperty selected by a browse for HierarchicalReferences with subtypes: {selected}");

            server.Stop();
        }

        /// <summary>
        /// BoilerLog returns a fixed pair of records. It uses the time range only as their
        /// timestamps and ignores the mask and the incoming continuation point.
        /// </summary>
        private class BoilerLog : ILogObjectMethods
        {
            public StatusCode GetRecords(RequestContext context, LogObjectModel model, DateTime startTime, DateTime endTime, uint maxReturnRecords, ushort minimumSeverity, LogRecordMask requestMask, byte[] continuationPointIn, out LogRecordsDataType logRecords, out byte[] continuationPointOut)
            {
                // Severity is filtered first and the count cap applied second. With
                // minimumSeverity 500 only the 700 record remains. With maxReturnRecords 0 the
                // array is empty.
                logRecords = new LogRecordsDataType
                {
                    LogRecordArray = new[]
                    {
                        new LogRecord { Time = startTime, Severity = 100, SourceName = "Boiler", Message = new LocalizedText("Burner started") },
                        new LogRecord { Time = endTime, Severity = 700, SourceName = "Boiler", Message = new LocalizedText("Temperature high") }
                    }.Where(record => record.Severity >= minimumSeverity).Take((int)maxReturnRecords).ToArray()
                };
                // A null continuation point means everything came back in this one reply.
                continuationPointOut = null;
                // The status is Good even when the filter leaves no records.
                return StatusCodes.Good;
            }
        }
    }
}
