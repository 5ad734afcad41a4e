/*
 * The namespace URIs of the standard.
 */
namespace NormeTra.UaBase
{
    public static class Namespaces
    {
        public const string OpcUa = "http://opcfoundation.org/UA/";
    }
}
