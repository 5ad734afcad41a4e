/*
 * Carries a condition together with its browse path and a flag saying whether the condition has
 * nodes of its own in the address space; such descriptions are never event notifiers.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal class ConditionModelDescriptor : IConditionModelDescriptor
    {
        public ICondition Condition { get; }
        public AbsoluteName[] Path { get; }
        public bool HasNodesInAddressspace { get; }
        public bool IsNotifier => false;

        public ConditionModelDescriptor(ICondition condition, AbsoluteName[] name, bool hasNodesInAddressspace)
        {
            Condition = condition;
            Path = name;
            HasNodesInAddressspace = hasNodesInAddressspace;
        }
    }
}
