/*
 * The result code of an operation. The top two bits give its severity: 00 good, 01 uncertain,
 * 10 bad.
 */
namespace NormeTra.UaBase
{
    /// <summary>
    /// A 32-bit OPC UA status code.
    /// </summary>
    public struct StatusCode
    {
        public StatusCode(uint code)
        {
            Code = code;
        }

        public uint Code { get; }

        public bool IsGood()
        {
            return (Code & 0xC0000000) == 0;
        }

        public bool IsBad()
        {
            return (Code & 0x80000000) != 0;
        }

        public static implicit operator StatusCode(uint code)
        {
            return new StatusCode(code);
        }

        public override string ToString()
        {
            return "0x" + Code.ToString("X8");
        }
    }
}
