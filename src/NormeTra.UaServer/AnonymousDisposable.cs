/*
 * Runs a given action on the first Dispose only; the atomic swap to null makes repeated or
 * concurrent disposal call it at most once.
 */
using System;
using System.Threading;

namespace NormeTra.UaServer
{
    internal class AnonymousDisposable : IDisposable
    {
        public AnonymousDisposable(Action action)
        {
            this.m_action = action;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref this.m_action, null)?.Invoke();
        }

        private Action m_action;
    }
}
