/*
 * Helpers for the OPC UA ByteString type, which .NET holds as a byte array.
 */
namespace NormeTra.UaBase
{
    public static class ByteString
    {
        /// <summary>
        /// True for a null or empty byte string.
        /// </summary>
        public static bool IsNull(byte[] value)
        {
            return value == null || value.Length == 0;
        }
    }
}
