/*
 * A subscription that does nothing when disposed; one instance serves every caller.
 */
using System;

namespace NormeTra.UaServer
{
    internal sealed class EmptyDisposable : IDisposable
    {
        public static readonly EmptyDisposable Instance = new EmptyDisposable();

        private EmptyDisposable()
        {
        }

        public void Dispose()
        {
        }
    }
}
