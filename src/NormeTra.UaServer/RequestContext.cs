/*
 * What a service call carries along to the code it reaches: the server's type table and the
 * token that cancels the request.
 */
using System.Threading;

namespace NormeTra.UaServer
{
    public class RequestContext
    {
        public TypeTable TypeTable { get; set; }

        public CancellationToken CancellationToken { get; set; }
    }
}
