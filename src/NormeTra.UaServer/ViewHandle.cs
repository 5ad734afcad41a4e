/*
 * A handle to a view, with the view manager that owns it.
 */
namespace NormeTra.UaServer
{
    public class ViewHandle
    {
        public ViewHandle(IViewManager viewManager)
        {
            ViewManager = viewManager;
        }

        public IViewManager ViewManager { get; }
    }
}
