/*
 * Calls a method synchronously. The handler reads the inputs by position and writes the outputs
 * into outputArguments, which the caller sizes to the method's output count.
 */
using System.Collections.Generic;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public delegate StatusCode CallMethodEventHandler(
        RequestContext context,
        MethodHandle methodHandle,
        IList<Variant> inputArguments,
        List<StatusCode> inputArgumentResults,
        List<Variant> outputArguments);
}
