/*
 * Describes a model property that carries references.
 */
using System;

namespace NormeTra.UaServer
{
    internal interface IReferenceModelDescriptor : IModelDescriptor
    {
        IDisposable SubscribeTargetsChanged(Action<object> onNext);
    }
}
