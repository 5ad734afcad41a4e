/*
 * Describes a condition of a model.
 */
namespace NormeTra.UaServer
{
    internal interface IConditionModelDescriptor : IModelDescriptor
    {
        ICondition Condition { get; }
    }
}
