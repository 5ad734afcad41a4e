/*
 * What the server found wrong with a query's view or filter, returned with a query result.
 */
namespace NormeTra.UaClient
{
    public class QueryValidationResult
    {
    }
}
