/*
 * The standard attribute ids.
 */
namespace NormeTra.UaBase
{
    public static class Attributes
    {
        public const uint NodeId = 1;
        public const uint Value = 13;
    }
}
