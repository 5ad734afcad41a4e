/*
 * Describes a part of a model that is bound to the address space: where it is and whether it
 * raises events.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal interface IModelDescriptor
    {
        AbsoluteName[] Path { get; }

        bool IsNotifier { get; }
    }
}
