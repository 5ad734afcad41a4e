/*
 * Handles the methods of PriorityMappingTableType: add and delete mapping entries,
 * asynchronously; each returns a task of its status, or of a result that carries the status and the
 * outputs.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IPriorityMappingTableAsyncMethods
    {
        Task<StatusCode> AddPriorityMappingEntryAsync(
            RequestContext context,
            PriorityMappingTableModel model,
            string mappingUri,
            string priorityLabel,
            byte priorityValue_PCP,
            uint priorityValue_DSCP,
            CancellationToken cancellationToken);

        Task<StatusCode> DeletePriorityMappingEntryAsync(
            RequestContext context,
            PriorityMappingTableModel model,
            string mappingUri,
            string priorityLabel,
            CancellationToken cancellationToken);
    }
}
