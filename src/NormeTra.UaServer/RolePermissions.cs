/*
 * Role permissions as they are in force on a server: Evaluate keeps the entries whose role the
 * server has in force and merges the permissions of entries that name the same role.
 */
using System.Collections.Generic;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public class RolePermissions : IRolePermissions
    {
        private RolePermissions(Dictionary<NodeId, PermissionType> permissions)
        {
            m_permissions = permissions;
        }

        /// <summary>
        /// The permissions in <paramref name="rolePermissions"/> of the roles in <paramref name="effectiveRoles"/>.
        /// </summary>
        public static IRolePermissions Evaluate(RolePermissionTypeCollection rolePermissions, ICollection<NodeId> effectiveRoles)
        {
            var permissions = new Dictionary<NodeId, PermissionType>();

            foreach (RolePermissionType entry in rolePermissions)
            {
                if (entry != null && effectiveRoles.Contains(entry.RoleId))
                {
                    permissions.TryGetValue(entry.RoleId, out PermissionType given);
                    permissions[entry.RoleId] = given | entry.Permissions;
                }
            }

            return new RolePermissions(permissions);
        }

        public PermissionType GetPermissions(NodeId roleId)
        {
            return m_permissions.TryGetValue(roleId, out PermissionType permissions) ? permissions : PermissionType.None;
        }

        private readonly Dictionary<NodeId, PermissionType> m_permissions;
    }
}
