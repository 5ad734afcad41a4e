/*
 * One change to the address space.
 */
namespace NormeTra.UaBase
{
    public class ModelChangeStructureDataType
    {
        public NodeId Affected { get; set; }

        public NodeId AffectedType { get; set; }

        public byte Verb { get; set; }
    }
}
