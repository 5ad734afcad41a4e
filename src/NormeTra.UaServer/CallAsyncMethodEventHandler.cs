/*
 * Calls a method asynchronously; the result carries the status and the outputs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public delegate Task<CallMethodResult> CallAsyncMethodEventHandler(
        RequestContext context,
        MethodHandle methodHandle,
        IList<Variant> inputArguments);
}
