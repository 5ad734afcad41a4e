/*
 * Knows which type is a subtype of which. It holds the standard reference-type hierarchy from the
 * start.
 */
using System.Collections.Generic;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    /// <summary>
    /// Maps each subtype to exactly one supertype, so the hierarchy is a set of upward chains that
    /// IsTypeOf walks one link at a time.
    /// </summary>
    public class TypeTable
    {
        /// <summary>
        /// Adds fifteen links. References never appears as a subtype, so it has no entry and every
        /// chain ends there.
        /// </summary>
        public TypeTable()
        {
            AddSubtype(ReferenceTypeIds.HierarchicalReferences, ReferenceTypeIds.References);
            AddSubtype(ReferenceTypeIds.NonHierarchicalReferences, ReferenceTypeIds.References);
            AddSubtype(ReferenceTypeIds.HasChild, ReferenceTypeIds.HierarchicalReferences);
            AddSubtype(ReferenceTypeIds.Organizes, ReferenceTypeIds.HierarchicalReferences);
            AddSubtype(ReferenceTypeIds.HasEventSource, ReferenceTypeIds.HierarchicalReferences);
            AddSubtype(ReferenceTypeIds.HasNotifier, ReferenceTypeIds.HasEventSource);
            AddSubtype(ReferenceTypeIds.Aggregates, ReferenceTypeIds.HasChild);
            AddSubtype(ReferenceTypeIds.HasSubtype, ReferenceTypeIds.HasChild);
            AddSubtype(ReferenceTypeIds.HasComponent, ReferenceTypeIds.Aggregates);
            // Example chain: HasProperty reaches References in four steps, through Aggregates,
            // HasChild and HierarchicalReferences.
            AddSubtype(ReferenceTypeIds.HasProperty, ReferenceTypeIds.Aggregates);
            AddSubtype(ReferenceTypeIds.HasOrderedComponent, ReferenceTypeIds.HasComponent);
            AddSubtype(ReferenceTypeIds.HasModellingRule, ReferenceTypeIds.NonHierarchicalReferences);
            AddSubtype(ReferenceTypeIds.HasTypeDefinition, ReferenceTypeIds.NonHierarchicalReferences);
            AddSubtype(ReferenceTypeIds.HasEncoding, ReferenceTypeIds.NonHierarchicalReferences);
            AddSubtype(ReferenceTypeIds.GeneratesEvent, ReferenceTypeIds.NonHierarchicalReferences);
        }

        /// <summary>
        /// True when <paramref name="subtype"/> is <paramref name="supertype"/> or derives from it.
        /// </summary>
        public bool IsTypeOf(NodeId subtype, NodeId supertype)
        {
            // Example: IsTypeOf(HasOrderedComponent, Aggregates) goes HasOrderedComponent,
            // HasComponent, Aggregates and returns true. IsTypeOf(Organizes, HasChild) goes
            // Organizes, HierarchicalReferences, References, then null, and returns false.
            NodeId current = subtype;

            // A null subtype skips the loop and yields false, even when supertype is null too. An
            // unknown subtype is compared once, then becomes null.
            while (current != null)
            {
                // A type counts as its own supertype: IsTypeOf(HasChild, HasChild) is true on the
                // first pass.
                if (current == supertype)
                {
                    return true;
                }

                // Ends with null at the top of the hierarchy.
                m_supertypes.TryGetValue(current, out current);
            }

            return false;
        }

        private void AddSubtype(NodeId subtype, NodeId supertype)
        {
            // Dictionary.Add throws on a repeated key, so a subtype can be given only one
            // supertype.
            m_supertypes.Add(subtype, supertype);
        }

        private readonly Dictionary<NodeId, NodeId> m_supertypes = new Dictionary<NodeId, NodeId>();
    }
}
