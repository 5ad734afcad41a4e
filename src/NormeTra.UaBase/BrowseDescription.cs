/*
 * What a browse request asks for one node.
 */
namespace NormeTra.UaBase
{
    public class BrowseDescription
    {
        public NodeId NodeId { get; set; }

        public BrowseDirection BrowseDirection { get; set; }

        public NodeId ReferenceTypeId { get; set; }

        public bool IncludeSubtypes { get; set; }

        public uint NodeClassMask { get; set; }

        public uint ResultMask { get; set; }
    }
}
