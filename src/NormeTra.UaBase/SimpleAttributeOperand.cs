/*
 * Selects one field of an event by the browse path from the event type. UserData is free for the
 * server, which keeps there what it has worked out for the operand.
 */
namespace NormeTra.UaBase
{
    public class SimpleAttributeOperand
    {
        public NodeId TypeDefinitionId { get; set; }

        public QualifiedName[] BrowsePath { get; set; }

        public uint AttributeId { get; set; }

        public string IndexRange { get; set; }

        public object UserData { get; set; }
    }
}
