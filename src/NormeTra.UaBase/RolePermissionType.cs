/*
 * The permissions that one role has.
 */
namespace NormeTra.UaBase
{
    public class RolePermissionType
    {
        public NodeId RoleId { get; set; }

        public PermissionType Permissions { get; set; }
    }
}
