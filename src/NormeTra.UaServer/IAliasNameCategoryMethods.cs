/*
 * Handles the methods of AliasNameCategoryType: find aliases, synchronously; each returns its
 * status and hands its outputs back through out parameters.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IAliasNameCategoryMethods
    {
        StatusCode FindAlias(
            RequestContext context,
            AliasNameCategoryModel model,
            string aliasNameSearchPattern,
            NodeId referenceTypeFilter,
            out AliasNameDataType[] aliasNodeList);
    }
}
