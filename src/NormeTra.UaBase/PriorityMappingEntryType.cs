/*
 * Maps a priority label to its network priorities.
 */
namespace NormeTra.UaBase
{
    public class PriorityMappingEntryType
    {
        public string MappingUri { get; set; }

        public string PriorityLabel { get; set; }

        public byte PriorityValue_PCP { get; set; }

        public uint PriorityValue_DSCP { get; set; }
    }
}
