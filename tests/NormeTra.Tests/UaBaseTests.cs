/*
 * Checks the value rules and text forms of the base types: equality, hashing, null forms and
 * cloning of node ids, and namespace resolution of expanded ids. It also covers qualified and
 * absolute name paths, variant conversions with their defaults, status code severity and deep
 * cloning of structures.
 */
using System;
using NormeTra.UaBase;
using Xunit;

namespace NormeTra.Tests
{
    public class UaBaseTests
    {
        [Fact]
        public void NodeIdEqualityAndNullForms()
        {
            Assert.True(new NodeId(5, 2) == new NodeId(5, 2));
            Assert.Equal(new NodeId("a", 2).GetHashCode(), new NodeId("a", 2).GetHashCode());
            Assert.True(new NodeId(5, 2) != new NodeId(5, 3));
            // A numeric identifier and a string identifier with the same digits are different ids.
            Assert.False(new NodeId(5) == new NodeId("5", 0));
            // Numeric 0 in namespace 0 counts as null; the same number in namespace 1 does not.
            Assert.True(NodeId.IsNull(new NodeId(0)));
            Assert.False(NodeId.IsNull(new NodeId(0, 1)));
            // The cast selects the ExpandedNodeId overload, which treats a null reference as null.
            Assert.True(NodeId.IsNull((ExpandedNodeId)null));
            var id = new NodeId("x", 3);
            Assert.Equal(3, ((NodeId)id.Clone()).NamespaceIndex);
            // String identifiers print as the namespace index followed by s= and the text.
            Assert.Equal("ns=3;s=x", id.ToString());
        }

        [Fact]
        public void ExpandedNodeIdResolvesItsUriThroughTheTable()
        {
            var table = new NamespaceTable();
            // Append returns the index given to the URI, and the first assertion uses it to build
            // the expected id.
            ushort index = table.Append("urn:plant");

            Assert.Equal(new NodeId(7, index), ExpandedNodeId.ToNodeId(new ExpandedNodeId(new NodeId(7), "urn:plant"), table));
            // Without a URI the id keeps its own namespace index 4. An unknown URI then yields
            // null instead of an id.
            Assert.Equal(new NodeId(7, 4), ExpandedNodeId.ToNodeId(new ExpandedNodeId(new NodeId(7, 4)), table));
            Assert.Null(ExpandedNodeId.ToNodeId(new ExpandedNodeId(new NodeId(7), "urn:unknown"), table));
        }

        [Fact]
        public void NamesAreWrittenAsPathsTheSameWayAcrossForms()
        {
            var table = new NamespaceTable();
            table.Append("urn:plant");

            Assert.Equal("Name", new QualifiedName("Name").ToString());
            Assert.Equal("1:Name", new QualifiedName("Name", 1).ToString());
            Assert.True(QualifiedName.IsNull(new QualifiedName("")));
            // The null middle entry is skipped, the base namespace gets no prefix and urn:plant
            // becomes 1:, giving EnabledState/1:Id.
            Assert.Equal(
                "EnabledState/1:Id",
                AbsoluteName.ToString(new[] { new AbsoluteName("EnabledState", Namespaces.OpcUa), null, new AbsoluteName("Id", "urn:plant") }, table));
        }

        [Fact]
        public void VariantConvertsAndDefaults()
        {
            Assert.True(Variant.Null.IsNull);
            Assert.Equal(7u, new Variant(7).ToUInt32());
            Assert.Equal(0u, Variant.Null.ToUInt32());
            Assert.Equal((ushort)12, new Variant("12").ToUInt16());
            Assert.Equal("text", new Variant("text").ToString());
            // The unsigned value 4 maps to the SourceName flag; None is only the fallback.
            Assert.Equal(LogRecordMask.SourceName, new Variant(4u).GetValue(LogRecordMask.None));
            Assert.Equal(new[] { "a" }, new Variant(new[] { "a" }).GetValue<string[]>(null));
            // A value of another type yields the supplied default rather than throwing.
            Assert.Null(new Variant(3).GetValue<string[]>(null));
            Assert.Null(new Variant("x").ToNodeId());
            var guid = Guid.NewGuid();
            Assert.Equal(guid, new Variant(new Uuid(guid)).ToGuid());
            Assert.Equal(2, new Variant(new[] { new byte[1], new byte[2] }).ToByteStringArray().Length);
        }

        [Fact]
        public void StatusCodeSeverityComesFromTheTopBits()
        {
            StatusCode good = StatusCodes.Good;
            // The top two bits 01 mark Uncertain, which counts as neither good nor bad.
            StatusCode uncertain = 0x40000000u;
            StatusCode bad = StatusCodes.BadMethodInvalid;

            Assert.True(good.IsGood() && !good.IsBad());
            Assert.False(uncertain.IsGood() || uncertain.IsBad());
            Assert.True(bad.IsBad() && !bad.IsGood());
        }

        [Fact]
        public void StructureCloneSharesNothingMutable()
        {
            var axis = new AxisInformation
            {
                EngineeringUnits = new EUInformation { UnitId = 1 },
                EURange = new Range { Low = 0, High = 10 },
                AxisSteps = new[] { 1.0 }
            };

            // Changing the copy's nested objects and array must leave the original untouched,
            // showing that Clone copies each level.
            var copy = (AxisInformation)axis.Clone();
            copy.EngineeringUnits.UnitId = 2;
            copy.EURange.High = 20;
            copy.AxisSteps[0] = 2;

            Assert.Equal(1, axis.EngineeringUnits.UnitId);
            Assert.Equal(10, axis.EURange.High);
            Assert.Equal(1.0, axis.AxisSteps[0]);

            var data = new ExtensionObject(axis);
            // Cloning an extension object clones its body as well.
            Assert.NotSame(axis, ((ExtensionObject)data.Clone()).Body);
        }
    }
}
