/*
 * An LLDP TLV that the receiver does not know.
 */
namespace NormeTra.UaBase
{
    public class LldpTlvType
    {
        public uint TlvType { get; set; }

        public byte[] TlvInfo { get; set; }
    }
}
