/*
 * Handles the methods of PriorityMappingTableType: add and delete mapping entries,
 * synchronously; each returns its status and hands its outputs back through out parameters.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IPriorityMappingTableMethods
    {
        StatusCode AddPriorityMappingEntry(
            RequestContext context,
            PriorityMappingTableModel model,
            string mappingUri,
            string priorityLabel,
            byte priorityValue_PCP,
            uint priorityValue_DSCP);

        StatusCode DeletePriorityMappingEntry(
            RequestContext context,
            PriorityMappingTableModel model,
            string mappingUri,
            string priorityLabel);
    }
}
