/*
 * Manages the views of a server.
 */
namespace NormeTra.UaServer
{
    public interface IViewManager
    {
    }
}
