/*
 * Handles the methods of RoleSetType: add and remove roles, asynchronously; each returns a task
 * of its status, or of a result that carries the status and the outputs.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IRoleSetAsyncMethods
    {
        Task<RoleSetModel.AddRoleAsyncResult> AddRoleAsync(
            RequestContext context,
            RoleSetModel model,
            string roleName,
            string namespaceUri,
            CancellationToken cancellationToken);

        Task<StatusCode> RemoveRoleAsync(
            RequestContext context,
            RoleSetModel model,
            NodeId roleNodeId,
            CancellationToken cancellationToken);
    }
}
