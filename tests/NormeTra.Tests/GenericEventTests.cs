/*
 * Checks GenericEvent, which stores only the fields named by the select clauses of the filter its
 * FilterManager was built from. Each test builds a filter and wraps it, with a namespace table, in
 * a FilterManager. It then initializes or sets fields and reads them back by name, path string,
 * handle or operand. The namespace table given to the FilterManager is the one the event uses to
 * turn namespace URIs into indexes.
 */
using System;
using NormeTra.UaBase;
using NormeTra.UaServer;
using Xunit;

namespace NormeTra.Tests
{
    public class GenericEventTests
    {
        /// <summary>
        /// These are the eight base event fields the helper selects. A field left out of this list
        /// reads back as null, because unselected paths hold no value.
        /// </summary>
        private static readonly string[] Fields = { "EventId", "EventType", "SourceNode", "SourceName", "Time", "ReceiveTime", "Message", "Severity" };

        private static GenericEvent NewEvent(NamespaceTable table)
        {
            // Each name becomes a one-segment browse path in the default namespace that asks for
            // the Value attribute, so its path string is just the bare name.
            var clauses = Array.ConvertAll(Fields, name => new SimpleAttributeOperand { AttributeId = Attributes.Value, BrowsePath = new[] { new QualifiedName(name) } });
            return new GenericEvent(new FilterManager(new EventFilter { SelectClauses = clauses }, table));
        }

        [Fact]
        public void InitializeFillsTheBaseEventFieldsWithDefaults()
        {
            GenericEvent e = NewEvent(new NamespaceTable());

            // Null is passed for event id, type, source node and source name, so Initialize
            // supplies every default checked below.
            e.Initialize(null, null, null, null, EventSeverity.High, new LocalizedText("started"));

            // The generated id is expected to be 16 bytes long, and ReceiveTime is expected to
            // equal Time.
            Assert.Equal(16, e.EventId.Length);
            Assert.Equal(ObjectTypeIds.BaseEventType, e.EventType);
            Assert.Equal(ObjectIds.Server, e.SourceNode);
            Assert.Equal("Server", e.Get("SourceName").Value);
            Assert.Equal(e.Time, e.Get("ReceiveTime").Value);
            // High is expected to be stored as the ushort 900, so the severity field keeps that
            // exact type.
            Assert.Equal((ushort)900, e.Get("Severity").Value);
            Assert.Equal(ObjectIds.Server, e.Get("SourceNode").Value);
        }

        [Fact]
        public void InitializeResolvesTheEventTypeThroughTheNamespaceTable()
        {
            var table = new NamespaceTable();
            // On a fresh table, the appended URI gets the returned index, and the expected NodeId
            // below reuses that index.
            ushort index = table.Append("urn:plant");
            GenericEvent e = NewEvent(table);

            // The event type is given by URI rather than by index. It is mapped through the table
            // handed to the FilterManager, so the stored NodeId carries the appended index.
            e.Initialize(new byte[] { 1 }, new ExpandedNodeId(new NodeId(500), "urn:plant"), new NodeId(3, index), "Pump", EventSeverity.Low, null);

            Assert.Equal(new NodeId(500, index), e.EventType);
            Assert.Equal(new byte[] { 1 }, e.Get("EventId").Value);
            Assert.Equal("Pump", e.Get("SourceName").Value);
        }

