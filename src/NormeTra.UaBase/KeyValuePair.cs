/*
 * A value under a key.
 */
namespace NormeTra.UaBase
{
    public class KeyValuePair
    {
        public QualifiedName Key { get; set; }

        public Variant Value { get; set; }
    }
}
