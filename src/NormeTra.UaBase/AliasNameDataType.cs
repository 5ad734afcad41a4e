/*
 * An alias and the nodes it stands for.
 */
namespace NormeTra.UaBase
{
    public class AliasNameDataType
    {
        public QualifiedName AliasName { get; set; }

        public ExpandedNodeId[] ReferencedNodes { get; set; }
    }
}
