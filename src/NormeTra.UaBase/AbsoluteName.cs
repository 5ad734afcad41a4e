/*
 * A browse name qualified by its namespace URI rather than by an index, so that it keeps its
 * meaning across namespace tables. ToString turns a path of them into the same string that the
 * matching QualifiedNames give once the URIs are resolved through a namespace table.
 */
using System;
using System.Text;

namespace NormeTra.UaBase
{
    /// <summary>
    /// A name qualified by a namespace URI.
    /// </summary>
    public class AbsoluteName
    {
        public static readonly AbsoluteName[] EmptyArray = Array.Empty<AbsoluteName>();

        public AbsoluteName(string name, string namespaceUri)
        {
            NamespaceUri = namespaceUri;
            Name = name;
        }

        public string NamespaceUri { get; }

        public string Name { get; }

        /// <summary>
        /// Joins the names with "/", each written as "Name" in namespace 0 and "index:Name" elsewhere;
        /// null names after the first are skipped. A URI the table lacks is written in place of the
        /// index, so the name matches no field of a known namespace.
        /// </summary>
        public static string ToString(AbsoluteName[] names, NamespaceTable namespaceUris)
        {
            var buffer = new StringBuilder();

            for (int ii = 0; names != null && ii < names.Length; ii++)
            {
                if (names[ii] == null || string.IsNullOrEmpty(names[ii].Name))
                {
                    continue;
                }

                if (buffer.Length > 0)
                {
                    buffer.Append('/');
                }

                int index = namespaceUris.GetIndex(names[ii].NamespaceUri ?? Namespaces.OpcUa);

                if (index != 0)
                {
                    buffer.Append(index < 0 ? names[ii].NamespaceUri : index.ToString()).Append(':');
                }

                buffer.Append(names[ii].Name);
            }

            return buffer.ToString();
        }
    }
}
