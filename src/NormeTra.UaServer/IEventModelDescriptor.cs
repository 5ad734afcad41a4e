/*
 * Describes a .NET event of a model.
 */
using System;

namespace NormeTra.UaServer
{
    internal interface IEventModelDescriptor : IModelDescriptor
    {
        IDisposable SubscribeEventRaised(Action<object> onNext);
    }
}
