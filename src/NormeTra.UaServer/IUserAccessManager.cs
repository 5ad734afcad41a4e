/*
 * Checks whether a user may access a node.
 */
namespace NormeTra.UaServer
{
    public interface IUserAccessManager
    {
    }
}
