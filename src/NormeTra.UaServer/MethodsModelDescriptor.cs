/*
 * Pairs a synchronous method dispatcher with a browse path so that the model's methods can be
 * called; it is never an event notifier.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal class MethodsModelDescriptor : IMethodsModelDescriptor
    {
        public IMethodDispatcher MethodDispatcher { get; }
        public AbsoluteName[] Path { get; }
        public bool IsNotifier => false;

        public MethodsModelDescriptor(IMethodDispatcher dispatcher, AbsoluteName[] name)
        {
            MethodDispatcher = dispatcher;
            Path = name;
        }
    }
}
