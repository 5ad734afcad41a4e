/*
 * The server that the node managers belong to. It holds the namespace table, the type table with
 * the standard reference-type hierarchy, a default request context that carries the type table, and
 * the roles in force: the well-known roles unless its user changes the list. IsRunning is set by
 * Start and cleared by Stop.
 */
using System.Collections.Generic;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public class ServerManager
    {
        #region Constructors
        public ServerManager()
        {
            NamespaceUris = new NamespaceTable();
            TypeTable = new TypeTable();
            DefaultRequestContext = new RequestContext { TypeTable = TypeTable };
            EffectiveRoleConfigurations = new List<NodeId>
            {
                ObjectIds.WellKnownRole_Anonymous,
                ObjectIds.WellKnownRole_AuthenticatedUser,
                ObjectIds.WellKnownRole_Observer,
                ObjectIds.WellKnownRole_Operator,
                ObjectIds.WellKnownRole_Engineer,
                ObjectIds.WellKnownRole_Supervisor,
                ObjectIds.WellKnownRole_ConfigureAdmin,
                ObjectIds.WellKnownRole_SecurityAdmin
            };
        }
        #endregion

        #region Public Properties
        public bool IsRunning { get; private set; }

        public NamespaceTable NamespaceUris { get; }

        public TypeTable TypeTable { get; }

        public RequestContext DefaultRequestContext { get; }

        /// <summary>
        /// The ids of the roles in force; role permissions of other roles are dropped.
        /// </summary>
        public List<NodeId> EffectiveRoleConfigurations { get; }
        #endregion

        #region Public Methods
        public void Start()
        {
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }
        #endregion
    }
}
