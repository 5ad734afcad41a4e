/*
 * A test double that implements the synchronous and asynchronous method interfaces of ten server
 * models, so one instance can serve as the method handler for any of them. Every call goes through
 * Record, which stores the call's name without any Async suffix and an array of the call's own
 * arguments in Method and Inputs, then returns whatever Status holds. Outputs come from the static
 * fields or small constants, and each sync/async pair hands back the same ones. A test can
 * therefore set Status, call either path and check the same name, inputs and outputs. Only the
 * most recent call is kept.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using NormeTra.UaBase;
using NormeTra.UaServer;

namespace NormeTra.Tests
{
    /// <summary>
    /// Handles every method of every model: records the method's name and inputs, answers Status
    /// and hands back the fixed outputs below.
    /// </summary>
    internal class RecordingHandler :
        IAddressSpaceFileMethods, IAddressSpaceFileAsyncMethods,
        IConfigurationFileMethods, IConfigurationFileAsyncMethods,
        IAliasNameCategoryMethods, IAliasNameCategoryAsyncMethods,
        ILogObjectMethods, ILogObjectAsyncMethods,
        IPriorityMappingTableMethods, IPriorityMappingTableAsyncMethods,
        IProvisionableDeviceMethods, IProvisionableDeviceAsyncMethods,
        IPubSubKeyServiceMethods, IPubSubKeyServiceAsyncMethods,
        IRoleSetMethods, IRoleSetAsyncMethods,
        ISerializationEntityMethods, ISerializationEntityAsyncMethods,
        IServerConfigurationMethods, IServerConfigurationAsyncMethods
    {
        /// <summary>
        /// Fixed byte output shared by Read, the log continuation point, the self-signed
        /// certificate and the signing request. Callers receive this same array instance on every
        /// call, so changing its contents changes what later calls return.
        /// </summary>
        public static readonly byte[] Bytes = { 1, 2 };
        /// <summary>
        /// Array of byte strings used as the security keys, the certificates of GetCertificates and
        /// the rejected list.
        /// </summary>
        public static readonly byte[][] ByteStrings = { new byte[] { 3 } };
        /// <summary>
        /// Node id handed back by GetSecurityGroup and AddRole in both variants.
        /// </summary>
        public static readonly NodeId Id = new NodeId(9, 1);
        /// <summary>
        /// Certificate type ids returned by GetCertificates, one entry to pair with the single
        /// entry of ByteStrings.
        /// </summary>
        public static readonly NodeId[] Ids = { new NodeId(12557) };
        /// <summary>
        /// Ticket list returned by RequestTickets.
        /// </summary>
        public static readonly string[] Strings = { "ticket" };
        /// <summary>
        /// Results returned by ConfigureSerialization. There are always two entries, whatever the
        /// number of properties passed in, since the handler never reads them.
        /// </summary>
        public static readonly int[] Ints = { 0, 1 };
        /// <summary>
        /// Per-target update results returned by CloseAndUpdate, a single Good entry whatever
        /// targets were passed.
        /// </summary>
        public static readonly StatusCode[] Codes = { StatusCodes.Good };
        /// <summary>
        /// Update id returned by CloseAndUpdate in both variants, built once from a fixed Guid so
        /// each call yields an equal value.
        /// </summary>
        public static readonly Uuid Uuid = new Uuid(new Guid("6f1c2f0e-2b8e-4a3b-9c55-0d6a1f3a7b11"));
        /// <summary>
        /// A single alias returned by FindAlias whatever the pattern or reference filter.
        /// </summary>
        public static readonly AliasNameDataType[] Aliases = { new AliasNameDataType { AliasName = new QualifiedName("Pump") } };
        /// <summary>
        /// Log records returned by GetRecords: one record carrying only a message.
        /// </summary>
        public static readonly LogRecordsDataType Records = new LogRecordsDataType { LogRecordArray = new[] { new LogRecord { Message = new LocalizedText("started") } } };

        /// <summary>
        /// Status code that every handler method returns. Set it before a call to make the handler
        /// report success or failure. The out values and result properties are still filled when it
        /// is bad.
        /// </summary>
        public StatusCode Status { get; set; } = StatusCodes.Good;
        /// <summary>
        /// Name of the last handled method with any Async suffix removed, so Open and OpenAsync
        /// both record Open. It stays null until the first call.
        /// </summary>
        public string Method { get; private set; }
        /// <summary>
        /// Arguments of the last call in parameter order, leaving out the request context, the
        /// model and the cancellation token; out parameters are not included. Methods with no
        /// further inputs record an empty array. Arrays and other references are stored as passed,
        /// not copied.
        /// </summary>
        public object[] Inputs { get; private set; }

        /// <summary>
        /// The compiler fills method with the calling member's name, so each handler passes only
        /// its inputs. Each call overwrites both Method and Inputs.
        /// </summary>
        private StatusCode Record(object[] inputs, [CallerMemberName] string method = null)
        {
            // Strips a trailing Async by its length of 5. For example, OpenAsync has 9 characters,
            // so Substring(0, 4) gives Open. Names without the suffix are kept unchanged.
            Method = method.EndsWith("Async") ? method.Substring(0, method.Length - 5) : method;
            Inputs = inputs;
            return Status;
        }

        /// <summary>
        /// Passes its own caller name on explicitly. If Record filled the name itself it would see
        /// RecordAsync and store Record. Task.FromResult yields a completed task, so the recording
        /// is done before the calling handler returns.
        /// </summary>
        private Task<StatusCode> RecordAsync(object[] inputs, [CallerMemberName] string method = null) => Task.FromResult(Record(inputs, method));

        /// <summary>
        /// The out handle must be assigned on every path, so it is set before Record runs. Handle
        /// 11 comes back even when Status is a failure.
        /// </summary>
        public StatusCode Open(RequestContext c, FileModel m, byte mode, out uint fileHandle) { fileHandle = 11; return Record(new object[] { mode }); }
        public StatusCode Close(RequestContext c, FileModel m, uint fileHandle) => Record(new object[] { fileHandle });
        /// <summary>
        /// The requested length is recorded, but the data is always the two-byte Bytes array.
        /// </summary>
        public StatusCode Read(RequestContext c, FileModel m, uint fileHandle, int length, out byte[] data) { data = Bytes; return Record(new object[] { fileHandle, length }); }
        public StatusCode Write(RequestContext c, FileModel m, uint fileHandle, byte[] data) => Record(new object[] { fileHandle, data });
        /// <summary>
        /// Position 12 is a fixed value that GetPositionAsync reports too.
        /// </summary>
        public StatusCode GetPosition(RequestContext c, FileModel m, uint fileHandle, out ulong position) { position = 12; return Record(new object[] { fileHandle }); }
        public StatusCode SetPosition(RequestContext c, FileModel m, uint fileHandle, ulong position) => Record(new object[] { fileHandle, position });
        /// <summary>
        /// Awaiting the already completed task continues at once, so the result is built during the
        /// call and carries the same handle 11 as the sync Open.
        /// </summary>
        public async Task<FileModel.OpenAsyncResult> OpenAsync(RequestContext c, FileModel m, byte mode, CancellationToken t) => new FileModel.OpenAsyncResult { StatusCode = await RecordAsync(new object[] { mode }), FileHandle = 11 };
        public Task<StatusCode> CloseAsync(RequestContext c, FileModel m, uint fileHandle, CancellationToken t) => RecordAsync(new object[] { fileHandle });
        /// <summary>
        /// Data is the shared Bytes array regardless of the length asked for.
        /// </summary>
        public async Task<FileModel.ReadAsyncResult> ReadAsync(RequestContext c, FileModel m, uint fileHandle, int length, CancellationToken t) => new FileModel.ReadAsyncResult { StatusCode = await RecordAsync(new object[] { fileHandle, length }), Data = Bytes };
        public Task<StatusCode> WriteAsync(RequestContext c, FileModel m, uint fileHandle, byte[] data, CancellationToken t) => RecordAsync(new object[] { fileHandle, data });
        public async Task<FileModel.GetPositionAsyncResult> GetPositionAsync(RequestContext c, FileModel m, uint fileHandle, CancellationToken t) => new FileModel.GetPositionAsyncResult { StatusCode = await RecordAsync(new object[] { fileHandle }), Position = 12 };
        public Task<StatusCode> SetPositionAsync(RequestContext c, FileModel m, uint fileHandle, ulong position, CancellationToken t) => RecordAsync(new object[] { fileHandle, position });

        /// <summary>
        /// No arguments beyond context and model, so an empty input array is recorded.
        /// </summary>
        public StatusCode ExportNamespace(RequestContext c, AddressSpaceFileModel m) => Record(new object[0]);
        public Task<StatusCode> ExportNamespaceAsync(RequestContext c, AddressSpaceFileModel m, CancellationToken t) => RecordAsync(new object[0]);

        /// <summary>
        /// Records all five inputs. The three outputs are fixed: Codes, version 8 and the Uuid
        /// field.
        /// </summary>
        public StatusCode CloseAndUpdate(RequestContext c, ConfigurationFileModel m, uint fileHandle, uint version, ConfigurationUpdateTargetType[] targets, double revertAfter, double restartDelay, out StatusCode[] updateResults, out uint newVersion, out Uuid updateId)
        { updateResults = Codes; newVersion = 8; updateId = Uuid; return Record(new object[] { fileHandle, version, targets, revertAfter, restartDelay }); }
        /// <summary>
        /// Records the update id as the Guid it receives.
        /// </summary>
        public StatusCode ConfirmUpdate(RequestContext c, ConfigurationFileModel m, Guid updateId) => Record(new object[] { updateId });
        /// <summary>
        /// Wraps the same fixed outputs as CloseAndUpdate in the model's async result type.
        /// </summary>
        public async Task<ConfigurationFileModel.CloseAndUpdateAsyncResult> CloseAndUpdateAsync(RequestContext c, ConfigurationFileModel m, uint fileHandle, uint version, ConfigurationUpdateTargetType[] targets, double revertAfter, double restartDelay, CancellationToken t)
            => new ConfigurationFileModel.CloseAndUpdateAsyncResult { StatusCode = await RecordAsync(new object[] { fileHandle, version, targets, revertAfter, restartDelay }), UpdateResults = Codes, NewVersion = 8, UpdateId = Uuid };
        public Task<StatusCode> ConfirmUpdateAsync(RequestContext c, ConfigurationFileModel m, Guid updateId, CancellationToken t) => RecordAsync(new object[] { updateId });

        /// <summary>
        /// The pattern and filter are recorded as given, including null, and do not change the
        /// returned Aliases.
        /// </summary>
        public StatusCode FindAlias(RequestContext c, AliasNameCategoryModel m, string pattern, NodeId referenceTypeFilter, out AliasNameDataType[] aliasNodeList) { aliasNodeList = Aliases; return Record(new object[] { pattern, referenceTypeFilter }); }
        public async Task<AliasNameCategoryModel.FindAliasAsyncResult> FindAliasAsync(RequestContext c, AliasNameCategoryModel m, string pattern, NodeId referenceTypeFilter, CancellationToken t)
            => new AliasNameCategoryModel.FindAliasAsyncResult { StatusCode = await RecordAsync(new object[] { pattern, referenceTypeFilter }), AliasNodeList = Aliases };

        /// <summary>
        /// All six query inputs are recorded, the continuation point among them. Bytes is returned
        /// as the next continuation point whatever was passed in.
        /// </summary>
        public StatusCode GetRecords(RequestContext c, LogObjectModel m, DateTime start, DateTime end, uint max, ushort severity, LogRecordMask mask, byte[] continuationPoint, out LogRecordsDataType records, out byte[] continuationPointOut)
        { records = Records; continuationPointOut = Bytes; return Record(new object[] { start, end, max, severity, mask, continuationPoint }); }
        /// <summary>
        /// The records go into the Results property, so the sync and async paths expose the same
        /// object.
        /// </summary>
        public async Task<LogObjectModel.GetRecordsAsyncResult> GetRecordsAsync(RequestContext c, LogObjectModel m, DateTime start, DateTime end, uint max, ushort severity, LogRecordMask mask, byte[] continuationPoint, CancellationToken t)
            => new LogObjectModel.GetRecordsAsyncResult { StatusCode = await RecordAsync(new object[] { start, end, max, severity, mask, continuationPoint }), Results = Records, ContinuationPointOut = Bytes };

        /// <summary>
        /// pcp and dscp are boxed as byte and uint. A boxed int with the same number does not
        /// compare equal, so expected Inputs must use these types.
        /// </summary>
        public StatusCode AddPriorityMappingEntry(RequestContext c, PriorityMappingTableModel m, string uri, string label, byte pcp, uint dscp) => Record(new object[] { uri, label, pcp, dscp });
        public StatusCode DeletePriorityMappingEntry(RequestContext c, PriorityMappingTableModel m, string uri, string label) => Record(new object[] { uri, label });
        public Task<StatusCode> AddPriorityMappingEntryAsync(RequestContext c, PriorityMappingTableModel m, string uri, string label, byte pcp, uint dscp, CancellationToken t) => RecordAsync(new object[] { uri, label, pcp, dscp });
        public Task<StatusCode> DeletePriorityMappingEntryAsync(RequestContext c, PriorityMappingTableModel m, string uri, string label, CancellationToken t) => RecordAsync(new object[] { uri, label });

        /// <summary>
        /// No inputs are recorded; the tickets are the shared Strings array.
        /// </summary>
        public StatusCode RequestTickets(RequestContext c, ProvisionableDeviceModel m, out string[] tickets) { tickets = Strings; return Record(new object[0]); }
        public StatusCode SetRegistrarEndpoints(RequestContext c, ProvisionableDeviceModel m, ApplicationDescription[] registrars) => Record(new object[] { registrars });
        public async Task<ProvisionableDeviceModel.RequestTicketsAsyncResult> RequestTicketsAsync(RequestContext c, ProvisionableDeviceModel m, CancellationToken t) => new ProvisionableDeviceModel.RequestTicketsAsyncResult { StatusCode = await RecordAsync(new object[0]), Tickets = Strings };
        public Task<StatusCode> SetRegistrarEndpointsAsync(RequestContext c, ProvisionableDeviceModel m, ApplicationDescription[] registrars, CancellationToken t) => RecordAsync(new object[] { registrars });

        /// <summary>
        /// Records the group id; the group's node id is always Id.
        /// </summary>
        public StatusCode GetSecurityGroup(RequestContext c, PubSubKeyServiceModel m, string groupId, out NodeId groupNodeId) { groupNodeId = Id; return Record(new object[] { groupId }); }
        /// <summary>
        /// All five outputs are fixed and match the async variant: policy string, first token 5,
        /// the ByteStrings keys, and times of 1.5 and 2.5.
        /// </summary>
        public StatusCode GetSecurityKeys(RequestContext c, PubSubKeyServiceModel m, string groupId, uint startingTokenId, uint count, out string policyUri, out uint firstTokenId, out byte[][] keys, out double timeToNextKey, out double keyLifetime)
        { policyUri = "policy"; firstTokenId = 5; keys = ByteStrings; timeToNextKey = 1.5; keyLifetime = 2.5; return Record(new object[] { groupId, startingTokenId, count }); }
        public async Task<PubSubKeyServiceModel.GetSecurityGroupAsyncResult> GetSecurityGroupAsync(RequestContext c, PubSubKeyServiceModel m, string groupId, CancellationToken t)
            => new PubSubKeyServiceModel.GetSecurityGroupAsyncResult { StatusCode = await RecordAsync(new object[] { groupId }), SecurityGroupNodeId = Id };
        public async Task<PubSubKeyServiceModel.GetSecurityKeysAsyncResult> GetSecurityKeysAsync(RequestContext c, PubSubKeyServiceModel m, string groupId, uint startingTokenId, uint count, CancellationToken t)
            => new PubSubKeyServiceModel.GetSecurityKeysAsyncResult { StatusCode = await RecordAsync(new object[] { groupId, startingTokenId, count }), SecurityPolicyUri = "policy", FirstTokenId = 5, Keys = ByteStrings, TimeToNextKey = 1.5, KeyLifetime = 2.5 };

        /// <summary>
        /// Records the role name and namespace. Every add returns Id, so repeated adds report the
        /// same node.
        /// </summary>
        public StatusCode AddRole(RequestContext c, RoleSetModel m, string roleName, string namespaceUri, out NodeId roleNodeId) { roleNodeId = Id; return Record(new object[] { roleName, namespaceUri }); }
        public StatusCode RemoveRole(RequestContext c, RoleSetModel m, NodeId roleNodeId) => Record(new object[] { roleNodeId });
        public async Task<RoleSetModel.AddRoleAsyncResult> AddRoleAsync(RequestContext c, RoleSetModel m, string roleName, string namespaceUri, CancellationToken t) => new RoleSetModel.AddRoleAsyncResult { StatusCode = await RecordAsync(new object[] { roleName, namespaceUri }), RoleNodeId = Id };
        public Task<StatusCode> RemoveRoleAsync(RequestContext c, RoleSetModel m, NodeId roleNodeId, CancellationToken t) => RecordAsync(new object[] { roleNodeId });

        /// <summary>
        /// Records the properties array itself and returns Ints whatever its length.
        /// </summary>
        public StatusCode ConfigureSerialization(RequestContext c, SerializationEntityModel m, KeyValuePair[] properties, out int[] results) { results = Ints; return Record(new object[] { properties }); }
        public async Task<SerializationEntityModel.ConfigureSerializationAsyncResult> ConfigureSerializationAsync(RequestContext c, SerializationEntityModel m, KeyValuePair[] properties, CancellationToken t)
            => new SerializationEntityModel.ConfigureSerializationAsyncResult { StatusCode = await RecordAsync(new object[] { properties }), Results = Ints };

        /// <summary>
        /// ApplyChanges, CancelChanges and ResetToServerDefaults take no inputs and record empty
        /// arrays, so only the recorded name tells them apart.
        /// </summary>
        public StatusCode ApplyChanges(RequestContext c, ServerConfigurationModel m) => Record(new object[0]);
        public StatusCode CancelChanges(RequestContext c, ServerConfigurationModel m) => Record(new object[0]);
        /// <summary>
        /// Seven inputs are recorded, with the name and address arrays kept by reference. The
        /// certificate returned is Bytes.
        /// </summary>
        public StatusCode CreateSelfSignedCertificate(RequestContext c, ServerConfigurationModel m, NodeId group, NodeId type, string subject, string[] dnsNames, string[] ipAddresses, ushort lifetime, ushort keySize, out byte[] certificate)
        { certificate = Bytes; return Record(new object[] { group, type, subject, dnsNames, ipAddresses, lifetime, keySize }); }
        /// <summary>
        /// The nonce is recorded as passed, null included. The request returned is Bytes.
        /// </summary>
        public StatusCode CreateSigningRequest(RequestContext c, ServerConfigurationModel m, NodeId group, NodeId type, string subject, bool regenerate, byte[] nonce, out byte[] request)
        { request = Bytes; return Record(new object[] { group, type, subject, regenerate, nonce }); }
        public StatusCode DeleteCertificate(RequestContext c, ServerConfigurationModel m, NodeId group, NodeId type) => Record(new object[] { group, type });
        /// <summary>
        /// Returns one type id and one certificate, so the two arrays line up at length one.
        /// </summary>
        public StatusCode GetCertificates(RequestContext c, ServerConfigurationModel m, NodeId group, out NodeId[] types, out byte[][] certificates) { types = Ids; certificates = ByteStrings; return Record(new object[] { group }); }
        public StatusCode GetRejectedList(RequestContext c, ServerConfigurationModel m, out byte[][] certificates) { certificates = ByteStrings; return Record(new object[0]); }
        public StatusCode ResetToServerDefaults(RequestContext c, ServerConfigurationModel m) => Record(new object[0]);
        /// <summary>
        /// Reports on every call that changes must be applied. The key and key format are recorded
        /// but never inspected.
        /// </summary>
        public StatusCode UpdateCertificate(RequestContext c, ServerConfigurationModel m, NodeId group, NodeId type, byte[] certificate, byte[][] issuers, string keyFormat, byte[] key, out bool applyChangesRequired)
        { applyChangesRequired = true; return Record(new object[] { group, type, certificate, issuers, keyFormat, key }); }
        public Task<StatusCode> ApplyChangesAsync(RequestContext c, ServerConfigurationModel m, CancellationToken t) => RecordAsync(new object[0]);
        public Task<StatusCode> CancelChangesAsync(RequestContext c, ServerConfigurationModel m, CancellationToken t) => RecordAsync(new object[0]);
        /// <summary>
        /// Records the same seven inputs as the sync variant, so Inputs compare equal across the
        /// two paths.
        /// </summary>
        public async Task<ServerConfigurationModel.CreateSelfSignedCertificateAsyncResult> CreateSelfSignedCertificateAsync(RequestContext c, ServerConfigurationModel m, NodeId group, NodeId type, string subject, string[] dnsNames, string[] ipAddresses, ushort lifetime, ushort keySize, CancellationToken t)
            => new ServerConfigurationModel.CreateSelfSignedCertificateAsyncResult { StatusCode = await RecordAsync(new object[] { group, type, subject, dnsNames, ipAddresses, lifetime, keySize }), Certificate = Bytes };
        public async Task<ServerConfigurationModel.CreateSigningRequestAsyncResult> CreateSigningRequestAsync(RequestContext c, ServerConfigurationModel m, NodeId group, NodeId type, string subject, bool regenerate, byte[] nonce, CancellationToken t)
            => new ServerConfigurationModel.CreateSigningRequestAsyncResult { StatusCode = await RecordAsync(new object[] { group, type, subject, regenerate, nonce }), CertificateRequest = Bytes };
        public Task<StatusCode> DeleteCertificateAsync(RequestContext c, ServerConfigurationModel m, NodeId group, NodeId type, CancellationToken t) => RecordAsync(new object[] { group, type });
        /// <summary>
        /// The result property names differ from the sync out parameters, such as
        /// CertificateTypeIds for types, but they hold the same arrays.
        /// </summary>
        public async Task<ServerConfigurationModel.GetCertificatesAsyncResult> GetCertificatesAsync(RequestContext c, ServerConfigurationModel m, NodeId group, CancellationToken t)
            => new ServerConfigurationModel.GetCertificatesAsyncResult { StatusCode = await RecordAsync(new object[] { group }), CertificateTypeIds = Ids, Certificates = ByteStrings };
        public async Task<ServerConfigurationModel.GetRejectedListAsyncResult> GetRejectedListAsync(RequestContext c, ServerConfigurationModel m, CancellationToken t)
            => new ServerConfigurationModel.GetRejectedListAsyncResult { StatusCode = await RecordAsync(new object[0]), Certificates = ByteStrings };
        public Task<StatusCode> ResetToServerDefaultsAsync(RequestContext c, ServerConfigurationModel m, CancellationToken t) => RecordAsync(new object[0]);
        /// <summary>
        /// ApplyChangesRequired is true here, as in the sync variant.
        /// </summary>
        public async Task<ServerConfigurationModel.UpdateCertificateAsyncResult> UpdateCertificateAsync(RequestContext c, ServerConfigurationModel m, NodeId group, NodeId type, byte[] certificate, byte[][] issuers, string keyFormat, byte[] key, CancellationToken t)
            => new ServerConfigurationModel.UpdateCertificateAsyncResult { StatusCode = await RecordAsync(new object[] { group, type, certificate, issuers, keyFormat, key }), ApplyChangesRequired = true };
    }
}
