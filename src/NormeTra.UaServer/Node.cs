/*
 * A node of the address space with the settings that decide who may access it: its role
 * permissions and access restrictions, both null when the node has none of its own.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public class Node
    {
        public NodeId NodeId { get; set; }

        public QualifiedName BrowseName { get; set; }

        public RolePermissionTypeCollection RolePermissions { get; set; }

        public AccessRestrictionType? AccessRestrictions { get; set; }
    }
}
