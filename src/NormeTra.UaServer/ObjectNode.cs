/*
 * An object node of the address space.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public class ObjectNode : Node
    {
        public NodeId TypeDefinitionId { get; set; }
    }
}
