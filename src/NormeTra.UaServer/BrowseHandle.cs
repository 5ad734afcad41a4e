/*
 * Represents a node reached during browsing and decides whether a given reference passes a browse
 * request's filter. IsReferenceSelected applies the direction filter first, then the reference
 * type filter, and uses the request context's type table for subtype checks.
 */
namespace NormeTra.UaServer
{
    using NormeTra.UaBase;

    /// <summary>
    /// A node within the address space.
    /// </summary>
    public class BrowseHandle : HandleBase
    {
        /// <summary>
        /// Creates an initializes a new instance.
        /// </summary>
        /// <param name="nodeManager">The node manager for the node.</param>
        /// <param name="userAccessManager">The user access manager for the session.</param>
        /// <param name="nodeId">The node handle.</param>
        public BrowseHandle(INodeManager nodeManager, IUserAccessManager userAccessManager, NodeId nodeId)
        : base(nodeId, nodeManager, userAccessManager)
        {
        }

        /// <summary>
        /// Checks whether a specific reference is selected.
        /// </summary>
        /// <returns>True if the reference is selected, false otherwise.</returns>
        public static bool IsReferenceSelected(
            RequestContext context,
            NodeId referenceTypeId,
            bool isInverse,
            BrowseDescription settings
        )
        {
            // filter by direction.

            if (settings.BrowseDirection != BrowseDirection.Both)
            {
                // Example: a Forward browse rejects an inverse reference and an Inverse browse
                // rejects a forward one; a Both browse skips this check.
                if (settings.BrowseDirection == BrowseDirection.Forward && isInverse)
                {
                    return false;
                }

                if (settings.BrowseDirection == BrowseDirection.Inverse && !isInverse)
                {
                    return false;
                }
            }

            // return all references.

            if (settings.ReferenceTypeId == referenceTypeId || NodeId.IsNull(settings.ReferenceTypeId))
            {
                // A null reference type in the request selects every reference that passed the
                // direction filter.
                return true;
            }

            // check if subtypes are requested.
            
            if (settings.IncludeSubtypes)
            {
                // With IncludeSubtypes set, a reference whose type derives from the requested type
                // is selected as well.
                if (NodeId.IsNull(settings.ReferenceTypeId) || context.TypeTable.IsTypeOf(referenceTypeId, settings.ReferenceTypeId))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
