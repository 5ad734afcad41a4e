/*
 * The standard status codes that the libraries answer with.
 */
namespace NormeTra.UaBase
{
    public static class StatusCodes
    {
        public const uint Good = 0x00000000;
        public const uint BadUserAccessDenied = 0x801F0000;
        public const uint BadNotImplemented = 0x80400000;
        public const uint BadMethodInvalid = 0x80750000;
    }
}