        [Fact]
        public void InitializeFromANodeTakesItsNameTypeAndPermissions()
        {
            var server = new ServerManager();
            var nodeManager = new BaseNodeManager(server);
            var node = new ObjectNode
            {
                NodeId = new NodeId("Pump", 2),
                BrowseName = new QualifiedName("Pump", 2),
                TypeDefinitionId = new NodeId(1000, 2),
                AccessRestrictions = AccessRestrictionType.SessionRequired,
                RolePermissions = new RolePermissionTypeCollection { new RolePermissionType { RoleId = ObjectIds.WellKnownRole_Observer, Permissions = PermissionType.Browse } }
            };
            GenericEvent e = NewEvent(server.NamespaceUris);

            // This overload takes the node and its node manager as its last two arguments and
            // derives source node, source name and permissions from the node.
            e.Initialize(null, null, EventSeverity.Medium, null, node, nodeManager);

            Assert.Equal(node.NodeId, e.SourceNode);
            // The node's type definition, NodeId 1000, is not taken as the event type; EventType
            // stays BaseEventType.
            Assert.Equal(ObjectTypeIds.BaseEventType, e.EventType);
            Assert.Equal(ObjectTypeIds.BaseEventType, e.Get("EventType").Value);
            Assert.Equal("Pump", e.Get("SourceName").Value);
            Assert.Equal(AccessRestrictionType.SessionRequired, e.AccessRestriction);
            Assert.Equal(PermissionType.Browse, e.RolePermissions.GetPermissions(ObjectIds.WellKnownRole_Observer));
            // Both the node and the node manager are required, and either one being null throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => e.Initialize(null, null, EventSeverity.Medium, null, null, nodeManager));
            Assert.Throws<ArgumentException>(() => e.Initialize(null, null, EventSeverity.Medium, null, node, null));
        }

        [Fact]
        public void FieldsAreSetAndReadByHandlePathAndOperand()
        {
            var operand = new SimpleAttributeOperand { AttributeId = Attributes.Value, BrowsePath = new[] { new QualifiedName("Level"), new QualifiedName("Id", 1) } };
            var manager = new FilterManager(new EventFilter { SelectClauses = new[] { operand } }, new NamespaceTable());
            var e = new GenericEvent(manager);
            // The handle is looked up from the same path string, whose second segment is written
            // as index, colon, name.
            int handle = manager.GetFieldHandle("Level/1:Id");

            // A value set through one form reads back through all the others, because every form
            // addresses the same selected field.
            e.Set("Level/1:Id", new Variant(3));
            Assert.Equal(3, e.Get(operand).Value);
            Assert.Equal(3, e.Get(handle).Value);
            Assert.Equal(3, e.Get(new QualifiedName("Level"), new QualifiedName("Id", 1)).Value);

            // A Range is set through the handle and read back through the split string segments.
            e.Set(handle, new Range { High = 4 });
            Assert.Equal(4, ((Range)e.Get("Level", "1:Id").Value).High);

            // Neither handle 0 nor a path that no select clause named addresses a field, so the
            // set is dropped and the get returns a null Variant.
            e.Set(0, new Variant(5));
            e.Set("NeverSelected/Field", new Variant(5));
            Assert.True(e.Get(0).IsNull);
            Assert.True(e.Get("NeverSelected/Field").IsNull);
            // An operand with no browse path matches no selected field either.
            Assert.True(e.Get(new SimpleAttributeOperand { UserData = "other" }).IsNull);
            Assert.Throws<ArgumentNullException>(() => new GenericEvent(null));
        }

        [Fact]
        public void PathsAreJoinedTheSameWayFromEveryForm()
        {
            var table = new NamespaceTable();
            table.Append("urn:plant");
            // A null filter is accepted when only path joining is needed.
            var e = new GenericEvent(new FilterManager(null, table));

            Assert.Equal("A/1:B", e.ToPath(new QualifiedName("A"), null, new QualifiedName("B", 1)));
            // Null and empty segments are skipped, so no leading or doubled separator appears.
            Assert.Equal("Status/Id", e.ToPath("", "Status", null, "Id"));
            // Names given by URI are mapped through the table. The standard namespace is index 0
            // and gets no prefix, while the first appended URI is index 1.
            Assert.Equal("A/1:B", e.ToPath(new AbsoluteName("A", Namespaces.OpcUa), new AbsoluteName("B", "urn:plant")));
            Assert.Equal(string.Empty, e.ToPath(new QualifiedName[0]));
        }
    }
}
