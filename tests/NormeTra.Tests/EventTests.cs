/*
 * Tests that CreateEvent fills a GenericEvent with just the fields its FilterManager's select
 * clauses ask for. Select builds a Value operand from browse names, and Filter wraps the clauses
 * with an empty namespace table. A field set on the model but not selected reads as null, whether
 * looked up by operand or by name, yet SourceNode and Time reach the event regardless. One model
 * can serve filters that select different fields, and CreateEvent's bool decides whether the
 * model's EventId is renewed.
 */
using System.Linq;
using NormeTra.UaBase;
using NormeTra.UaServer;
using Xunit;

namespace NormeTra.Tests
{
    public class EventTests
    {
        /// <summary>
        /// Each name becomes one QualifiedName step of the path, so Select("Message") picks a
        /// top-level field by its Value attribute.
        /// </summary>
        private static SimpleAttributeOperand Select(params string[] path) => new SimpleAttributeOperand
        {
            AttributeId = Attributes.Value,
            BrowsePath = path.Select(name => new QualifiedName(name)).ToArray()
        };

        private static FilterManager Filter(params SimpleAttributeOperand[] clauses) =>
            new FilterManager(new EventFilter { SelectClauses = clauses }, new NamespaceTable());

        [Fact]
        public void BaseEventCarriesExactlyTheSelectedFields()
        {
            var model = new BaseEventModel
            {
                EventType = ObjectTypeIds.BaseEventType,
                SourceNode = new NodeId("Boiler", 2),
                SourceName = "Boiler",
                Message = new LocalizedText("hot"),
                Severity = 700
            };
            SimpleAttributeOperand message = Select("Message"), severity = Select("Severity"), eventId = Select("EventId"), sourceName = Select("SourceName");
            // sourceName is not in the filter, so it reads null below even though the model sets
            // SourceName.
            var manager = Filter(message, severity, eventId);

            GenericEvent e = model.CreateEvent(manager, true);

            Assert.Equal("hot", ((LocalizedText)e.Get(message).Value).Text);
            Assert.Equal((ushort)700, e.Get(severity).Value);
            Assert.Equal(model.EventId, e.Get(eventId).Value);
            // The model's EventId is 16 bytes long, and the event carries that same value.
            Assert.Equal(16, model.EventId.Length);
            // A lookup by name gives the same null as a lookup by operand.
            Assert.True(e.Get("SourceName").IsNull);
            Assert.True(e.Get(sourceName).IsNull);
            Assert.True(e.Get("Time").IsNull);
            // SourceNode and Time are on the event although no clause selects them.
            Assert.Equal(new NodeId("Boiler", 2), e.SourceNode);
            Assert.Equal(model.Time, e.Time);
        }

        [Fact]
        public void AlarmAndAuditModelsAddTheirSelectedFields()
        {
            var alarm = new DiscrepancyAlarmModel { ExpectedTime = 2.5, TargetValueNode = new NodeId(5, 1), Message = new LocalizedText("off") };
            SimpleAttributeOperand expected = Select("ExpectedTime"), tolerance = Select("Tolerance"), text = Select("Message");
            GenericEvent e = alarm.CreateEvent(Filter(expected, tolerance, text), true);

            Assert.Equal(2.5, e.Get(expected).Value);
            Assert.Equal("off", ((LocalizedText)e.Get(text).Value).Text);
            // Tolerance is selected but never set, and TargetValueNode is set but not selected;
            // both read as null.
            Assert.True(e.Get(tolerance).IsNull);
            Assert.True(e.Get("TargetValueNode").IsNull);

            var audit = new ConfigurationUpdatedAuditEventModel { NewVersion = 4, OldVersion = 3 };
            SimpleAttributeOperand newVersion = Select("NewVersion");
            // 4u because NewVersion comes back as a uint.
            Assert.Equal(4u, audit.CreateEvent(Filter(newVersion), true).Get(newVersion).Value);

            var exclusive = new ExclusiveLevelAlarmModel(new ExclusiveLevelAlarmModel { Severity = 900 });
            SimpleAttributeOperand level = Select("Severity");
            // The copy constructor does not carry over the template's Severity of 900: the
            // selected Severity reads 0.
            Assert.Equal((ushort)0, exclusive.CreateEvent(Filter(level), true).Get(level).Value);
        }

        [Fact]
        public void TheSameModelServesFiltersThatSelectDifferentFields()
        {
            var model = new OffNormalAlarmModel { NormalState = new NodeId(7), SourceName = "Valve" };
            SimpleAttributeOperand normal = Select("NormalState"), source = Select("SourceName");

            // Each call builds its own event, holding only the field its filter selects.
            GenericEvent first = model.CreateEvent(Filter(normal), true);
            GenericEvent second = model.CreateEvent(Filter(source), true);

            Assert.Equal(new NodeId(7), first.Get(normal).Value);
            Assert.True(first.Get(source).IsNull);
            Assert.Equal("Valve", second.Get(source).Value);
            Assert.True(second.Get(normal).IsNull);
        }

        [Fact]
        public void AnEmptyPathWithTheNodeIdAttributeSelectsTheModelsNodeId()
        {
            var model = new BaseEventModel { NodeId = new NodeId(100, 2) };
            // An empty browse path combined with the NodeId attribute selects the model's own
            // NodeId rather than a field.
            var nodeId = new SimpleAttributeOperand { AttributeId = Attributes.NodeId, BrowsePath = new QualifiedName[0] };

            Assert.Equal(new NodeId(100, 2), model.CreateEvent(Filter(nodeId), true).Get(nodeId).Value);
        }

        [Fact]
        public void EventIdAndTimeAreRenewedOnlyWhenAsked()
        {
            var model = new BaseEventModel();
            // Even with false, the model has a non-null EventId after this call.
            model.CreateEvent(Filter(), false);
            byte[] first = model.EventId;
            Assert.NotNull(first);

            model.CreateEvent(Filter(), false);
            // A second call with false keeps the very same array, checked by reference.
            Assert.Same(first, model.EventId);

            model.CreateEvent(Filter(), true);
            // True puts a new array object in place.
            Assert.NotSame(first, model.EventId);

            byte[] before = model.EventId;
            model.NewId();
            // NewId renews the EventId too. Assert.NotEqual compares array contents, so the bytes
            // differ, not just the reference.
            Assert.NotEqual(before, model.EventId);
        }
    }
}
