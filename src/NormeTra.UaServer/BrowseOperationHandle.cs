/*
 * Caches what a browse operation needs between calls: the handle of the node being browsed, the
 * view it is browsed in, and how far a continuation point has got through the results.
 * ViewManager, NodeManager and NodeId are read through the two handles and return null when the
 * handle behind them is null, so callers need no separate null checks on the handles.
 */
#region Using Directives
using System;
using System.Web;

using NormeTra.UaBase;
#endregion

namespace NormeTra.UaServer
{
    /// <summary>
    /// Stores cached information about a browse operation.
    /// </summary>
    public class BrowseOperationHandle : OperationHandle
    {
        /// <summary>
        /// Creates an initializes a new instance.
        /// </summary>
        public BrowseOperationHandle(BrowseHandle browseHandle, ViewHandle viewHandle)
        {
            // Both handles are fixed at construction and cannot be replaced from outside the
            // class; either may be null.
            BrowseHandle = browseHandle;
            ViewHandle = viewHandle;
        }

        #region Public Properties
        /// <summary>
        /// Gets the browse handle.
        /// </summary>
        /// <value>The browse handle.</value>
        public BrowseHandle BrowseHandle { get; private set; }

        /// <summary>
        /// Gets the view handle.
        /// </summary>
        /// <value>The view handle.</value>
        public ViewHandle ViewHandle { get; private set; }

        /// <summary>
        /// Gets the view manager.
        /// </summary>
        /// <value>The view manager.</value>
        public IViewManager ViewManager
        {
            get
            {
                // A browse outside any view has no view handle and so no view manager.
                if (ViewHandle == null)
                {
                    return null;
                }

                return ViewHandle.ViewManager;
            }
        }

        /// <summary>
        /// Gets the node manager.
        /// </summary>
        /// <value>The node manager.</value>
        public INodeManager NodeManager
        {
            get
            {
                // Without a browse handle there is no node, so both NodeManager and NodeId return
                // null.
                if (BrowseHandle == null)
                {
                    return null;
                }

                return BrowseHandle.NodeManager;
            }
        }

        /// <summary>
        /// Gets the node id.
        /// </summary>
        /// <value>The node id.</value>
        public NodeId NodeId
        {
            get
            {
                if (BrowseHandle == null)
                {
                    return null;
                }

                return BrowseHandle.NodeId;
            }
        }

        /// <summary>
        /// Index of the continuation point for the next buffer to be returned in a browse.
        /// </summary>
        /// <value>A zero-base index.</value>
        public int ContinuationPointIndex { get; set; }
        #endregion
    }
}
