/*
 * A management address of a remote LLDP system.
 */
namespace NormeTra.UaBase
{
    public class LldpManagementAddressType
    {
        public uint AddressSubtype { get; set; }

        public string Address { get; set; }

        public ManAddrIfSubtype IfSubtype { get; set; }

        public uint IfId { get; set; }
    }
}
