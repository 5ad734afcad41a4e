/*
 * Describes a model whose methods can be called.
 */
namespace NormeTra.UaServer
{
    internal interface IMethodsModelDescriptor : IModelDescriptor
    {
        IMethodDispatcher MethodDispatcher { get; }
    }
}
