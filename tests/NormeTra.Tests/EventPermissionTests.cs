/*
 * Tests how a BaseEventModel and a GenericEvent get their role permissions and access restriction
 * through a BaseNodeManager tied to a ServerManager. A model given permissions before Start holds
 * them back, keeping RolePermissions null. After Start it reports them with the two Operator
 * entries merged and the role the server lacks dropped, and events it creates share that object.
 * Passing null permissions falls back to a default set per namespace on the node manager. A
 * GenericEvent instead throws while the server is stopped.
 */
using System;
using NormeTra.UaBase;
using NormeTra.UaServer;
using Xunit;

namespace NormeTra.Tests
{
    public class EventPermissionTests
    {
        private static readonly NodeId Operator = ObjectIds.WellKnownRole_Operator;
        /// <summary>
        /// Not among ServerManager's default roles in force, so Evaluate drops its Call entry and
        /// the role reads None.
        /// </summary>
        private static readonly NodeId UnknownRole = new NodeId(1, 3);

        /// <summary>
        /// Operator is listed twice so the tests can check that Evaluate combines its Browse and
        /// ReceiveEvents entries with a bitwise or.
        /// </summary>
        private static RolePermissionTypeCollection Permissions() => new RolePermissionTypeCollection
        {
            new RolePermissionType { RoleId = Operator, Permissions = PermissionType.Browse },
            new RolePermissionType { RoleId = Operator, Permissions = PermissionType.ReceiveEvents },
            new RolePermissionType { RoleId = UnknownRole, Permissions = PermissionType.Call }
        };

        [Fact]
        public void ModelDefersItsPermissionsUntilTheServerRuns()
        {
            var server = new ServerManager();
            var nodeManager = new BaseNodeManager(server);
            var model = new BaseEventModel();

            // Before Start the model accepts the permissions but withholds them:
            // AreRolePermissionsSet is true while RolePermissions stays null.
            model.SetRolePermissions(Permissions(), nodeManager);
            Assert.True(model.AreRolePermissionsSet);
            Assert.Null(model.RolePermissions);

            // Only the server is started here; the model is not touched again, yet its pending
            // permissions now read as evaluated.
            server.Start();
            Assert.Equal(PermissionType.Browse | PermissionType.ReceiveEvents, model.RolePermissions.GetPermissions(Operator));
            Assert.Equal(PermissionType.None, model.RolePermissions.GetPermissions(UnknownRole));

            // Assert.Same shows the event receives the model's own evaluated object, not an equal
            // one.
            GenericEvent e = model.CreateEvent(new FilterManager(new EventFilter(), server.NamespaceUris), true);
            Assert.Same(model.RolePermissions, e.RolePermissions);
        }

        [Fact]
        public void ModelTakesPermissionsAndRestrictionFromTheSourceNode()
        {
            var server = new ServerManager();
            var nodeManager = new BaseNodeManager(server);
            var node = new Node { RolePermissions = Permissions(), AccessRestrictions = AccessRestrictionType.EncryptionRequired };
            var deferred = new BaseEventModel();

            // Unlike SetRolePermissions, this path leaves AreRolePermissionsSet false before
            // Start, and it withholds the restriction too.
            deferred.SetRolePermissionsAndAccessRestriction(node, nodeManager);
            Assert.False(deferred.AreRolePermissionsSet);
            Assert.Null(deferred.AccessRestriction);

            server.Start();
            GenericEvent e = deferred.CreateEvent(new FilterManager(new EventFilter(), server.NamespaceUris), true);
            Assert.Equal(PermissionType.Browse | PermissionType.ReceiveEvents, e.RolePermissions.GetPermissions(Operator));
            Assert.Equal(AccessRestrictionType.EncryptionRequired, e.AccessRestriction);

            var immediate = new BaseEventModel();
            // A node with neither setting yields null for both, while a null node throws
            // ArgumentException.
            immediate.SetRolePermissionsAndAccessRestriction(new Node(), nodeManager);
            Assert.Null(immediate.RolePermissions);
            Assert.Null(immediate.AccessRestriction);
            Assert.Throws<ArgumentException>(() => immediate.SetRolePermissionsAndAccessRestriction(null, nodeManager));
        }

        [Fact]
        public void ModelFallsBackToTheDefaultOfItsOwnNamespace()
        {
            var server = new ServerManager();
            // The server is started before any permissions are set, so they are evaluated at once.
            server.Start();
            var nodeManager = new BaseNodeManager(server);
            nodeManager.SetDefaultRolePermissions(2, new RolePermissionTypeCollection { new RolePermissionType { RoleId = Operator, Permissions = PermissionType.Read } });

            // With no NodeId of its own, the model falls back to the default of SourceNode's
            // namespace, which grants Read.
            var fromSource = new BaseEventModel { SourceNode = new NodeId(1, 2) };
            fromSource.SetRolePermissions(null, nodeManager);
            Assert.Equal(PermissionType.Read, fromSource.RolePermissions.GetPermissions(Operator));

            // Its own NodeId decides the namespace over SourceNode. The namespace of that NodeId
            // has no default, so nothing is found.
            var ownNamespaceWithoutDefault = new BaseEventModel { NodeId = new NodeId(1, 3), SourceNode = new NodeId(1, 2) };
            ownNamespaceWithoutDefault.SetRolePermissions(null, nodeManager);
            Assert.Null(ownNamespaceWithoutDefault.RolePermissions);
        }

        [Fact]
        public void GenericEventRefusesPermissionsWhileTheServerIsStopped()
        {
            var server = new ServerManager();
            var nodeManager = new BaseNodeManager(server);
            var e = new GenericEvent(new FilterManager(new EventFilter(), server.NamespaceUris)) { SourceNode = new NodeId(1, 2) };

            // Both setters throw while the server is stopped. Assert.Throws demands exactly
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => e.SetRolePermissions(Permissions(), nodeManager));
            Assert.Throws<Exception>(() => e.SetRolePermissionsAndAccessRestriction(new Node(), nodeManager));

            server.Start();
            e.SetRolePermissions(Permissions(), nodeManager);
            Assert.Equal(PermissionType.Browse | PermissionType.ReceiveEvents, e.RolePermissions.GetPermissions(Operator));

            nodeManager.SetDefaultRolePermissions(2, new RolePermissionTypeCollection { new RolePermissionType { RoleId = Operator, Permissions = PermissionType.Write } });
            // Null replaces the earlier Browse | ReceiveEvents with the namespace default of
            // Write.
            e.SetRolePermissions(null, nodeManager);
            Assert.Equal(PermissionType.Write, e.RolePermissions.GetPermissions(Operator));

            // This node has a restriction but no permissions; afterwards the event still reads
            // Write.
            e.SetRolePermissionsAndAccessRestriction(new Node { AccessRestrictions = AccessRestrictionType.SigningRequired }, nodeManager);
            Assert.Equal(AccessRestrictionType.SigningRequired, e.AccessRestriction);
            Assert.Equal(PermissionType.Write, e.RolePermissions.GetPermissions(Operator));

            server.Stop();
            // Stopping the server makes the setters throw again.
            Assert.Throws<Exception>(() => e.SetRolePermissions(null, nodeManager));
        }
    }
}
