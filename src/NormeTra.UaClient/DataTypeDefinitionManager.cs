/*
 * Keeps a cache of server data type definitions (structures, enumerations, option sets and simple
 * types) for one session, and uses it to decode binary ExtensionObject bodies into generic
 * encodeable objects. Public lookups first try the dictionary under its lock without waiting. On a
 * miss they take a one-slot semaphore, read the server's operation limits if none are set yet, and
 * then fetch what is missing. Fetching reads the definition and name attributes, walks unknown
 * field and base types round by round, resolves built-in types by browsing HasSubtype inversely,
 * and translates browse paths to encoding nodes before the structures are built and registered. On
 * reconnect the session's status event either clears the cache or rewrites each cached id's
 * namespace index to match the new namespace table.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NormeTra.UaBase;

#endregion

namespace NormeTra.UaClient
{
    /// <summary>
    /// Owns the multi-key cache and every server round trip needed to fill it. Public entry points
    /// take the semaphore; private methods ending in Internal expect it to be held already.
    /// </summary>
    public class DataTypeDefinitionManager : IDisposable
    {
        /// <summary>
        /// Used when the server's MaxNodesPerBrowse limit cannot be read or reads as 0; it bounds
        /// the browse that maps an encoding id back to its data type.
        /// </summary>
        public static readonly uint DefaultMaxNodesPerBrowse = 10;

        /// <summary>
        /// Used when the server's MaxNodesPerRead limit cannot be read or reads as 0; it bounds the
        /// batched attribute reads in ReadDataTypeDefinitionsAndNamesAsync.
        /// </summary>
        public static readonly uint DefaultMaxNodesPerRead = 100;

        /// <summary>
        /// Used when the server's MaxNodesPerTranslateBrowsePathsToNodeIds limit cannot be read or
        /// reads as 0; it bounds the encoding-node lookups in GetEncodingIds.
        /// </summary>
        public static readonly uint DefaultMaxNodesPerTranslateBrowsePathsToNodeIds = 10;

        /// <summary>
        /// Guards m_dataTypes. Monitor locks are reentrant, so CreateAndAddStructure can hold this
        /// lock while AddDataType and TryGetDataType take it again on the same thread.
        /// </summary>
        private readonly object m_dictionaryLock = new object();
        private readonly Session m_session;

        /// <summary>
        /// Maps ids to definitions. A structure is stored under its DataTypeId and under each
        /// non-null encoding id, so one definition can sit under up to four keys and Values holds
        /// repeats. The reconnect remap reads Values through Distinct for that reason. The whole
        /// instance is replaced by InitializeDictionary and by the remap.
        /// </summary>
        private Dictionary<NodeId, GenericDataTypeDefinition> m_dataTypes;

        /// <summary>
        /// True right after InitializeDictionary, when only the seeded built-in types are present.
        /// It becomes false as soon as AddDataType stores any further type, and the reconnect
        /// handler uses it to skip remapping.
        /// </summary>
        private bool m_cacheIsClear;

        /// <summary>
        /// One slot, so only one fetch sequence talks to the server at a time. SemaphoreSlim is not
        /// reentrant, which is why the fetch paths call the Internal variants instead of the public
        /// methods once they hold it.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim m_semaphore;

        /// <summary>
        /// Source of definitions from the data type dictionary. It is created only for the Default
        /// and DataTypeDictionaryOnly configurations, or later by SetConfiguration, and it is
        /// replaced whenever the cache is cleared.
        /// </summary>
        private DataTypeManager m_dataTypeManager;

        private GenericDataTypeDefinitionCoverter m_converter;

        /// <summary>
        /// Selects the branch taken in GetStructureDefinitionFromDataTypeIdInternalAsync.
        /// </summary>
        private DataTypeDefinitionManagerConfiguration m_configuration;

        /// <summary>
        /// Read by ConnectionStatusUpdate to choose between clearing the cache, clearing it only
        /// when indices moved, and remapping the cached ids.
        /// </summary>
        private ReconnectBehavior m_reconnectBehavior;

        /// <summary>
        /// The namespace table that the namespace indices of the cached ids refer to. It is
        /// replaced by the session's current table once each reconnect has been handled.
        /// </summary>
        private NamespaceTable m_namespaceUris;

        private bool m_disposed;

        /// <summary>
        /// Caps both recursive walks. They start at counter 1 and recurse only while the counter is
        /// at most 20, so at most 21 rounds run. Anything still unresolved after that stays
        /// unresolved.
        /// </summary>
        private int MaxRecursion => 20;

        public Session Session => this.m_session;

        /// <summary>
        /// Stays 0 until GetOperationLimitsIfRequiredAsync or SetOperationLimits assigns it. It is
        /// passed as MaxOperationsPerRequest to the encoding-to-type browse.
        /// </summary>
        public uint MaxNodesPerBrowse { get; internal set; }

        /// <summary>
        /// Its value 0 is the marker that the server limits have not been read yet. Once it is
        /// nonzero, GetOperationLimitsIfRequiredAsync returns at once.
        /// </summary>
        public uint MaxNodesPerRead { get; internal set; }

        /// <summary>
        /// Passed as MaxOperationsPerRequest when GetEncodingIds translates its three browse paths
        /// per structure.
        /// </summary>
        public uint MaxNodesPerTranslateBrowsePathsToNodeIds { get; internal set; }

        /// <summary>
        /// Raised after a reconnect when at least one cached type received a new namespace index.
        /// It is raised while the dictionary lock is held, and exceptions from handlers are logged
        /// and swallowed.
        /// </summary>
        public event EventHandler<EventArgs> NamespaceMappedAfterReconnect;

        /// <summary>
        /// Rejects a null session, stores the settings, captures the session's namespace table and
        /// seeds the dictionary with built-in types. It then creates the dictionary reader for
        /// configurations that can use it, and subscribes to connection status changes last, so the
        /// handler only ever sees an initialized dictionary.
        /// </summary>
        public DataTypeDefinitionManager(Session session, ReconnectBehavior behavior = ReconnectBehavior.ClearCacheOnNamespaceTableChange,
            DataTypeDefinitionManagerConfiguration configuration = DataTypeDefinitionManagerConfiguration.Default)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            // Interface-call tracing brackets the body. The finally block logs the exit even when
            // an exception leaves the method.
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> {nameof(DataTypeDefinitionManager)}({session.SessionId}, {behavior}, {configuration})");
            }
            try
            {
                this.m_session             = session;
                this.m_configuration       = configuration;
                this.m_reconnectBehavior   = behavior;
                this.m_namespaceUris       = this.m_session.NamespaceUris; // When the session disconnects the NamespaceTable will be replaced.
                                                                           // Store reference to old NamespaceTable because mapping requires
                                                                           // NamespaceUris of the cached DataTypes.

                this.m_semaphore = new System.Threading.SemaphoreSlim(1);

                // Must run before the status handler is attached, because the handler reads
                // m_cacheIsClear and m_dataTypes.
                this.InitializeDictionary();

                // DataTypeDefinitionOnly leaves m_dataTypeManager and m_converter null.
                // SetConfiguration creates them if the configuration is switched later.
                if (configuration == DataTypeDefinitionManagerConfiguration.Default || configuration == DataTypeDefinitionManagerConfiguration.DataTypeDictionaryOnly)
                {
                    this.m_dataTypeManager = new DataTypeManager(session);
                    this.m_converter      = new GenericDataTypeDefinitionCoverter();
                }

                // Detached again in Dispose. Until then the session's status changes drive cache
                // clearing and namespace remapping.
                this.m_session.ConnectionStatusUpdate += this.ConnectionStatusUpdate;
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall("<= DataTypeDefinitionManager");
                }
            }
        }

        /// <summary>
        /// Reacts only to a session that was recreated automatically, or that went from Connecting
        /// to Connected. It then compares the new namespace table with the one the cached ids were
        /// built against. Depending on m_reconnectBehavior it clears the cache, clears it only if
        /// any index moved, or rebuilds the dictionary with rewritten ids. Example: old table [UA,
        /// urn:a, urn:b] and new table [UA, urn:b, urn:a] give a mapping of [0, 2, 1], so indices 1
        /// and 2 are marked as changed.
        /// </summary>
        private void ConnectionStatusUpdate(Session sender, ServerConnectionStatusUpdateEventArgs e)
        {
            if (TraceClientModuleInfo.IncludeProgramFlow)
            {
                TraceClientModuleInfo.ProgramFlow($"=> {nameof(DataTypeDefinitionManager)}.{nameof(this.ConnectionStatusUpdate)}(Status: {e.Status})");
            }
            try
            {
                // InitializeDictionary sets this flag and it stays set until the first
                // non-built-in type is added. With only the built-in types present, nothing is
                // there to remap, but the kept table follows the session's for later mappings.
                if (this.m_cacheIsClear)
                {
                    this.m_namespaceUris = this.Session.NamespaceUris;
                    return; // Cache was cleared. Wait for Connected event.
                }

                // The && binds tighter than ||, so this holds for SessionAutomaticallyRecreated,
                // or for Connecting followed by Connected. Every other transition leaves the cache
                // and the stored table untouched.
                if (e.Status == ServerConnectionStatus.SessionAutomaticallyRecreated || e.PreviousStatus == ServerConnectionStatus.Connecting && e.Status == ServerConnectionStatus.Connected)
                {
                    // The table is replaced before clearing, so later mappings start from the new
                    // table.
                    if (this.m_reconnectBehavior == ReconnectBehavior.ClearCache)
                    {
                        this.m_namespaceUris = this.Session.NamespaceUris; // Don't map DataTypes. ClearCache.
                        if (TraceClientModuleInfo.IncludeInfo)
                        {
                            TraceClientModuleInfo.Info("DataTypeDefinitionManager: Clear Cache");
                        }
                        this.ClearCache();
                    }
                    else
                    {
                        // Indexed by the old namespace index, and gives that URI's index in the
                        // new table. The remap below treats UInt16.MaxValue as a URI that is
                        // absent from the new table.
                        var mapping       = this.Session.NamespaceUris.CreateMapping(this.m_namespaceUris, false); // Map cached DataTypes
                        var updatedUris   = new List<UInt16>();
                        if (mapping != null)
                        {
                            // Collects every old index whose position differs, including URIs that
                            // vanished, because their MaxValue entry never equals the index.
                            // Example: mapping [0, 2, 1] gives updatedUris [1, 2].
                            for (var i = 0; i < mapping.Length; i++)
                            {
                                if (i != mapping[i])
                                {
                                    updatedUris.Add((UInt16) i);
                                }
                            }
                        }

                        // A null mapping also ends up here, since updatedUris stays empty, and the
                        // stored table is simply replaced.
                        if (updatedUris.Count == 0)
                        {
                            this.m_namespaceUris = this.Session.NamespaceUris;
                            return; // All previous Namespaces are still in the new NamespaceTable
                        }

                        // This behavior clears the cache whenever any index moved. The table is
                        // assigned after ClearCache because ClearCache does not touch
                        // m_namespaceUris.
                        if (this.m_reconnectBehavior == ReconnectBehavior.ClearCacheOnNamespaceTableChange)
                        {
                            if (TraceClientModuleInfo.IncludeInfo)
                            {
                                TraceClientModuleInfo.Info("DataTypeDefinitionManager: Clear Cache. NamespaceTable changed.");
                            }
                            this.ClearCache();
                            this.m_namespaceUris = this.Session.NamespaceUris;
                            return;
                        }

                        // Build new Dictionary because Keys are at same time the DataTypeID. So with new Namespaces the Keys
                        // change as well as the DataTypeID.
                        // Therefore the Keys and the DataTypeIDs are updated for all DataTypes in the reverse order to the old NamespaceTable.
                        // So the indexes of the old NamespaceTable.
                        var newDataTypesDictionary        = new Dictionary<NodeId, GenericDataTypeDefinition>();
                        // The old table is printed here, so each line shows the URI with its old
                        // and new index.
                        if (TraceClientModuleInfo.IncludeInfo)
                        {
                            TraceClientModuleInfo.Info("Mapping of Namespaces of cached DataTypeDefinitions {");

                            foreach (var idx in updatedUris)
                            {
                                TraceClientModuleInfo.Info($"    {this.m_namespaceUris[idx]}: {idx} -> {mapping[idx]}");
                            }
                            TraceClientModuleInfo.Info("}");
                        }

                        var count = 0;
                        // The whole rebuild runs under the lock, so readers see either the old
                        // dictionary or the finished new one, never a partial one.
                        lock (this.m_dictionaryLock)
                        {
                            foreach (var dataTypeDefinition in this.m_dataTypes.Values.Distinct()) // The Dictionary holds the Key (DataTypeID) the BinaryEncodingID, the XmlEncodingID and the JsonEncodingID
                            {
                                var dataTypeId = dataTypeDefinition.DataTypeId;
                                // Only the namespace index of the DataTypeId decides whether a
                                // type is rewritten. Types in namespaces that kept their index are
                                // copied over as they are.
                                if (updatedUris.Contains(dataTypeId.NamespaceIndex))
                                {
                                    var newNamespaceIndex = mapping[dataTypeId.NamespaceIndex];
                                    // UInt16.MaxValue means the URI has no index in the new table.
                                    // The type is left out of the new dictionary and is thereby
                                    // dropped from the cache.
                                    if (newNamespaceIndex == UInt16.MaxValue)
                                    {
                                        // Namespace was not added.
                                        if (TraceClientModuleInfo.IncludeInfo)
                                        {
                                            TraceClientModuleInfo.Info(
                                                $"Removed DataType {dataTypeDefinition.Name}. NamespaceMapping not possible.");
                                        }
                                        continue;
                                    }

                                    // The definition object is changed in place rather than
                                    // copied, so anything holding this instance sees the new
                                    // DataTypeId.
                                    dataTypeDefinition.DataTypeId = new NodeId(dataTypeId.IdType, dataTypeId.Identifier, newNamespaceIndex);
                                    newDataTypesDictionary.Add(dataTypeDefinition.DataTypeId, dataTypeDefinition);

                                    if (dataTypeDefinition is GenericStructuredDataTypeDefinition structureDefinition)
                                    {
                                        // Each encoding id is given the data type's new namespace
                                        // index rather than one looked up from its own index, and
                                        // is then registered as an extra key for the same
                                        // structure.
                                        if (structureDefinition.BinaryEncodingId != null)
                                        {
                                            structureDefinition.BinaryEncodingId = new NodeId(structureDefinition.BinaryEncodingId.IdType, structureDefinition.BinaryEncodingId.Identifier, newNamespaceIndex);
                                            newDataTypesDictionary.Add(structureDefinition.BinaryEncodingId, structureDefinition);
                                        }

                                        if (structureDefinition.XmlEncodingId != null)
                                        {
                                            structureDefinition.XmlEncodingId = new NodeId(structureDefinition.XmlEncodingId.IdType, structureDefinition.XmlEncodingId.Identifier, newNamespaceIndex);
                                            newDataTypesDictionary.Add(structureDefinition.XmlEncodingId, structureDefinition);
                                        }

                                        if (structureDefinition.JsonEncodingId != null)
                                        {
                                            structureDefinition.JsonEncodingId = new NodeId(structureDefinition.JsonEncodingId.IdType, structureDefinition.JsonEncodingId.Identifier, newNamespaceIndex);
                                            newDataTypesDictionary.Add(structureDefinition.JsonEncodingId, structureDefinition);
                                        }
                                    }

                                    // Counts rewritten types only. The count decides whether
                                    // NamespaceMappedAfterReconnect is raised.
                                    count++;
                                    if (TraceClientModuleInfo.IncludeData)
                                    {
                                        TraceClientModuleInfo.Data($"{dataTypeDefinition.Name}: New DataTypeId: {dataTypeDefinition.DataTypeId}");
                                    }
                                }
                                else
                                {
                                    newDataTypesDictionary.Add(dataTypeDefinition.DataTypeId, dataTypeDefinition);
                                }
                            }

                            // From now on the cached ids refer to the session's current table,
                            // which becomes the source of the next mapping.
                            this.m_namespaceUris = this.Session.NamespaceUris;

                            if (TraceClientModuleInfo.IncludeInfo)
                            {
                                TraceClientModuleInfo.Info($"{count} DataTypes mapped.");
                            }
                            // Swapping in a new instance, instead of editing the old one, keeps
                            // the old keys from mixing with the new ones during the rebuild.
                            this.m_dataTypes = newDataTypesDictionary;
                            if (count > 0)
                            {
                                this.RaiseNamespaceMappedAfterReconnectEvent();
                            }
                        }
                    }
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeProgramFlow)
                {
                    TraceClientModuleInfo.ProgramFlow("<= DataTypeDefinitionManager.ConnectionStatusUpdate");
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern, guarded by m_disposed so that a second call does nothing. The
        /// status handler is detached first so that no remap runs against the cleared dictionary or
        /// the disposed semaphore.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.m_disposed)
            {
                if (disposing)
                {
                    this.m_session.ConnectionStatusUpdate -= this.ConnectionStatusUpdate;
                    if (this.m_dataTypeManager != null)
                    {
                        this.m_dataTypeManager.Dispose();
                        this.m_dataTypeManager = null;
                    }

                    // The dictionary is cleared but not replaced, so any later lookup simply
                    // misses.
                    this.m_dataTypes.Clear();

                    this.m_semaphore.Dispose();
                }

                this.m_disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Changing the configuration does not clear the cache; types already cached stay in use. A
        /// dictionary reader is created lazily when the new mode may need it. An existing one is
        /// kept even when switching to DataTypeDefinitionOnly.
        /// </summary>
        public void SetConfiguration(DataTypeDefinitionManagerConfiguration configuration)
        {
            this.m_configuration = configuration;
            if (this.m_dataTypeManager == null && configuration != DataTypeDefinitionManagerConfiguration.DataTypeDefinitionOnly)
            {
                this.m_dataTypeManager = new DataTypeManager(this.Session);
                this.m_converter      = new GenericDataTypeDefinitionCoverter();
            }

            if (TraceClientModuleInfo.IncludeInfo)
            {
                TraceClientModuleInfo.Info($"{nameof(DataTypeDefinitionManager)}: Set configuration to {configuration}.");
            }
        }

        /// <summary>
        /// Kept under the old misspelled name and forwards to SetReconnectBehavior.
        /// </summary>
        [Obsolete("Call SetReconnectBehavior instead")]
        public void SetReconnectBevaior(ReconnectBehavior behavior)
        {
            this.SetReconnectBehavior(behavior);
        }

        /// <summary>
        /// Takes effect at the next connection status change. The cache is left as it is.
        /// </summary>
        public void SetReconnectBehavior(ReconnectBehavior behavior)
        {
            this.m_reconnectBehavior = behavior;
            if (TraceClientModuleInfo.IncludeInfo)
            {
                TraceClientModuleInfo.Info($"{nameof(DataTypeDefinitionManager)}: Set ReconnectBehavior to {behavior}.");
            }
        }

        /// <summary>
        /// Drops every cached type and returns to the seeded built-in set. The dictionary reader is
        /// also replaced by a new instance bound to the session. The stored namespace table is left
        /// alone, and callers that need it replaced assign it themselves.
        /// </summary>
        public void ClearCache()
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.ClearCache");
            }
            try
            {
                lock (this.m_dictionaryLock)
                {
                    // Clearing under the lock empties the old instance for any thread still
                    // holding it. InitializeDictionary then installs a fresh instance.
                    this.m_dataTypes.Clear();
                }
                this.InitializeDictionary();
                if (this.m_dataTypeManager != null)
                {
                    this.m_dataTypeManager.Dispose();
                    this.m_dataTypeManager = new DataTypeManager(this.Session);
                    this.m_converter      = new GenericDataTypeDefinitionCoverter();
                }

                if (TraceClientModuleInfo.IncludeInfo)
                {
                    TraceClientModuleInfo.Info($"{nameof(DataTypeDefinitionManager)}: Cache cleared.");
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.ClearCache");
                }
            }
        }

        /// <summary>
        /// Lets the caller preset the server limits. A value of 0 is rejected because 0 in
        /// MaxNodesPerRead means "not read yet" to GetOperationLimitsIfRequiredAsync. Once these
        /// are set, the server's own limits are not read.
        /// </summary>
        public void SetOperationLimits(UInt32 maxNodesPerRead, UInt32 maxNodesPerBrowse, UInt32 maxNodesPerTranslateBrowsePathsToNodeIds)
        {
            if (maxNodesPerRead == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxNodesPerRead), "OperationLimit must not be 0");
            }

            if (maxNodesPerBrowse == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxNodesPerBrowse), "OperationLimit must not be 0");
            }

            if (maxNodesPerTranslateBrowsePathsToNodeIds == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxNodesPerTranslateBrowsePathsToNodeIds), "OperationLimit must not be 0");
            }

            this.MaxNodesPerRead = maxNodesPerRead;
            this.MaxNodesPerBrowse = maxNodesPerBrowse;
            this.MaxNodesPerTranslateBrowsePathsToNodeIds = maxNodesPerTranslateBrowsePathsToNodeIds;
        }

        /// <summary>
        /// Old misspelled name that forwards to ParseValueAsync after tracing the call.
        /// </summary>
        [Obsolete("Use ParseValueAsync instead")]
        public async Task<BaseGenericEncodeableObject> ParseValueAsyc(ExtensionObject value)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> {nameof(DataTypeDefinitionManager)}.{nameof(ParseValueAsyc)}({value?.TypeId}, {value?.Body})");
            }
            return await ParseValueAsync(value).ConfigureAwait(false);
        }

        /// <summary>
        /// Parse an ExtensionObject to a GenericEncodeableObject
        /// If the DataTypDefinition for the value is not in the Cache,
        /// all requiered DataTypDefinitions will be requested from the server.
        /// </summary>
        public async Task<BaseGenericEncodeableObject> ParseValueAsync(ExtensionObject value)
        {
            // Runs in two phases. A fast path decodes with cached definitions and no server calls.
            // Only when something is missing does it take the semaphore and run the fetching path.
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> {nameof(DataTypeDefinitionManager)}.{nameof(ParseValueAsync)}({value?.TypeId}, {value?.Body})");
            }
            try
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // Only binary-encoded bodies are decodable here. XML or JSON bodies, and a null
                // body, are rejected before any cache lookup.
                var body = value.Body as byte[];
                if (body == null)
                {
                    throw new ArgumentException("Cannot decode an ExtensionObject value which is not a byte[].", nameof(value));
                }

                // Try first without the semaphore and fetching. If it succeeds the DataType must be in the Cache already.
                if (this.TryGetDataType(value.TypeId.ToNodeId(this.Session.NamespaceUris), out var dataTypeDefinition))
                {
                    // A binary ExtensionObject carries an encoding id as its TypeId. The hit works
                    // because AddDataType also keys structures by their encoding ids. A cached
                    // entry that is not a structure yields null here.
                    var structureDefinition = dataTypeDefinition as GenericStructuredDataTypeDefinition;

                    BaseGenericEncodeableObject ret;
                    using (var decoder = new BinaryDecoder(body, this.Session.MessageContext))
                    {
                        ret = (BaseGenericEncodeableObject) decoder.ReadGenericEncodeable(null, structureDefinition);
                    }

                    // The synchronous pass throws as soon as a nested ExtensionObject's type is
                    // not cached. The catch then repeats the nested decoding with fetching
                    // enabled, under the semaphore.
                    try
                    {
                        this.ParseFieldsWithAllowSubtypesWithoutFetching(structureDefinition, ret);
                    }
                    catch (Exception)
                    {
                        await this.m_semaphore.WaitAsync().ConfigureAwait(false);
                        try
                        {
                            // Limits are ensured before any batched request. This runs under the
                            // semaphore, so the limits are read at most once even when callers
                            // compete.
                            await this.GetOperationLimitsIfRequiredAsync().ConfigureAwait(false);
                            await this.ParseFieldsWithAllowSubtypesAsync(structureDefinition, ret).ConfigureAwait(false);
                        }
                        finally
                        {
                            this.m_semaphore.Release();
                        }
                    }

                    return ret;
                }

                // Fetch DataTypeDefinition else

                await this.m_semaphore.WaitAsync().ConfigureAwait(false);

                // The try starts after WaitAsync returns, so Release runs only when the slot was
                // actually acquired.
                try
                {
                    await this.GetOperationLimitsIfRequiredAsync().ConfigureAwait(false);
                    // The Internal variant is used because the semaphore is already held. The
                    // cache is checked again inside it, so a type fetched by another caller while
                    // this one waited is reused.
                    return await this.ParseValueInternalAsync(value).ConfigureAwait(false);
                }
                finally
                {
                    this.m_semaphore.Release();
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall("<= DataTypeDefinitionManager.ParseValueAsync");
                }
            }
        }

        /// <summary>
        /// Requires the semaphore to be held. It resolves the encoding id to a structure
        /// definition, fetching it if needed, decodes the body, and then recurses through
        /// ParseFieldsWithAllowSubtypesAsync for nested binary ExtensionObjects.
        /// </summary>
        private async Task<BaseGenericEncodeableObject> ParseValueInternalAsync(ExtensionObject value)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> {nameof(DataTypeDefinitionManager)}.{nameof(ParseValueInternalAsync)}({value?.TypeId}, {value?.Body})");
            }
            try
            {
                // Repeated here because nested ExtensionObjects from
                // ParseFieldsWithAllowSubtypesAsync enter this method directly, without passing
                // through ParseValueAsync.
                var body      = value.Body as byte[];
                if (body == null)
                {
                    throw new ArgumentException("Cannot decode an ExtensionObject value which is not a byte[].", nameof(value));
                }

                // TypeId is converted with the session's current namespace table, so the ids match
                // the keys produced by the latest remap.
                var structureDefinition = await this.GetStructureDefinitionFromEncodingIdAsync(value.TypeId.ToNodeId(this.Session.NamespaceUris)).ConfigureAwait(false);

                BaseGenericEncodeableObject ret;
                using (var decoder = new BinaryDecoder(body, this.Session.MessageContext))
                {
                    ret = (BaseGenericEncodeableObject) decoder.ReadGenericEncodeable(null, structureDefinition);
                }

                await this.ParseFieldsWithAllowSubtypesAsync(structureDefinition, ret).ConfigureAwait(false);
                return ret;
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall("<= DataTypeDefinitionManager.ParseValueAsync");
                }
            }
        }

        /// <summary>
        /// Returns the GenericStructuredDataTypeDefinition of the instance node.
        /// </summary>
        public async Task<GenericStructuredDataTypeDefinition> GetStructureDefinitionFromDataTypeIdAsync(NodeId dataTypeId)
        {
            // Returns the cached definition when present. Otherwise it fetches under the semaphore
            // according to the configuration. A cached entry that is not a structure is returned
            // as null, because of the as-cast.
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.GetStructureDefinitionFromDataTypeIdAsync");
            }
            try
            {
                if (dataTypeId == null)
                {
                    throw new ArgumentNullException(nameof(dataTypeId));
                }

                // Works without locking the semaphore; TryGetDataType takes the dictionary lock
                if (this.TryGetDataType(dataTypeId, out var dataType))
                {
                    if (TraceClientModuleInfo.IncludeData)
                    {
                        TraceClientModuleInfo.Data($"Returning GenericStructuredDataTypeDefinition from cache.");
                    }

                    return dataType as GenericStructuredDataTypeDefinition;
                }

                // Update Cache

                await this.m_semaphore.WaitAsync().ConfigureAwait(false);
                
                try
                {
                    await this.GetOperationLimitsIfRequiredAsync().ConfigureAwait(false);
                    // The Internal method looks the id up again first, so concurrent callers that
                    // waited for the slot do not fetch the same type twice.
                    return await this.GetStructureDefinitionFromDataTypeIdInternalAsync(dataTypeId).ConfigureAwait(false);
                }
                finally
                {
                    this.m_semaphore.Release();
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.GetStructureDefinitionFromDataTypeIdAsync");
                }
            }
        }

        /// <summary>
        /// Builds one structure and everything it needs, in three steps: produce a definition plus
        /// a list of structure work items from the attribute or from the dictionary, resolve the
        /// encoding ids of all listed structures, and then create and register each one.
        /// </summary>
        private async Task<GenericStructuredDataTypeDefinition> GetStructureDefinitionFromDataTypeIdInternalAsync(NodeId dataTypeId)
        {
            // Return Cache if DataType is in the cache
            if (this.TryGetDataType(dataTypeId, out var dataType))
            {
                if (TraceClientModuleInfo.IncludeData)
                {
                    TraceClientModuleInfo.Data($"Returning GenericStructuredDataTypeDefinition from cache.");
                }

                return dataType as GenericStructuredDataTypeDefinition;
            }

            GenericStructuredDataTypeDefinition newStructure = null;
            List<DataTypeRequestedData> allNewStructures    = null;

            switch (this.m_configuration)
            {
                // Default prefers the DataTypeDefinition attribute and falls back to the data type
                // dictionary when the attribute is missing or is not a StructureDefinition, for
                // example an enum definition.
                case DataTypeDefinitionManagerConfiguration.Default:
                {
                    var data = await this.ReadStructureDefinitionAndNameAsync(dataTypeId).ConfigureAwait(false);
                    if (data.DataTypeDefinition == null || !(data.DataTypeDefinition is StructureDefinitionDataType))
                    {
                        // Fetch From Dictionary
                        var result = await this.GetStructureFromDictionaryAsync(dataTypeId, data).ConfigureAwait(false);

                        newStructure  = result.Item1;
                        allNewStructures = result.Item2;
                    }
                    else
                    {
                        // The definition is created empty before its dependencies are fetched. The
                        // root work item holds it, so a dependency that refers back to the root
                        // resolves to this same object.
                        newStructure      = new GenericStructuredDataTypeDefinition
                        {
                            DataTypeId = dataTypeId,
                            Name      = data.Name
                        };

                        data.GenericStructureDefinition = newStructure;
                        allNewStructures                = await this
                            .FetchUnknownDataTypesAsync(data.DataTypeDefinition as StructureDefinitionDataType, data).ConfigureAwait(false);
                    }
                    break;
                }
                // Same as the attribute branch of Default, but a missing or non-structure
                // definition raises KeyNotFoundException instead of falling back.
                case DataTypeDefinitionManagerConfiguration.DataTypeDefinitionOnly:
                {
                    var data = await this.ReadStructureDefinitionAndNameAsync(dataTypeId).ConfigureAwait(false);

                    // Use DataTypeDefinition Read through ReadStructureDefinitionAndNameAsyc
                    if (data.DataTypeDefinition == null || !(data.DataTypeDefinition is StructureDefinitionDataType))
                    {
                        throw new KeyNotFoundException($"Node does not have a StructureDefinition");
                    }

                    newStructure = new GenericStructuredDataTypeDefinition
                    {
                        DataTypeId = dataTypeId,
                        Name      = data.Name
                    };

                    data.GenericStructureDefinition = newStructure;
                    allNewStructures                = await this
                        .FetchUnknownDataTypesAsync(data.DataTypeDefinition as StructureDefinitionDataType, data).ConfigureAwait(false);
                    break;
                }
                case DataTypeDefinitionManagerConfiguration.DataTypeDictionaryOnly:
                {
                    // Only the id is known here. The name is copied from the converter's result
                    // afterwards, because CreateAndAddStructure overwrites the definition's Name
                    // with data.Name.
                    var data = new DataTypeRequestedData { NodeId = dataTypeId };

                    var result = await this.GetStructureFromDictionaryAsync(dataTypeId, data).ConfigureAwait(false);

                    newStructure     = result.Item1;
                    allNewStructures = result.Item2;
                    data.Name       = newStructure.Name;
                    break;
                }
            }

            // Fills the Binary, XML and JSON encoding ids of each work item. CreateAndAddStructure
            // copies them onto the definitions and AddDataType registers them as extra keys.
            await this.GetEncodingIds(allNewStructures).ConfigureAwait(false);

            // The root comes first in the list. Supertypes and field types that are not created
            // yet are found through their placeholder definitions in the same list.
            foreach (var unknownStructure in allNewStructures)
            {
                this.CreateAndAddStructure(unknownStructure, allNewStructures);
            }

            return newStructure;
        }

        /// <summary>
        /// Asks the dictionary reader for the type through its "Default Binary" encoding and
        /// converts the result with the current namespace table. It returns the converted
        /// definition together with a one-entry work list. Any failure is logged and rethrown as
        /// KeyNotFoundException that carries the cause.
        /// </summary>
        private async Task<Tuple<GenericStructuredDataTypeDefinition, List<DataTypeRequestedData>>> GetStructureFromDictionaryAsync(NodeId dataTypeId, DataTypeRequestedData data)
        {
            try
            {
                var dataType = await this.m_dataTypeManager.NewTypeFromDataTypeAsync(dataTypeId, "Default Binary", false).ConfigureAwait(false);
                var def       = this.m_converter.FromGenericStructureDataType(dataType, this.Session.NamespaceUris);

                // When data carries no StructureDefinitionDataType, CreateAndAddStructure attaches
                // no fields of its own and keeps the StructureType the converter set.
                data.GenericStructureDefinition = def;
                var allNewStructures = new List<DataTypeRequestedData> { data };

                return new Tuple<GenericStructuredDataTypeDefinition, List<DataTypeRequestedData>>(def, allNewStructures);
            }
            catch (Exception e)
            {
                if (TraceClientModuleInfo.IncludeWarning)
                {
                    TraceClientModuleInfo.Warning(e, $"Cannot get structure definition from DataTypeDictionary");
                }
                throw new KeyNotFoundException($"Could not get structure definition from DataTypeDictionary", e);
            }
        }

        /// <summary>
        /// Returns the GenericDataTypeDefinition of the instance node.
        /// Does not use current configuration of DataTypeDefinitionManager.
        /// </summary>
        public async Task<GenericDataTypeDefinition> GetDataTypeDefinitionFromDataTypeIdAsync(NodeId dataTypeId)
        {
            // Returns any kind of definition, not only structures, and ignores m_configuration. It
            // checks the cache, checks again under the semaphore, reads the definition and
            // BrowseName attributes, and then builds a simple type, an enumeration or option set,
            // or a structure. Structures are returned directly; the other kinds are looked up
            // again after being added.
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> {nameof(DataTypeDefinitionManager)}.{nameof(GetDataTypeDefinitionFromDataTypeIdAsync)}({dataTypeId})");
            }
            try
            {
                if (dataTypeId == null)
                {
                    throw new ArgumentNullException(nameof(dataTypeId));
                }

                if (this.TryGetDataType(dataTypeId, out var dataType))
                {
                    return dataType;
                }

                await this.m_semaphore.WaitAsync().ConfigureAwait(false);
                try
                {
                    // Second check inside the semaphore, because another caller may have added the
                    // type while this one waited.
                    if (this.TryGetDataType(dataTypeId, out dataType))
                    {
                        return dataType;
                    }

                    await this.GetOperationLimitsIfRequiredAsync().ConfigureAwait(false);

                    var dataTypeNodes = new List<ReadValueId>
                    {
                        new ReadValueId {NodeId = dataTypeId, AttributeId = Attributes.DataTypeDefinition},
                        new ReadValueId {NodeId = dataTypeId, AttributeId = Attributes.BrowseName}
                    };

                    var values = await ServiceClient.ReadAsync(this.m_session, dataTypeNodes).ConfigureAwait(false);

                    // A failed DataTypeDefinition read is taken to mean a type without a
                    // definition, so it is resolved through its supertype chain to a built-in
                    // type.
                    if (values[0].StatusCode.IsBad())
                    {
                        // DataType is a SimpleDataType
                        var data = new DataTypeRequestedData
                        {
                            Name  = (values[1].Value as QualifiedName).Name,
                            NodeId = dataTypeId
                        };
                        var dictionary = new List<DataTypeRequestedData>();
                        // The simple type goes in the first list and the enum list is left empty.
                        // CreateSimpleTypesAndEnumsAsync reads built-in types in that list order.
                        await this.CreateSimpleTypesAndEnumsAsync(new List<DataTypeRequestedData> {data}, dictionary).ConfigureAwait(false);
                    }
                    else
                    {
                        var dataTypeDefinition = ExtensionObject.GetObject<DataTypeDefinitionDataType>(values[0].WrappedValue.ToExtensionObject());
                        if (dataTypeDefinition is EnumDefinitionDataType enumerationDefinition)
                        {
                            var data = new DataTypeRequestedData
                            {
                                DataTypeDefinition = enumerationDefinition,
                                Name              = (values[1].Value as QualifiedName).Name,
                                NodeId            = dataTypeId
                            };

                            // Reversed from the simple case: no simple types, one enum entry. The
                            // built-in type found then decides between enumeration and option set.
                            await this.CreateSimpleTypesAndEnumsAsync(new List<DataTypeRequestedData>(), new List<DataTypeRequestedData> {data})
                                .ConfigureAwait(false);
                        }
                        else if (dataTypeDefinition is StructureDefinitionDataType structureDefinition)
                        {
                            var data = new DataTypeRequestedData
                            {
                                DataTypeDefinition = structureDefinition,
                                Name              = (values[1].Value as QualifiedName).Name
                            };

                            var newStructure = new GenericStructuredDataTypeDefinition
                            {
                                DataTypeId = dataTypeId,
                                Name      = data.Name
                            };

                            data.GenericStructureDefinition = newStructure;
                            data.NodeId                     = dataTypeId;
                            // Same sequence as the attribute path of
                            // GetStructureDefinitionFromDataTypeIdInternalAsync: fetch
                            // dependencies, resolve encodings, then create each structure with the
                            // root first.
                            var allNewStructures = await this.FetchUnknownDataTypesAsync(structureDefinition, data).ConfigureAwait(false);

                            await this.GetEncodingIds(allNewStructures).ConfigureAwait(false);

                            foreach (var unknownStructure in allNewStructures)
                            {
                                this.CreateAndAddStructure(unknownStructure, allNewStructures);
                            }

                            return newStructure;
                        }
                    }

                    // Simple and enum types are only added when their built-in type resolved to
                    // something other than Null. A definition of any other kind adds nothing. Both
                    // cases end in KeyNotFoundException.
                    if (this.TryGetDataType(dataTypeId, out dataType))
                    {
                        return dataType;
                    }

                    throw new KeyNotFoundException($"DataType for {dataTypeId} not found.");
                }
                finally
                {
                    this.m_semaphore.Release();
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= {nameof(DataTypeDefinitionManager)}.{nameof(GetDataTypeDefinitionFromDataTypeIdAsync)}({dataTypeId})");
                }
            }
        }

        /// <summary>
        /// Copies the delegate into a local so that a handler removed between the null check and
        /// the call cannot cause a null invocation. Handler exceptions are logged and not rethrown,
        /// so the remap that raised the event is not interrupted.
        /// </summary>
        private void RaiseNamespaceMappedAfterReconnectEvent()
        {
            var handler = this.NamespaceMappedAfterReconnect;
            if (handler == null)
            {
                return;
            }

            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall("Calling RaiseNamespaceMappedAfterReconnectEvent");
            }

            try
            {
                handler(this, new EventArgs());
            }
            catch (Exception e)
            {
                if (TraceClientModuleInfo.IncludeError)
                {
                    TraceClientModuleInfo.Error(e, "Unexpected error on RaiseNamespaceMappedAfterReconnectEvent");
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall("Done RaiseNamespaceMappedAfterReconnectEvent");
                }
            }
        }

        /// <summary>
        /// Installs a new dictionary seeded with the built-in types. Abstract types such as
        /// BaseDataType, Number, Integer and UInteger map to Variant, and Structure maps to
        /// ExtensionObject. These entries end the supertype walk in GetBuiltInTypesRecAsync: for
        /// example, a custom type whose direct supertype is Enumeration resolves to
        /// BuiltInType.Enumeration in the first round.
        /// </summary>
        private void InitializeDictionary()
        {
            m_dataTypes = new Dictionary<NodeId, GenericDataTypeDefinition>();

            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "BaseDataType", dataTypeId: DataTypeIds.BaseDataType, builtInType: BuiltInType.Variant));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Boolean", dataTypeId: DataTypeIds.Boolean, builtInType: BuiltInType.Boolean));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "ByteString", dataTypeId: DataTypeIds.ByteString, builtInType: BuiltInType.ByteString));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "DataValue", dataTypeId: DataTypeIds.DataValue, builtInType: BuiltInType.DataValue));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "DateTime", dataTypeId: DataTypeIds.DateTime, builtInType: BuiltInType.DateTime));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "DiagnosticInfo", dataTypeId: DataTypeIds.DiagnosticInfo, builtInType: BuiltInType.DiagnosticInfo));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Enumeration", dataTypeId: DataTypeIds.Enumeration, builtInType: BuiltInType.Enumeration));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "ExpandedNodeId", dataTypeId: DataTypeIds.ExpandedNodeId, builtInType: BuiltInType.ExpandedNodeId));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Guid", dataTypeId: DataTypeIds.Guid, builtInType: BuiltInType.Guid));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "LocalizedText", dataTypeId: DataTypeIds.LocalizedText, builtInType: BuiltInType.LocalizedText));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "NodeId", dataTypeId: DataTypeIds.NodeId, builtInType: BuiltInType.NodeId));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Double", dataTypeId: DataTypeIds.Double, builtInType: BuiltInType.Double));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Float", dataTypeId: DataTypeIds.Float, builtInType: BuiltInType.Float));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Int16", dataTypeId: DataTypeIds.Int16, builtInType: BuiltInType.Int16));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Int32", dataTypeId: DataTypeIds.Int32, builtInType: BuiltInType.Int32));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Int64", dataTypeId: DataTypeIds.Int64, builtInType: BuiltInType.Int64));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "SByte", dataTypeId: DataTypeIds.SByte, builtInType: BuiltInType.SByte));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Byte", dataTypeId: DataTypeIds.Byte, builtInType: BuiltInType.Byte));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "UInt16", dataTypeId: DataTypeIds.UInt16, builtInType: BuiltInType.UInt16));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "UInt32", dataTypeId: DataTypeIds.UInt32, builtInType: BuiltInType.UInt32));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "UInt64", dataTypeId: DataTypeIds.UInt64, builtInType: BuiltInType.UInt64));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "QualifiedName", dataTypeId: DataTypeIds.QualifiedName, builtInType: BuiltInType.QualifiedName));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "StatusCode", dataTypeId: DataTypeIds.StatusCode, builtInType: BuiltInType.StatusCode));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "String", dataTypeId: DataTypeIds.String, builtInType: BuiltInType.String));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Structure", dataTypeId: DataTypeIds.Structure, builtInType: BuiltInType.ExtensionObject));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "XmlElement", dataTypeId: DataTypeIds.XmlElement, builtInType: BuiltInType.XmlElement));

            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Number", dataTypeId: DataTypeIds.Number, builtInType: BuiltInType.Variant));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "Integer", dataTypeId: DataTypeIds.Integer, builtInType: BuiltInType.Variant));
            this.AddDataType(new GenericSimpleDataTypeDefinition(name: "UInteger", dataTypeId: DataTypeIds.UInteger, builtInType: BuiltInType.Variant));

            // AddDataType cleared the flag for each seed, so it is set again last to mark the
            // cache as holding only built-in types.
            this.m_cacheIsClear = true;
        }

        /// <summary>
        /// Registers a definition under its DataTypeId and, for structures, under each non-null
        /// encoding id. Dictionary.Add throws on a duplicate key, so every id must be new; callers
        /// check the cache before creating a type. It also marks the cache as no longer clear.
        /// </summary>
        private void AddDataType(GenericDataTypeDefinition dataType)
        {
            lock (this.m_dictionaryLock)
            {
                this.m_dataTypes.Add(dataType.DataTypeId, dataType);

                if (dataType is GenericStructuredDataTypeDefinition structured)
                {
                    // Add DataType by ID as well
                    if (!NodeId.IsNull(structured.BinaryEncodingId))
                    {
                        this.m_dataTypes.Add(structured.BinaryEncodingId, structured);
                    }

                    if (!NodeId.IsNull(structured.XmlEncodingId))
                    {
                        this.m_dataTypes.Add(structured.XmlEncodingId, structured);
                    }

                    if (!NodeId.IsNull(structured.JsonEncodingId))
                    {
                        this.m_dataTypes.Add(structured.JsonEncodingId, structured);
                    }
                }

                this.m_cacheIsClear = false;
            }

            if (TraceClientModuleInfo.IncludeInfo)
            {
                TraceClientModuleInfo.Info($"{nameof(DataTypeDefinitionManager)}: Added DataType {dataType.Name}");
            }
        }

        /// <summary>
        /// Every read of the dictionary goes through this lock. A null id makes the dictionary
        /// throw ArgumentNullException, which is why the public methods reject null ids first.
        /// </summary>
        private bool TryGetDataType(NodeId dataTypeId, out GenericDataTypeDefinition dataType)
        {
            lock (this.m_dictionaryLock)
            {
                return this.m_dataTypes.TryGetValue(dataTypeId, out dataType);
            }
        }

        /// <summary>
        /// Lists the field types and the base type that are not cached yet, each only once.
        /// Structure and Union are skipped as bases because they are the roots of every structure.
        /// Example: fields Int32, MyEnum, MyEnum with base MyBase give [MyEnum, MyBase] when
        /// neither of those is cached.
        /// </summary>
        private IList<NodeId> UnknownDataTypes(StructureDefinitionDataType structureDefinition)
        {
            var ret = new List<NodeId>();

            foreach (var field in structureDefinition.Fields)
            {
                var dataTypeId = field.DataType;
                if (!this.TryGetDataType(dataTypeId, out _) && !ret.Contains(dataTypeId))
                {
                    ret.Add(dataTypeId);
                }
            }

            var baseDataType = structureDefinition.BaseDataType;
            if (baseDataType != DataTypeIds.Structure && baseDataType != DataTypeIds.Union && !this.TryGetDataType(baseDataType, out _) && !ret.Contains(baseDataType))
            {
                ret.Add(baseDataType);
            }

            return ret;
        }

        /// <summary>
        /// Reads the three server limits in one request. Each limit takes the server value when the
        /// read is good and nonzero, and otherwise its default. Afterwards MaxNodesPerRead is
        /// nonzero, so later calls return early. Example: a server reporting 0 for
        /// MaxNodesPerBrowse leaves it at the default of 10.
        /// </summary>
        private async Task GetOperationLimitsIfRequiredAsync()
        {
            if (this.MaxNodesPerRead != 0) // If MaxNodesPerRead is not 0, the others are not 0 either
            {
                return;
            }
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.GetOperationLimitsIfRequiredAsync");
            }
            try
            {
                var operationLimitNodes = new List<ReadValueId>
                {
                    new ReadValueId {NodeId = VariableIds.Server_ServerCapabilities_OperationLimits_MaxNodesPerBrowse,                   AttributeId = Attributes.Value},
                    new ReadValueId {NodeId = VariableIds.Server_ServerCapabilities_OperationLimits_MaxNodesPerRead,                     AttributeId = Attributes.Value},
                    new ReadValueId {NodeId = VariableIds.Server_ServerCapabilities_OperationLimits_MaxNodesPerTranslateBrowsePathsToNodeIds, AttributeId = Attributes.Value},
                };

                // No request settings are passed, because this is the read that discovers the
                // limits.
                var operationLimits = await ServiceClient.ReadAsync(this.m_session, operationLimitNodes).ConfigureAwait(false);

                if (TraceClientModuleInfo.IncludeInfo)
                {
                    TraceClientModuleInfo.Info("DataTypeDefinitionManager.OperationLimits{");
                }

                // Result positions follow the request list: 0 is browse, 1 is read, 2 is
                // translate.
                if (operationLimits[0].StatusCode.IsGood())
                {
                    if (operationLimits[0].WrappedValue.ToUInt32() != 0)
                    {
                        this.MaxNodesPerBrowse = operationLimits[0].WrappedValue.ToUInt32();
                        if (TraceClientModuleInfo.IncludeInfo)
                        {
                            TraceClientModuleInfo.Info($"    Set {nameof(this.MaxNodesPerBrowse)} to {this.MaxNodesPerBrowse}");
                        }
                    }
                }

                if (operationLimits[1].StatusCode.IsGood())
                {
                    if (operationLimits[1].WrappedValue.ToUInt32() != 0)
                    {
                        this.MaxNodesPerRead = operationLimits[1].WrappedValue.ToUInt32();
                        if (TraceClientModuleInfo.IncludeInfo)
                        {
                            TraceClientModuleInfo.Info($"    Set {nameof(this.MaxNodesPerRead)} to {this.MaxNodesPerRead}");
                        }
                    }
                }

                if (operationLimits[2].StatusCode.IsGood())
                {
                    if (operationLimits[2].WrappedValue.ToUInt32() != 0)
                    {
                        this.MaxNodesPerTranslateBrowsePathsToNodeIds = operationLimits[2].WrappedValue.ToUInt32();
                        if (TraceClientModuleInfo.IncludeInfo)
                        {
                            TraceClientModuleInfo.Info($"    Set {nameof(this.MaxNodesPerTranslateBrowsePathsToNodeIds)} to {this.MaxNodesPerTranslateBrowsePathsToNodeIds}");
                        }
                    }
                }

                // Reached with a 0 value when the server value was bad or 0, or when this runs for
                // the first time without a preset.
                if (this.MaxNodesPerBrowse == 0)
                {
                    // Default Value
                    this.MaxNodesPerBrowse = DefaultMaxNodesPerBrowse;
                    if (TraceClientModuleInfo.IncludeInfo)
                    {
                        TraceClientModuleInfo.Info($"    Set {nameof(this.MaxNodesPerBrowse)} to default value {this.MaxNodesPerBrowse}");
                    }
                }

                if (this.MaxNodesPerRead == 0)
                {
                    // Default Value
                    this.MaxNodesPerRead = DefaultMaxNodesPerRead;
                    if (TraceClientModuleInfo.IncludeInfo)
                    {
                        TraceClientModuleInfo.Info($"    Set {nameof(this.MaxNodesPerRead)} to default value {this.MaxNodesPerRead}");
                    }
                }

                if (this.MaxNodesPerTranslateBrowsePathsToNodeIds == 0)
                {
                    // Default Value
                    this.MaxNodesPerTranslateBrowsePathsToNodeIds = DefaultMaxNodesPerTranslateBrowsePathsToNodeIds;
                    if (TraceClientModuleInfo.IncludeInfo)
                    {
                        TraceClientModuleInfo.Info($"    Set {nameof(this.MaxNodesPerTranslateBrowsePathsToNodeIds)} to default value {this.MaxNodesPerTranslateBrowsePathsToNodeIds}");
                    }
                }

                if (TraceClientModuleInfo.IncludeInfo)
                {
                    TraceClientModuleInfo.Info("}");
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.GetOperationLimitsIfRequiredAsync");
                }
            }
        }

        /// <summary>
        /// Maps an encoding id to its structure. It first tries the cache, where structures are
        /// also keyed by encoding id. Otherwise it browses to the owning data type and continues
        /// with the data-type path, which checks the cache again under the new id.
        /// </summary>
        private async Task<GenericStructuredDataTypeDefinition> GetStructureDefinitionFromEncodingIdAsync(NodeId encodingId)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.GetStructureDefinitionFromEncodingIdAsync");
            }
            try
            {
                if (this.TryGetDataType(encodingId, out var dataType))
                {
                    if (TraceClientModuleInfo.IncludeData)
                    {
                        TraceClientModuleInfo.Data($"Returning GenericStructuredDataTypeDefinition from cache.");
                    }

                    return dataType as GenericStructuredDataTypeDefinition;
                }

                var dataTypeId = await this.GetDataTypeIdFromEncodingId(encodingId).ConfigureAwait(false);

                return await this.GetStructureDefinitionFromDataTypeIdInternalAsync(dataTypeId).ConfigureAwait(false);
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.GetStructureDefinitionFromEncodingIdAsync");
                }
            }
        }

        /// <summary>
        /// Browses inverse HasEncoding references restricted to DataType nodes, expecting exactly
        /// one. A bad browse status raises ExternalStatusException; zero or several references
        /// raise StatusException. The expanded target id is cast to a NodeId.
        /// </summary>
        private async Task<NodeId> GetDataTypeIdFromEncodingId(NodeId encodingId)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.GetDataTypeIdFromEncodingId");
            }
            try
            {
                var dataTypeDescription = await ServiceClient.BrowseAsync(
                    client: this.m_session,
                    nodeToBrowse: encodingId,
                    browseContext: new BrowseContext
                    {
                        BrowseDirection = BrowseDirection.Inverse,
                        ReferenceTypeId = ReferenceTypeIds.HasEncoding,
                        NodeClassMask = (uint)NodeClass.DataType,
                    },
                    new RequestSettings
                    {
                        MaxOperationsPerRequest = this.MaxNodesPerBrowse
                    }
                ).ConfigureAwait(false);

                if (dataTypeDescription.StatusCode.IsBad())
                {
                    throw new ExternalStatusException(dataTypeDescription.StatusCode);
                }

                if (dataTypeDescription.References.Count != 1)
                {
                    throw new StatusException(Catalog.Ua_BadUnexpectedError, "Unexpected number of DataTypes");
                }

                return (NodeId) dataTypeDescription.References[0].NodeId;
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.GetDataTypeIdFromEncodingId");
                }
            }
        }

        /// <summary>
        /// Reads DataTypeDefinition and BrowseName in one request. The definition stays null when
        /// its read is not good. SuperTypeId is filled only for structure definitions, because only
        /// they carry a BaseDataType.
        /// </summary>
        private async Task<DataTypeRequestedData> ReadStructureDefinitionAndNameAsync(NodeId dataTypeId)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.ReadStructureDefinitionAndNameAsync");
            }
            try
            {
                var values = await ServiceClient.ReadAsync(
                        this.m_session,
                        new List<ReadValueId>
                        {
                            new ReadValueId { AttributeId = Attributes.DataTypeDefinition, NodeId = dataTypeId },
                            new ReadValueId { AttributeId = Attributes.BrowseName, NodeId = dataTypeId }
                        }
                    )
                    .ConfigureAwait(false);

                DataTypeDefinitionDataType dataTypeDefinition = null;
                if (values[0].StatusCode.IsGood())
                {
                    dataTypeDefinition = ExtensionObject.GetObject<DataTypeDefinitionDataType>(values[0].WrappedValue.ToExtensionObject());
                }

                var definition = dataTypeDefinition as StructureDefinitionDataType;

                return new DataTypeRequestedData
                {
                    NodeId             = dataTypeId,
                    Name              = values[1].WrappedValue.ToQualifiedName().Name,
                    DataTypeDefinition = dataTypeDefinition,
                    SuperTypeId        = definition?.BaseDataType
                };
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.ReadStructureDefinitionAndNameAsync");
                }
            }
        }

        /// <summary>
        /// Returns the work list for the structure: the root entry first, followed by every
        /// structure found while resolving dependencies. Simple types and enumerations go straight
        /// into the cache and are not added to the list. Seeding the list with the root lets cyclic
        /// references back to it resolve to its placeholder.
        /// </summary>
        private async Task<List<DataTypeRequestedData>> FetchUnknownDataTypesAsync(StructureDefinitionDataType structureDefinition, DataTypeRequestedData newData)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.FetchUnknownDataTypesAsync");
            }
            try
            {
                var fetchedData = new List<DataTypeRequestedData> { newData };

                var unknownStructures = this.UnknownDataTypes(structureDefinition);
                if (unknownStructures.Count == 0)
                {
                    return fetchedData;
                }

                await this.FetchUnknownDataTypesRecAsync(unknownStructures, fetchedData, recursionCounter: 1).ConfigureAwait(false);

                return fetchedData;
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.FetchUnknownDataTypesAsync");
                }
            }
        }

        /// <summary>
        /// Processes one round of dependencies. It reads the ids not already in the list, sorts the
        /// results into simple types, enumerations and new structures, and adds the simple types
        /// and enumerations to the cache. New structures get placeholders and join the list, and
        /// their uncached dependencies are fetched in the next round. Example: root A with field B
        /// and enum E, where B has field A: round one reads B and E, caches E and places B, and no
        /// second round follows because A is already listed.
        /// </summary>
        private async Task FetchUnknownDataTypesRecAsync(IList<NodeId> unknownDataTypes, List<DataTypeRequestedData> previouslyCreatedStructures, int recursionCounter)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.FetchUnknownDataTypesRecAsync");
            }
            try
            {
                var alreadyKnown       = new List<DataTypeRequestedData>();
                var unknownDataTypeIds = new List<NodeId>();
                foreach (var nodeId in unknownDataTypes)
                {
                    var alreadyInDictionary = from d in previouslyCreatedStructures where d.NodeId == nodeId select d;
                    if (!alreadyInDictionary.Any())
                    {
                        unknownDataTypeIds.Add(nodeId); // Not requested yet.
                    }
                    else
                    {
                        // Only structure entries ever join the list, so entries found here are
                        // filtered out again by the not-fetched-yet check below and are not
                        // created twice.
                        alreadyKnown.Add(alreadyInDictionary.First());
                    }
                }

                List<DataTypeRequestedData> fetchedUnknownDataTypes;
                if (unknownDataTypeIds.Count > 0)
                {
                    fetchedUnknownDataTypes = await this.ReadDataTypeDefinitionsAndNamesAsync(unknownDataTypeIds).ConfigureAwait(false);

                    fetchedUnknownDataTypes.AddRange(alreadyKnown);
                }
                else
                {
                    fetchedUnknownDataTypes = alreadyKnown;
                }

                // Just for debugging
                if (TraceClientModuleInfo.IncludeData)
                {
                    var block = TraceClientModuleInfo.StartDataBlock();
                    TraceClientModuleInfo.Data(block, "Unknown DataTypes {");
                    foreach (var unknownDataType in fetchedUnknownDataTypes)
                    {
                        TraceClientModuleInfo.Data(block, "    - " + unknownDataType.Name);
                    }
                    TraceClientModuleInfo.Data(block, "}");
                    TraceClientModuleInfo.EndDataBlock(block);
                }


                var unknownEnums       = new List<DataTypeRequestedData>();
                var unknownSimpleTypes = new List<DataTypeRequestedData>();
                var fetchedStructures  = new List<DataTypeRequestedData>();
                foreach (var unknownDataType in fetchedUnknownDataTypes)
                {
                    // A definition that failed to read is also null, so such types are resolved as
                    // simple types through their supertype chain.
                    if (unknownDataType.DataTypeDefinition == null)
                    {
                        // DataType is simple
                        unknownSimpleTypes.Add(unknownDataType);
                        if (TraceClientModuleInfo.IncludeData)
                        {
                            TraceClientModuleInfo.Data("Simple DataType: " + unknownDataType.Name);
                        }
                    }
                    else if (unknownDataType.DataTypeDefinition is EnumDefinitionDataType)
                    {
                        // DataType is EnumerationDataType or OptionSet
                        unknownEnums.Add(unknownDataType);
                        if (TraceClientModuleInfo.IncludeData)
                        {
                            TraceClientModuleInfo.Data("Enumerated DataType: " + unknownDataType.Name);
                        }
                    }
                    else if (unknownDataType.DataTypeDefinition is StructureDefinitionDataType)
                    {
                        // DataType is StructureType, Union or StructureWithOptionalFields
                        if (!previouslyCreatedStructures.Where(d => d.NodeId == unknownDataType.NodeId).Any())
                        {
                            // Not fetched yet
                            fetchedStructures.Add(unknownDataType);
                            if (TraceClientModuleInfo.IncludeData)
                            {
                                TraceClientModuleInfo.Data("Structured DataType: " + unknownDataType.Name);
                            }
                        }
                    }
                }

                // Runs before structures are created, so their simple and enum field types are
                // already cached when CreateAndAddStructure resolves fields.
                await this.CreateSimpleTypesAndEnumsAsync(unknownSimpleTypes, unknownEnums).ConfigureAwait(false);

                // Create Structures
                if (fetchedStructures.Count == 0)
                {
                    return;
                }

                // Just create a dummy object. This is required for adding them to the cache in case
                // there is a cyclic dependency between the structures
                foreach (var unknownStructure in fetchedStructures)
                {
                    var newStructure = new GenericStructuredDataTypeDefinition
                    {
                        DataTypeId = unknownStructure.NodeId,
                        Name      = unknownStructure.Name
                    };
                    unknownStructure.GenericStructureDefinition = newStructure;
                    if (unknownStructure.DataTypeDefinition is StructureDefinitionDataType unknownStructureDefinition)
                    {
                        // Recorded so that CreateAndAddStructure can link the supertype later,
                        // from the cache or from the list.
                        unknownStructure.SuperTypeId = unknownStructureDefinition.BaseDataType;
                    }
                }

                // Appended before the next round is computed, so dependencies that now have
                // placeholders are not fetched again.
                previouslyCreatedStructures.AddRange(fetchedStructures);

                var structuresToFetch = new List<NodeId>();
                foreach (var structure in fetchedStructures)
                {
                    foreach (var dataTypeId in this.UnknownDataTypes(structure.DataTypeDefinition as StructureDefinitionDataType))
                    {
                        if (!structuresToFetch.Contains(dataTypeId) && !previouslyCreatedStructures.Where(d => d.NodeId == dataTypeId).Any())
                        {
                            structuresToFetch.Add(dataTypeId);
                        }
                    }
                }

                // Ids still waiting after the last allowed round are not fetched. Their structures
                // are created with whatever the cache or list holds.
                if (structuresToFetch.Count > 0 && recursionCounter <= this.MaxRecursion)
                {
                    await this.FetchUnknownDataTypesRecAsync(structuresToFetch, previouslyCreatedStructures, recursionCounter + 1).ConfigureAwait(false);
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.FetchUnknownDataTypesRecAsync");
                }
            }
        }

        /// <summary>
        /// Builds three browse paths per structure, for the Binary, XML and JSON encoding nodes in
        /// that order, and translates them in one call. Result index / 3 picks the structure and
        /// the offsets 0, 1 and 2 pick the encoding. Example: with two structures, result 3 is the
        /// binary encoding of structures[1]. Only the first target is used, and a failed path
        /// leaves that id null.
        /// </summary>
        private async Task GetEncodingIds(IList<DataTypeRequestedData> structures)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.GetEncodingIds");
            }
            try
            {

                var browsePaths       = new List<BrowsePath>();
                // The order of these names fixes which result offset fills which encoding id
                // below.
                var encodingNodeNames = new List<QualifiedName>
                {
                    "Default Binary",
                    "Default XML",
                    "Default JSON"
                };

                foreach (var structure in structures)
                {
                    foreach (var encodingNodeName in encodingNodeNames)
                    {
                        browsePaths.Add(
                            new BrowsePath
                            {
                                StartingNode = structure.NodeId,
                                RelativePath = new RelativePath
                                {
                                    Elements = new RelativePathElementCollection
                                    {
                                        new RelativePathElement
                                        {
                                            IsInverse     = false,
                                            ReferenceTypeId = ReferenceTypeIds.HasEncoding,
                                            TargetName    = encodingNodeName
                                        }
                                    }
                                }
                            }
                        );
                    }
                }

                // Targets are expanded ids, so they are converted with the session's current
                // namespace table.
                var browsePathResults = await ServiceClient.TranslateBrowsePathAsync(this.m_session, browsePaths, new RequestSettings { MaxOperationsPerRequest = this.MaxNodesPerTranslateBrowsePathsToNodeIds }).ConfigureAwait(false);

                var index = 0;
                while (index < browsePathResults.Count)
                {
                    var structure = structures[index / encodingNodeNames.Count];
                    if (browsePathResults[index].StatusCode.IsGood())
                    {
                        structure.BinaryEncodingId = browsePathResults[index].Targets[0].TargetId.ToNodeId(this.m_session.NamespaceUris);
                    }

                    if (browsePathResults[index + 1].StatusCode.IsGood())
                    {
                        structure.XmlEncodingId = browsePathResults[index + 1].Targets[0].TargetId.ToNodeId(this.m_session.NamespaceUris);
                    }

                    if (browsePathResults[index + 2].StatusCode.IsGood())
                    {
                        structure.JsonEncodingId = browsePathResults[index + 2].Targets[0].TargetId.ToNodeId(this.m_session.NamespaceUris);
                    }

                    index += encodingNodeNames.Count;
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.GetEncodingIds");
                }
            }
        }

        /// <summary>
        /// Work item carried through a fetch. NodeId and Name come from reads, DataTypeDefinition
        /// is the raw attribute value, SuperTypeId and the encoding ids are filled by later steps,
        /// and GenericStructureDefinition is the placeholder that CreateAndAddStructure completes
        /// and registers.
        /// </summary>
        private class DataTypeRequestedData
        {
            public NodeId NodeId { get; set; }

            public string Name { get; set; }

            public DataTypeDefinitionDataType DataTypeDefinition { get; set; }

            public NodeId SuperTypeId { get; set; }

            public NodeId BinaryEncodingId { get; set; }

            public NodeId XmlEncodingId { get; set; }

            public NodeId JsonEncodingId { get; set; }

            public GenericStructuredDataTypeDefinition GenericStructureDefinition { get; set; }
        }

        /// <summary>
        /// Completes a placeholder from its work item: structure type, name, ids, encodings and
        /// supertype. It then registers it and attaches its fields while holding the dictionary
        /// lock. Adding the structure before its fields lets a field of its own type find it in the
        /// cache. Holding the lock makes lookups from other threads wait until every field is
        /// attached.
        /// </summary>
        private GenericStructuredDataTypeDefinition CreateAndAddStructure(DataTypeRequestedData data, List<DataTypeRequestedData> fetchedData)
        {
            var structureDefinition = data.DataTypeDefinition as StructureDefinitionDataType;
            var structure  = data.GenericStructureDefinition;

            if (structure == null)
            {
                throw new ArgumentException("data.GenericStructureDefinition is null", nameof(structure));
            }

            if (structureDefinition != null)
            {
                structure.StructureType = structureDefinition.StructureType;
            }
            else
            {
                // Without a StructureDefinitionDataType, for example output from the dictionary
                // converter, the structure type already on the definition is kept.
                structure.StructureType = data.GenericStructureDefinition.StructureType;
            }
            structure.Name        = data.Name;
            structure.DataTypeId   = data.NodeId;
            structure.BinaryEncodingId = data.BinaryEncodingId;
            structure.XmlEncodingId    = data.XmlEncodingId;
            structure.JsonEncodingId   = data.JsonEncodingId;

            // Structure and Union as a base mean there is no generic supertype to link.
            if (data.SuperTypeId != null && data.SuperTypeId != DataTypeIds.Structure && data.SuperTypeId != DataTypeIds.Union)
            {
                if (this.TryGetDataType(data.SuperTypeId, out var superType))
                {
                    // A cached supertype that is not a structure yields null here.
                    structure.SuperType = superType as GenericStructuredDataTypeDefinition;
                }
                else
                {
                    // The supertype may still be only a placeholder in the list; it is linked now
                    // and completed when its own turn comes.
                    var superTypeData = fetchedData.FirstOrDefault(d => d.NodeId == data.SuperTypeId);
                    if (superTypeData != null)
                    {
                        structure.SuperType = superTypeData.GenericStructureDefinition;
                    }
                }
            }


            lock (this.m_dictionaryLock)
            {
                this.AddDataType(structure);

                if (structureDefinition != null)
                {
                    foreach (var field in structureDefinition.Fields)
                    {
                        if (!this.TryGetDataType(field.DataType, out var fieldType))
                        {
                            // A field type must be cached already or have a placeholder in the
                            // list. First throws InvalidOperationException when neither holds, for
                            // example for a simple type whose built-in type stayed Null.
                            var fieldData = fetchedData.First(d => d.NodeId == field.DataType);
                            if (fieldData != null)
                            {
                                fieldType = fieldData.GenericStructureDefinition;
                            }
                        }

                        if (fieldType == null)
                        {
                            throw new Exception();
                        }

                        structure.AddField(field, fieldType);
                    }
                }
            }

            // Just for debugging
            if (TraceClientModuleInfo.IncludeData)
            {
                var block = TraceClientModuleInfo.StartDataBlock();
                TraceClientModuleInfo.Data(block, "GenericStructuredDataTypeDefinition {");
                TraceClientModuleInfo.Data(block, "    Name: " + structure.Name);
                TraceClientModuleInfo.Data(block, $"    StructureType: {structure.StructureType}");
                TraceClientModuleInfo.Data(block, "    SuperType: " + structure.SuperType?.Name);
                TraceClientModuleInfo.Data(block, $"    DataTypeId: {structure.DataTypeId}");
                TraceClientModuleInfo.Data(block, $"    BinaryEncodingId: {structure.BinaryEncodingId}");
                TraceClientModuleInfo.Data(block, $"    XmlEncodingId: {structure.XmlEncodingId}");
                TraceClientModuleInfo.Data(block, $"    JsonEncodingId: {structure.JsonEncodingId}");
                TraceClientModuleInfo.Data(block, "    Fields {");
                foreach (var field in structure.Fields)
                {
                    TraceClientModuleInfo.Data(block, $"        {field.Name}, DataType: {field.DataType.Name}, DataTypeId: {field.DataType.DataTypeId}, ValueRank: {field.ValueRank}");
                }
                TraceClientModuleInfo.Data(block, "    }");
                TraceClientModuleInfo.Data(block, "}");
                TraceClientModuleInfo.EndDataBlock(block);
            }

            return structure;
        }

        /// <summary>
        /// Create and add BuiltInTypes, SimpleTypes, Enums and Options
        /// </summary>
        private async Task CreateSimpleTypesAndEnumsAsync(List<DataTypeRequestedData> unknownSimpleDataTypes, List<DataTypeRequestedData> unknownEnumBuiltInTypes)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.CreateSimpleTypesAndEnumsAsync");
            }
            try
            {
                // Create SimpleTypes and Options/Enumerations
                if (unknownSimpleDataTypes.Count > 0 || unknownEnumBuiltInTypes.Count > 0)
                {
                    // Simple ids come first and enum ids after them, so a simple type reads
                    // builtInTypes[i] and an enum reads builtInTypes[simpleCount + i]. Example:
                    // with two simple types and three enums, the second enum reads index 3.
                    var dataTypeIds = new List<NodeId>();
                    dataTypeIds.AddRange(unknownSimpleDataTypes.Select(item => item.NodeId).ToList());
                    dataTypeIds.AddRange(unknownEnumBuiltInTypes.Select(item => item.NodeId).ToList());

                    var builtInTypes = await this.GetBuiltInTypesAsync(dataTypeIds).ConfigureAwait(false);
                    for (var i = 0; i < unknownSimpleDataTypes.Count; i++)
                    {
                        var unknownSimpleDataType = unknownSimpleDataTypes[i];
                        // Null means no cached ancestor was reached within the recursion cap or
                        // that the type has no supertype. Such types are not added.
                        if (builtInTypes[i] != BuiltInType.Null)
                        {
                            // Add simple DataType
                            this.AddDataType(new GenericSimpleDataTypeDefinition(name: unknownSimpleDataType.Name, dataTypeId: unknownSimpleDataType.NodeId, builtInType: builtInTypes[i]));

                            // Just for debugging
                            if (TraceClientModuleInfo.IncludeData)
                            {
                                var block = TraceClientModuleInfo.StartDataBlock();
                                TraceClientModuleInfo.Data(block, "GenericSimpleDataTypeDefinition {");
                                TraceClientModuleInfo.Data(block, "    Name: " + unknownSimpleDataType.Name);
                                TraceClientModuleInfo.Data(block, $"    DataTypeId: {unknownSimpleDataType.NodeId}");
                                TraceClientModuleInfo.Data(block, $"    BuiltInType: {builtInTypes[i]}");
                                TraceClientModuleInfo.Data(block, "}");
                                TraceClientModuleInfo.EndDataBlock(block);
                            }
                        }
                    }

                    // Create EnumerationDataType or OptionSet
                    for (var i = 0; i < unknownEnumBuiltInTypes.Count; i++)
                    {
                        var unknownEnumBuiltInType = unknownEnumBuiltInTypes[i];
                        var builtInType         = builtInTypes[unknownSimpleDataTypes.Count + i];
                        var definition          = unknownEnumBuiltInType.DataTypeDefinition as EnumDefinitionDataType;
                        // Int32 and Enumeration give an enumeration. Byte, UInt16, UInt32, UInt64
                        // and ExtensionObject give option sets of matching width, with
                        // ExtensionObject mapped to a byte string. Any other result, including
                        // Null, throws.
                        if (builtInType == BuiltInType.Int32 || builtInType == BuiltInType.Enumeration)
                        {
                            // Create EnumerationDataType
                            var newEnumerationDefinition = new GenericEnumerationDataTypeDefinition()
                            {
                                Name      = unknownEnumBuiltInType.Name,
                                DataTypeId = unknownEnumBuiltInType.NodeId
                            };

                            foreach (var field in definition.Fields) // definition.Fields is type List<EnumField>
                            {
                                newEnumerationDefinition.AddField(field);
                            }

                            this.AddDataType(newEnumerationDefinition);

                            // Just for debugging
                            if (TraceClientModuleInfo.IncludeData)
                            {
                                var block = TraceClientModuleInfo.StartDataBlock();
                                TraceClientModuleInfo.Data(block, "GenericEnumerationDataTypeDefinition {");
                                TraceClientModuleInfo.Data(block, "    Name: " + newEnumerationDefinition.Name);
                                TraceClientModuleInfo.Data(block, $"    DataTypeId: {newEnumerationDefinition.DataTypeId}");
                                TraceClientModuleInfo.Data(block, "    Fields {");
                                foreach (var field in newEnumerationDefinition.Fields)
                                {
                                    TraceClientModuleInfo.Data(block, $"        {field.Name}, Value: {field.Value}");
                                }
                                TraceClientModuleInfo.Data(block, "    }");
                                TraceClientModuleInfo.Data(block, "}");
                                TraceClientModuleInfo.EndDataBlock(block);
                            }
                        }
                        else
                        {
                            // Create OptionSet
                            GenericOptionSetDataTypeDefinition optionSet;
                            switch (builtInType)
                            {
                                case BuiltInType.Byte:
                                    optionSet = new GenericOptionSetDataTypeDefinition(GenericOptionSetDataTypeDefinition.Length.Byte);
                                    break;
                                case BuiltInType.UInt16:
                                    optionSet = new GenericOptionSetDataTypeDefinition(GenericOptionSetDataTypeDefinition.Length.UInt16);
                                    break;
                                case BuiltInType.UInt32:
                                    optionSet = new GenericOptionSetDataTypeDefinition(GenericOptionSetDataTypeDefinition.Length.UInt32);
                                    break;
                                case BuiltInType.UInt64:
                                    optionSet = new GenericOptionSetDataTypeDefinition(GenericOptionSetDataTypeDefinition.Length.UInt64);
                                    break;
                                case BuiltInType.ExtensionObject:
                                    optionSet = new GenericOptionSetDataTypeDefinition(GenericOptionSetDataTypeDefinition.Length.ByteString);
                                    break;
                                default:
                                    throw new Exception();
                            }

                            optionSet.Name      = unknownEnumBuiltInType.Name;
                            optionSet.DataTypeId = unknownEnumBuiltInType.NodeId;

                            foreach (var field in definition.Fields)
                            {
                                optionSet.AddField(field);
                            }

                            this.AddDataType(optionSet);

                            // Just for debugging
                            if (TraceClientModuleInfo.IncludeData)
                            {
                                var block = TraceClientModuleInfo.StartDataBlock();
                                TraceClientModuleInfo.Data(block, "GenericOptionSetDataTypeDefinition {");
                                TraceClientModuleInfo.Data(block, "    Name: " + optionSet.Name);
                                TraceClientModuleInfo.Data(block, $"    DataTypeId: {optionSet.DataTypeId}");
                                TraceClientModuleInfo.Data(block, $"    BuiltInType: {optionSet.BuiltInType}");
                                TraceClientModuleInfo.Data(block, "    Fields {");
                                foreach (var field in optionSet.Fields)
                                {
                                    TraceClientModuleInfo.Data(block, $"        {field.Name}, Value: {field.Value}");
                                }
                                TraceClientModuleInfo.Data(block, "    }");
                                TraceClientModuleInfo.Data(block, "}");
                                TraceClientModuleInfo.EndDataBlock(block);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.CreateSimpleTypesAndEnumsAsync");
                }
            }
        }

        /// <summary>
        /// Requires the semaphore to be held, because nested types may be fetched. In a structure
        /// it visits every ExtensionObject field; in a union only the selected field.
        /// Binary-encoded values are decoded through ParseValueInternalAsync and written back:
        /// scalars as the decoded object, arrays as new ExtensionObjects wrapping decoded items,
        /// with non-binary items kept as they are. Fields of other value ranks are left unchanged.
        /// </summary>
        private async Task ParseFieldsWithAllowSubtypesAsync(GenericStructuredDataTypeDefinition structureDefinition, BaseGenericEncodeableObject ret)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.ParseFieldsWithAllowSubtypesAsync");
            }
            try
            {
                if (ret is GenericEncodeableStructure structure)
                {
                    // Decode possible ExtensionObjects with AllowSubTypes

                    foreach (var field in structureDefinition.Fields)
                    {
                        if (field.BuiltInType == BuiltInType.ExtensionObject)
                        {
                            if (field.ValueRank == ValueRanks.Scalar) // Scalar
                            {
                                var extensionObject = structure[field.Name].ToExtensionObject();
                                if (extensionObject != null && extensionObject.Encoding == ExtensionObjectEncoding.Binary)
                                {
                                    // Decode subtypes
                                    var encodeableObject = await this.ParseValueInternalAsync(extensionObject).ConfigureAwait(false);
                                    structure[field.Name] = new Variant(encodeableObject);
                                }
                            }
                            else if (field.ValueRank == ValueRanks.OneDimension) // OneDimensional
                            {
                                var extensionObjects = structure[field.Name].ToExtensionObjectArray();
                                if (extensionObjects != null)
                                {
                                    var newExtensionObjects = new List<ExtensionObject>();

                                    foreach (var extensionObject in extensionObjects)
                                    {
                                        if (extensionObject.Encoding == ExtensionObjectEncoding.Binary)
                                        {
                                            // Decode subtypes
                                            var encodeableObject = await this.ParseValueInternalAsync(extensionObject).ConfigureAwait(false);
                                            newExtensionObjects.Add(new ExtensionObject(encodeableObject));
                                        }
                                        else
                                        {
                                            newExtensionObjects.Add(extensionObject);
                                        }
                                    }

                                    structure[field.Name] = new Variant(newExtensionObjects);
                                }
                            }
                        }
                    }
                }
                else if (ret is GenericEncodeableUnion union)
                {
                    // SwitchField is 1-based and 0 selects no field. Example: SwitchField 2
                    // selects Fields[1].
                    if (union.SwitchField > 0 && union.SwitchField <= structureDefinition.Fields.Count())
                    {
                        var field = structureDefinition.Fields[(int) (union.SwitchField - 1)];
                        if (field.BuiltInType == BuiltInType.ExtensionObject)
                        {
                            if (field.ValueRank == ValueRanks.Scalar) // Scalar
                            {
                                var extensionObject = union[field.Name].ToExtensionObject();
                                if (extensionObject != null && extensionObject.Encoding == ExtensionObjectEncoding.Binary)
                                {
                                    // Decode subtypes
                                    var encodeableObject = await this.ParseValueInternalAsync(extensionObject).ConfigureAwait(false);
                                    union[field.Name] = new Variant(encodeableObject);
                                }
                            }
                            else if (field.ValueRank == ValueRanks.OneDimension) // OneDimensional
                            {
                                var extensionObjects    = union[field.Name].ToExtensionObjectArray();
                                var newExtensionObjects = new List<ExtensionObject>();

                                foreach (var extensionObject in extensionObjects)
                                {
                                    if (extensionObject.Encoding == ExtensionObjectEncoding.Binary)
                                    {
                                        // Decode subtypes
                                        var encodeableObject = await this.ParseValueInternalAsync(extensionObject).ConfigureAwait(false);
                                        newExtensionObjects.Add(new ExtensionObject(encodeableObject));
                                    }
                                    else
                                    {
                                        newExtensionObjects.Add(extensionObject);
                                    }
                                }

                                union[field.Name] = new Variant(newExtensionObjects);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.ParseFieldsWithAllowSubtypesAsync");
                }
            }
        }

        /// <summary>
        /// Parse Fields if the ExtensionObject contains the right Type already.
        /// </summary>
        /// <param name="structureDefinition"></param>
        /// <param name="ret"></param>
        private void ParseFieldsWithAllowSubtypesWithoutFetching(GenericStructuredDataTypeDefinition structureDefinition, BaseGenericEncodeableObject ret)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.ParseFieldsWithAllowSubtypesWithoutFetching");
            }
            try
            {
                if (ret is GenericEncodeableStructure structure)
                {
                    ExtensionObject extensionObject;
                    Variant variant;
                    // Decode possible ExtensionObjects with AllowSubTypes

                    foreach (var field in structureDefinition.Fields)
                    {
                        if (field.BuiltInType == BuiltInType.ExtensionObject)
                        {
                            if (field.ValueRank == ValueRanks.Scalar) // Scalar
                            {
                                variant       = structure[field.Name];
                                extensionObject = variant.ToExtensionObject();
                                if (extensionObject.Encoding == ExtensionObjectEncoding.Binary)
                                {
                                    // Decode subtypes
                                    var encodeableObject = this.ParseValueInternalWithoutFetching(extensionObject);
                                    structure[field.Name] = new Variant(encodeableObject);
                                    continue;
                                }
                            }
                            else if (field.ValueRank == ValueRanks.OneDimension) // OneDimensional
                            {
                                variant = structure[field.Name];
                                var extensionObjects = variant.ToExtensionObjectArray();
                                var                 newExtensionObjects = new List<ExtensionObject>();

                                foreach (var loopExtensionObject in extensionObjects)
                                {
                                    if (loopExtensionObject.Encoding == ExtensionObjectEncoding.Binary)
                                    {
                                        // Decode subtypes
                                        var encodeableObject = this.ParseValueInternalWithoutFetching(loopExtensionObject);
                                        newExtensionObjects.Add(new ExtensionObject(encodeableObject));
                                    }
                                    else
                                    {
                                        newExtensionObjects.Add(loopExtensionObject);
                                    }
                                }

                                structure[field.Name] = new Variant(newExtensionObjects);
                                continue;
                            }
                        }
                    }
                }
                else if (ret is GenericEncodeableUnion union)
                {
                    if (union.SwitchField > 0 && union.SwitchField <= structureDefinition.Fields.Count())
                    {
                        var field = structureDefinition.Fields[(int) (union.SwitchField - 1)];
                        if (field.BuiltInType == BuiltInType.ExtensionObject)
                        {
                            Variant           variant;
                            if (field.ValueRank == ValueRanks.Scalar) // Scalar
                            {
                                variant      = union[field.Name];
                                var extensionObject = variant.ToExtensionObject();
                                if (extensionObject.Encoding == ExtensionObjectEncoding.Binary)
                                {
                                    // Decode subtypes
                                    var encodeableObject = this.ParseValueInternalWithoutFetching(extensionObject);
                                    union[field.Name] = new Variant(encodeableObject);
                                    // A union has only one active field, so once it is decoded
                                    // nothing is left to visit.
                                    return;
                                }
                            }
                            else if (field.ValueRank == ValueRanks.OneDimension) // OneDimensional
                            {
                                variant = union[field.Name];
                                var extensionObjects    = variant.ToExtensionObjectArray();
                                var newExtensionObjects = new List<ExtensionObject>();

                                foreach (var extensionObject in extensionObjects)
                                {
                                    if (extensionObject.Encoding == ExtensionObjectEncoding.Binary)
                                    {
                                        // Decode subtypes
                                        var encodeableObject = this.ParseValueInternalWithoutFetching(extensionObject);
                                        newExtensionObjects.Add(new ExtensionObject(encodeableObject));
                                    }
                                    else
                                    {
                                        newExtensionObjects.Add(extensionObject);
                                    }
                                }
                                union[field.Name] = new Variant(newExtensionObjects);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.ParseFieldsWithAllowSubtypesWithoutFetching");
                }
            }
        }

        /// <summary>
        /// Decodes one nested value using the cache only, then recurses into its fields the same
        /// way. It throws ArgumentException when the encoding id is not cached.
        /// </summary>
        private BaseGenericEncodeableObject ParseValueInternalWithoutFetching(ExtensionObject value)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> {nameof(DataTypeDefinitionManager)}.{nameof(ParseValueInternalWithoutFetching)}({value?.TypeId}, {value?.Body})");
            }
            try
            {
                if (!this.TryGetDataType(value.TypeId.ToNodeId(this.Session.NamespaceUris), out var dataTypeDefinition))
                {
                    throw new ArgumentException("DataType not in cache", nameof(value));
                }

                var structureDefinition = dataTypeDefinition as GenericStructuredDataTypeDefinition;

                BaseGenericEncodeableObject ret;
                using (var decoder = new BinaryDecoder(value.Body as byte[], this.Session.MessageContext))
                {
                    ret = (BaseGenericEncodeableObject) decoder.ReadGenericEncodeable(null, structureDefinition);
                }

                this.ParseFieldsWithAllowSubtypesWithoutFetching(structureDefinition, ret);
                return ret;
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.ParseValueInternalWithoutFetching");
                }
            }
        }

        /// <summary>
        /// Reads BrowseName and DataTypeDefinition for each id in one batched request, with maxAge
        /// 0 and the MaxNodesPerRead limit. Results alternate name and definition, so pair i / 2
        /// belongs to dataTypeIds[i / 2]. Example: for [X, Y], results 2 and 3 describe Y. A failed
        /// name read leaves Name null. A bad, empty or non-ExtensionObject definition leaves
        /// DataTypeDefinition null, which the caller treats as a simple type.
        /// </summary>
        private async Task<List<DataTypeRequestedData>> ReadDataTypeDefinitionsAndNamesAsync(IList<NodeId> dataTypeIds)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.ReadDataTypeDefinitionsAndNamesAsync");
            }

            if (TraceClientModuleInfo.IncludeData)
            {
                var block = TraceClientModuleInfo.StartDataBlock();
                TraceClientModuleInfo.Data(block, "Reading DataTypeDefinitions for {");
                foreach (var dataTypeId in dataTypeIds)
                {
                    TraceClientModuleInfo.Data(block, $"    {dataTypeId}");
                }
                TraceClientModuleInfo.Data(block, "}");
                TraceClientModuleInfo.EndDataBlock(block);
            }

            try
            {
                var request = new List<ReadValueId>();
                foreach (var dataTypeId in dataTypeIds)
                {
                    request.Add(new ReadValueId {NodeId = dataTypeId, AttributeId = Attributes.BrowseName});
                    request.Add(new ReadValueId {NodeId = dataTypeId, AttributeId = Attributes.DataTypeDefinition});
                }

                var responseValues = await ServiceClient.ReadAsync(this.m_session, request, maxAge: 0, timestamps: TimestampsToReturn.Neither, new RequestSettings { MaxOperationsPerRequest = this.MaxNodesPerRead }).ConfigureAwait(false);

                // Read value from data values and return new DataTypeRequestedData list
                var unknownDataTypes = new List<DataTypeRequestedData>();

                var block = TraceClientModuleInfo.StartDataBlock();

                if (TraceClientModuleInfo.IncludeData)
                {
                    TraceClientModuleInfo.Data(block, "Read Results {");
                }

                for (var i = 0; i < responseValues.Count; i += 2)
                {
                    var newData = new DataTypeRequestedData
                    {
                        NodeId = dataTypeIds[i / 2]
                    };

                    unknownDataTypes.Add(newData);

                    if (responseValues[i].StatusCode.IsGood() && responseValues[i].Value is QualifiedName value)
                    {
                        newData.Name = value.Name;
                        if (TraceClientModuleInfo.IncludeData)
                        {
                            TraceClientModuleInfo.Data(block, $"    DataTypeName {newData.Name} for DataTypeId {newData.NodeId}");
                        }
                    }
                    else
                    {
                        if (TraceClientModuleInfo.IncludeData)
                        {
                            TraceClientModuleInfo.Data(block, $"    DataTypeName for DataTypeId {newData.NodeId} not found");
                        }
                    }

                    if (!responseValues[i + 1].StatusCode.IsBad() && !responseValues[i + 1].WrappedValue.IsNull)
                    {
                        var extensionObject = responseValues[i + 1].Value as ExtensionObject;

                        if (extensionObject != null)
                        {
                            newData.DataTypeDefinition = ExtensionObject.GetObject<DataTypeDefinitionDataType>(extensionObject);
                            if (TraceClientModuleInfo.IncludeData)
                            {
                                if (newData.DataTypeDefinition != null)
                                {
                                    TraceClientModuleInfo.Data(block, $"    DataTypeDefinition for DataTypeId {newData.NodeId} found");
                                }
                                else
                                {
                                    TraceClientModuleInfo.Data(block, $"    DataTypeDefinition for DataTypeId {newData.NodeId} not found");
                                }
                            }
                        }
                    }
                }

                if (TraceClientModuleInfo.IncludeData)
                {
                    TraceClientModuleInfo.Data(block, "}");
                }
                if (TraceClientModuleInfo.IncludeData)
                {
                    TraceClientModuleInfo.EndDataBlock(block);
                }

                return unknownDataTypes;
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.ReadDataTypeDefinitionsAndNamesAsync");
                }
            }
        }

        /// <summary>
        /// Parallel lists aligned with the requested ids. A Null entry in BuiltInTypes means
        /// unresolved, and IntermediateDataTypeIds holds how far up its supertype chain the walk
        /// has got.
        /// </summary>
        private class GetBuiltInTypeData
        {
            public List<BuiltInType> BuiltInTypes { get; set; }

            public List<NodeId> IntermediateDataTypeIds { get; set; }
        }

        /// <summary>
        /// Starts every id as unresolved at its own node and runs the supertype walk. The returned
        /// list has one built-in type per input id, in input order.
        /// </summary>
        private async Task<List<BuiltInType>> GetBuiltInTypesAsync(IList<NodeId> dataTypeIds)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.GetBuiltInTypesAsync");
            }

            if (TraceClientModuleInfo.IncludeData)
            {
                var block = TraceClientModuleInfo.StartDataBlock();
                TraceClientModuleInfo.Data(block, "Get BuiltInTypes for {");
                foreach (var dataTypeId in dataTypeIds)
                {
                    TraceClientModuleInfo.Data(block, $"    {dataTypeId}");
                }
                TraceClientModuleInfo.Data(block, "}");
                TraceClientModuleInfo.EndDataBlock(block);
            }

            try
            {
                var data = new GetBuiltInTypeData
                {
                    BuiltInTypes             = new List<BuiltInType>(),
                    IntermediateDataTypeIds = new List<NodeId>()
                };

                foreach (var dataTypeId in dataTypeIds)
                {
                    data.BuiltInTypes.Add(BuiltInType.Null);
                    data.IntermediateDataTypeIds.Add(dataTypeId);
                }

                await this.GetBuiltInTypesRecAsync(data, recursionCounter: 1).ConfigureAwait(false);

                return data.BuiltInTypes;
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.GetBuiltInTypesAsync");
                }
            }
        }

        /// <summary>
        /// Runs one round of the supertype walk. A single BrowseList call fetches inverse
        /// HasSubtype references for every unresolved entry. A cached supertype supplies the
        /// built-in type; an uncached one becomes the next position and triggers another round.
        /// Example: MyInt below MyBaseInt below Int32 moves to MyBaseInt in round one and resolves
        /// to Int32 in round two.
        /// </summary>
        private async Task GetBuiltInTypesRecAsync(GetBuiltInTypeData data, int recursionCounter)
        {
            if (TraceClientModuleInfo.IncludeInterfaceCall)
            {
                TraceClientModuleInfo.InterfaceCall($"=> DataTypeDefinitionManager.GetBuiltInTypesRecAsync");
            }
            try
            {

                var browseDescriptions = new List<BrowseDescription>();
                for (var i = 0; i < data.BuiltInTypes.Count; i++)
                {
                    if (data.BuiltInTypes[i] == BuiltInType.Null)
                    {
                        browseDescriptions.Add(new BrowseDescription
                        {
                            BrowseDirection = BrowseDirection.Inverse,
                            ReferenceTypeId = ReferenceTypeIds.HasSubtype,
                            NodeId         = data.IntermediateDataTypeIds[i]
                        });
                    }
                }

                // No request settings are passed here, so this browse is not split by
                // MaxNodesPerBrowse.
                var browseResults = await ServiceClient.BrowseListAsync(this.m_session, browseDescriptions).ConfigureAwait(false);

                var foundUnknownDataType = false;
                var intermediateIndex   = 0;
                for (var i = 0; i < data.BuiltInTypes.Count; i++)
                {
                    if (data.BuiltInTypes[i] == BuiltInType.Null)
                    {
                        // Browse results cover only the unresolved entries, in order, so a
                        // separate counter walks them in step with the Null entries.
                        var references = browseResults[intermediateIndex++];

                        // With no supertype the entry stays Null. It is browsed again at the same
                        // node only if another entry starts a new round.
                        if (references.Count == 0)
                        {
                            if (TraceClientModuleInfo.IncludeData)
                            {
                                TraceClientModuleInfo.Data($"No super type found for node {data.IntermediateDataTypeIds[i]}");
                            }
                        }
                        else if (references.Count != 1)
                        {
                            // Only single inheritance is allowed for Datatypes
                            throw new StatusException(Catalog.Ua_BadUnexpectedError);
                        }
                        else
                        {
                            var superTypeId = (NodeId) references[0].NodeId;

                            // A RootFolder supertype is ignored: the entry stays Null and does not
                            // start a new round by itself.
                            if (superTypeId != ObjectIds.RootFolder)
                            {
                                if (this.TryGetDataType(superTypeId, out var superType))
                                {
                                    // Got the BuiltInType
                                    data.BuiltInTypes[i] = superType.BuiltInType;
                                }
                                else
                                {
                                    // Found next intermediate dataType to go to the next recursion step
                                    data.IntermediateDataTypeIds[i] = superTypeId;
                                    foundUnknownDataType           = true;
                                }
                            }
                        }
                    }
                }

                if (foundUnknownDataType && recursionCounter <= this.MaxRecursion)
                {
                    await this.GetBuiltInTypesRecAsync(data, recursionCounter + 1).ConfigureAwait(false);
                }
            }
            finally
            {
                if (TraceClientModuleInfo.IncludeInterfaceCall)
                {
                    TraceClientModuleInfo.InterfaceCall($"<= DataTypeDefinitionManager.GetBuiltInTypesRecAsync");
                }
            }
        }

        /// <summary>
        /// Chooses the branch taken by GetStructureDefinitionFromDataTypeIdInternalAsync, and
        /// whether the dictionary reader is created in the constructor and in SetConfiguration.
        /// </summary>
        public enum DataTypeDefinitionManagerConfiguration
        {
            /// <summary>
            /// Requests the Metadata from the DataTypeDefinition Attribute
            /// </summary>
            Default = 0,
            /// <summary>
            /// Only requests the Metadata from the DataTypeDefinition Attribute. Fails with exception if case the attribute is not available.
            /// </summary>
            DataTypeDefinitionOnly = 1,
            /// <summary>
            /// Only requests the DataTypeDictioary
            /// </summary>
            DataTypeDictionaryOnly = 2
        }

        /// <summary>
        /// Read by ConnectionStatusUpdate after an automatic session recreation or a
        /// Connecting-to-Connected transition. The constructor's default is
        /// ClearCacheOnNamespaceTableChange.
        /// </summary>
        public enum ReconnectBehavior
        {
            /// <summary>
            /// Checks if the NamespaceTable has changed after a reconnect. If options (a) none one DataTypeDefinition is in the cache
            /// or (b) the NamespaceUris in the old NamespaceTable are also in the new NamespaceTable (maybe on different indices) the cache is kept
            /// otherwise the cache is cleared. For (b) all DataTypes will be mapped to the new indices of the NamespaceUris.
            /// </summary>
            ClearCacheOnNamespaceTableChange,

            /// <summary>
            /// Like above but the cache is kept. All DataTypes are mapped to the new indices of the NamespaceUris. DataTypes with NamespaceUris in
            /// the old NamespaceTable but not in the new NamespaceUris will be removed.
            /// </summary>
            MapCachedIdsIfRequired,

            /// <summary>
            /// Drop cache on each reconnect
            /// </summary>
            ClearCache
        }
    }
}
