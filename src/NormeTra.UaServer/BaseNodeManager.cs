/*
 * The base of the node managers. It answers which role permissions and access restriction apply to
 * a node from the node's own settings, and which role permissions apply by default in a namespace
 * from the defaults its user sets. Role permissions are evaluated against the roles the server has
 * in force at the time they are asked for.
 */
using System.Collections.Generic;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public class BaseNodeManager : INodeManager
    {
        #region Constructors
        public BaseNodeManager(ServerManager server)
        {
            Server = server;
        }
        #endregion

        #region Public Members
        public ServerManager Server { get; }

        /// <summary>
        /// Sets the role permissions that apply to the nodes of a namespace that have none of their own.
        /// </summary>
        public void SetDefaultRolePermissions(ushort namespaceIndex, RolePermissionTypeCollection rolePermissions)
        {
            m_defaultRolePermissions[namespaceIndex] = rolePermissions;
        }

        public bool TryGetDefaultRolePermissions(ushort namespaceIndex, out IRolePermissions rolePermissions)
        {
            rolePermissions = null;

            if (!m_defaultRolePermissions.TryGetValue(namespaceIndex, out var defaults))
            {
                return false;
            }

            rolePermissions = RolePermissions.Evaluate(defaults, Server.EffectiveRoleConfigurations);
            return true;
        }

        public bool TryGetRolePermissions(Node node, out IRolePermissions rolePermissions)
        {
            rolePermissions = null;

            if (node.RolePermissions == null)
            {
                return false;
            }

            rolePermissions = RolePermissions.Evaluate(node.RolePermissions, Server.EffectiveRoleConfigurations);
            return true;
        }

        public bool TryGetAccessRestriction(Node node, out AccessRestrictionType accessRestriction)
        {
            accessRestriction = node.AccessRestrictions.GetValueOrDefault();
            return node.AccessRestrictions.HasValue;
        }
        #endregion

        #region Private Fields
        private readonly Dictionary<ushort, RolePermissionTypeCollection> m_defaultRolePermissions = new Dictionary<ushort, RolePermissionTypeCollection>();
        #endregion
    }
}
