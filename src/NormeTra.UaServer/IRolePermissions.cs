/*
 * The role permissions in force for a node or an event.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IRolePermissions
    {
        /// <summary>
        /// The permissions that a role was given; None for a role that was given none.
        /// </summary>
        PermissionType GetPermissions(NodeId roleId);
    }
}
