/*
 * Handles the methods of AliasNameCategoryType: find aliases, asynchronously; each returns a
 * task of its status, or of a result that carries the status and the outputs.
 */
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IAliasNameCategoryAsyncMethods
    {
        Task<AliasNameCategoryModel.FindAliasAsyncResult> FindAliasAsync(
            RequestContext context,
            AliasNameCategoryModel model,
            string aliasNameSearchPattern,
            NodeId referenceTypeFilter,
            CancellationToken cancellationToken);
    }
}
