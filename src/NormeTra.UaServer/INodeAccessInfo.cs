/*
 * What decides who may access a node or receive an event; the server's access checks read it.
 */
namespace NormeTra.UaServer
{
    public interface INodeAccessInfo
    {
    }
}
