/*
 * Handles the methods of RoleSetType: add and remove roles, synchronously; each returns its
 * status and hands its outputs back through out parameters.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IRoleSetMethods
    {
        StatusCode AddRole(
            RequestContext context,
            RoleSetModel model,
            string roleName,
            string namespaceUri,
            out NodeId roleNodeId);

        StatusCode RemoveRole(
            RequestContext context,
            RoleSetModel model,
            NodeId roleNodeId);
    }
}
