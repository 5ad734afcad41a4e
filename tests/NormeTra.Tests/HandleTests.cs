/*
 * Checks how BrowseHandle decides whether one reference matches a browse request, and how the
 * operation, transaction and impersonation types hold what they are given. The browse checks run
 * against the default request context of one ServerManager, whose type table supplies the
 * reference type hierarchy.
 */
using System.Collections.Generic;
using NormeTra.UaBase;
using NormeTra.UaServer;
using Xunit;

namespace NormeTra.Tests
{
    public class HandleTests
    {
        /// <summary>
        /// This context is shared by every test, and the subtype checks depend on the server's
        /// built-in reference types.
        /// </summary>
        private static readonly RequestContext Context = new ServerManager().DefaultRequestContext;

        /// <summary>
        /// Asks whether one reference, with the given type and direction, passes a browse
        /// description built from the requested direction, reference type and subtype flag.
        /// </summary>
        private static bool Selected(NodeId referenceType, bool isInverse, BrowseDirection direction, NodeId requested, bool includeSubtypes) =>
            BrowseHandle.IsReferenceSelected(Context, referenceType, isInverse, new BrowseDescription
            {
                BrowseDirection = direction,
                ReferenceTypeId = requested,
                IncludeSubtypes = includeSubtypes
            });

        [Fact]
        public void BrowseSelectsSubtypesThroughTheServersTypeTable()
        {
            // HasOrderedComponent matches a request for HierarchicalReferences only when subtypes
            // are included, so matching walks the type hierarchy rather than comparing ids.
            Assert.True(Selected(ReferenceTypeIds.HasOrderedComponent, false, BrowseDirection.Forward, ReferenceTypeIds.HierarchicalReferences, true));
            Assert.False(Selected(ReferenceTypeIds.HasOrderedComponent, false, BrowseDirection.Forward, ReferenceTypeIds.HierarchicalReferences, false));
            Assert.False(Selected(ReferenceTypeIds.HasTypeDefinition, false, BrowseDirection.Forward, ReferenceTypeIds.HierarchicalReferences, true));
            Assert.True(Selected(ReferenceTypeIds.Organizes, false, BrowseDirection.Forward, ReferenceTypeIds.Organizes, false));
            // A null requested reference type selects a reference of any type.
            Assert.True(Selected(ReferenceTypeIds.GeneratesEvent, true, BrowseDirection.Both, null, false));
        }

        [Fact]
        public void BrowseFiltersByDirection()
        {
            // A forward-only browse drops inverse references and an inverse-only browse drops
            // forward ones, while Both keeps either kind.
            Assert.False(Selected(ReferenceTypeIds.Organizes, true, BrowseDirection.Forward, null, false));
            Assert.False(Selected(ReferenceTypeIds.Organizes, false, BrowseDirection.Inverse, null, false));
            Assert.True(Selected(ReferenceTypeIds.Organizes, true, BrowseDirection.Inverse, null, false));
            Assert.True(Selected(ReferenceTypeIds.Organizes, false, BrowseDirection.Both, ReferenceTypeIds.References, true));
        }

        [Fact]
        public void BrowseOperationHandlePassesItsHandlesThrough()
        {
            var nodeManager = new BaseNodeManager(new ServerManager());
            var viewManager = new ViewManager();
            var handle = new BrowseOperationHandle(new BrowseHandle(nodeManager, null, new NodeId(85)), new ViewHandle(viewManager));

            Assert.Same(nodeManager, handle.NodeManager);
            Assert.Equal(new NodeId(85), handle.NodeId);
            Assert.Same(viewManager, handle.ViewManager);

            // With null handles, the properties return null instead of throwing.
            var empty = new BrowseOperationHandle(null, null);
            Assert.Null(empty.NodeManager);
            Assert.Null(empty.NodeId);
            Assert.Null(empty.ViewManager);
        }

        [Fact]
        public void CallTransactionMakesItsListsOnFirstUse()
        {
            // With null arguments, the expected count is 10 and no items exist yet.
            var transaction = new CallTransactionHandle(Context, null, null);
            Assert.False(transaction.HasItems);
            Assert.Equal(10u, transaction.ExpectedItemCount);

            // The list is created on first read and then kept, with its capacity set to the
            // expected count. Reading it alone does not count as having items.
            List<MethodOperationHandle> handles = transaction.MethodHandles;
            Assert.Same(handles, transaction.MethodHandles);
            Assert.Equal(10, handles.Capacity);
            Assert.False(transaction.HasItems);

            handles.Add(new MethodOperationHandle());
            // Adding an entry to either list makes HasItems true.
            transaction.InputArguments.Add(new List<Variant> { new Variant(1) });
            Assert.True(transaction.HasItems);
            Assert.Single(transaction.InputArguments);
        }

        [Fact]
        public void ImpersonationCarriesTheRequestAndTheAnswer()
        {
            var channel = new SecureChannelContext();
            var token = new UserIdentityToken { PolicyId = "user" };
            var policy = new UserTokenPolicy { PolicyId = "user", TokenType = UserTokenType.UserName };
            // The arguments carry the request unchanged. Identity and IdentityValidationError are
            // the answer that a handler writes back.
            var args = new ImpersonateEventArgs(channel, token, policy);

            var identity = new UserIdentity();
            args.Identity = identity;
            args.IdentityValidationError = StatusCodes.BadUserAccessDenied;

            Assert.Same(channel, args.SecureChannelContext);
            Assert.Same(token, args.NewIdentity);
            Assert.Same(policy, args.UserTokenPolicy);
            Assert.Same(identity, args.Identity);
            Assert.True(args.IdentityValidationError.IsBad());
        }

        /// <summary>
        /// An empty view manager, which is enough to check that the same instance comes back.
        /// </summary>
        private class ViewManager : IViewManager
        {
        }
    }
}
