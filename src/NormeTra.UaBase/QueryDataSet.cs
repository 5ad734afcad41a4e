/*
 * One node that a query returned, with its values.
 */
namespace NormeTra.UaBase
{
    public class QueryDataSet
    {
        public ExpandedNodeId NodeId { get; set; }

        public ExpandedNodeId TypeDefinitionNode { get; set; }

        public VariantCollection Values { get; set; }
    }
}
