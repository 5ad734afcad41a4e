/*
 * One server of a redundant set.
 */
namespace NormeTra.UaBase
{
    public class RedundantServerDataType
    {
        public string ServerId { get; set; }

        public byte ServiceLevel { get; set; }

        public ServerState ServerState { get; set; }
    }
}
