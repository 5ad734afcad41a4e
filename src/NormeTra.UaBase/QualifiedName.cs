/*
 * A browse name: a name qualified by a namespace index. Written as OPC UA writes it: "Name" in
 * namespace 0, "2:Name" in namespace 2.
 */
namespace NormeTra.UaBase
{
    /// <summary>
    /// A name qualified by a namespace index.
    /// </summary>
    public class QualifiedName
    {
        public QualifiedName(string name, ushort namespaceIndex = 0)
        {
            Name = name;
            NamespaceIndex = namespaceIndex;
        }

        public string Name { get; }

        public ushort NamespaceIndex { get; }

        /// <summary>
        /// True for a null reference and for a name that is null or empty.
        /// </summary>
        public static bool IsNull(QualifiedName value)
        {
            return value == null || string.IsNullOrEmpty(value.Name);
        }

        public override string ToString()
        {
            return NamespaceIndex == 0 ? Name ?? string.Empty : NamespaceIndex + ":" + Name;
        }
    }
}
