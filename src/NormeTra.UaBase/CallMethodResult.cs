/*
 * The result of one method call.
 */
namespace NormeTra.UaBase
{
    public class CallMethodResult
    {
        public StatusCode StatusCode { get; set; }

        public StatusCodeCollection InputArgumentResults { get; set; }

        public VariantCollection OutputArguments { get; set; }
    }
}
