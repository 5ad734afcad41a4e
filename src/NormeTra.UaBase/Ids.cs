/*
 * The standard numeric identifiers of namespace 0: as uint constants, which attributes can take,
 * and as NodeIds.
 */
namespace NormeTra.UaBase
{
    /// <summary>
    /// These are compile-time constants, so unlike the NodeId fields below they can appear in
    /// attribute arguments and switch cases. Wrapping one as new NodeId(Ids.ServerRedundancyType)
    /// gives the matching NodeId in namespace 0.
    /// </summary>
    public static class Ids
    {
        public const uint ServerRedundancyType = 2034;
        public const uint NonTransparentRedundancyType = 2039;
        public const uint ServerConfigurationType = 12581;
        public const uint ApplicationConfigurationType = 25731;
    }

    /// <summary>
    /// Each field is built with the default namespace index 0. Because NodeId never changes and
    /// compares by value, one shared instance serves every caller, and == against a freshly built
    /// new NodeId(2253) is true.
    /// </summary>
    public static class ObjectIds
    {
        public static readonly NodeId Server = new NodeId(2253);
        public static readonly NodeId WellKnownRole_Anonymous = new NodeId(15644);
        public static readonly NodeId WellKnownRole_AuthenticatedUser = new NodeId(15656);
        public static readonly NodeId WellKnownRole_Observer = new NodeId(15668);
        /// <summary>
        /// The example grants this role its permissions on the alarm and then reads them back from
        /// the event.
        /// </summary>
        public static readonly NodeId WellKnownRole_Operator = new NodeId(15680);
        public static readonly NodeId WellKnownRole_Engineer = new NodeId(16036);
        public static readonly NodeId WellKnownRole_Supervisor = new NodeId(15692);
        public static readonly NodeId WellKnownRole_ConfigureAdmin = new NodeId(15716);
        public static readonly NodeId WellKnownRole_SecurityAdmin = new NodeId(15704);
    }

    public static class ObjectTypeIds
    {
        /// <summary>
        /// This is the root of the event types in namespace 0.
        /// </summary>
        public static readonly NodeId BaseEventType = new NodeId(2041);
    }

    /// <summary>
    /// The example passes LogObjectType_GetRecords as the MethodDeclarationId of a MethodHandle to
    /// reach the log's GetRecords handler.
    /// </summary>
    public static class MethodIds
    {
        public static readonly NodeId FileType_Open = new NodeId(11580);
        public static readonly NodeId FileType_Close = new NodeId(11583);
        public static readonly NodeId FileType_Read = new NodeId(11585);
        public static readonly NodeId FileType_Write = new NodeId(11588);
        public static readonly NodeId FileType_GetPosition = new NodeId(11590);
        public static readonly NodeId FileType_SetPosition = new NodeId(11593);
        public static readonly NodeId AddressSpaceFileType_ExportNamespace = new NodeId(11615);
        public static readonly NodeId AliasNameCategoryType_FindAlias = new NodeId(23462);
        public static readonly NodeId ConfigurationFileType_CloseAndUpdate = new NodeId(15505);
        public static readonly NodeId ConfigurationFileType_ConfirmUpdate = new NodeId(15508);
        /// <summary>
        /// This is the declaration id that the example hands to the log object's dispatcher.
        /// </summary>
        public static readonly NodeId LogObjectType_GetRecords = new NodeId(19353);
        public static readonly NodeId PriorityMappingTableType_AddPriorityMappingEntry = new NodeId(25229);
        public static readonly NodeId PriorityMappingTableType_DeletePriorityMappingEntry = new NodeId(25231);
        public static readonly NodeId ProvisionableDeviceType_RequestTickets = new NodeId(26873);
        public static readonly NodeId ProvisionableDeviceType_SetRegistrarEndpoints = new NodeId(26875);
        public static readonly NodeId PubSubKeyServiceType_GetSecurityGroup = new NodeId(15910);
        public static readonly NodeId PubSubKeyServiceType_GetSecurityKeys = new NodeId(15907);
        public static readonly NodeId RoleSetType_AddRole = new NodeId(15997);
        public static readonly NodeId RoleSetType_RemoveRole = new NodeId(16000);
        public static readonly NodeId SerializationEntityType_ConfigureSerialization = new NodeId(19839);
        public static readonly NodeId ServerConfigurationType_ApplyChanges = new NodeId(12734);
        public static readonly NodeId ServerConfigurationType_CancelChanges = new NodeId(25698);
        public static readonly NodeId ServerConfigurationType_CreateSelfSignedCertificate = new NodeId(19337);
        public static readonly NodeId ServerConfigurationType_CreateSigningRequest = new NodeId(12731);
        public static readonly NodeId ServerConfigurationType_DeleteCertificate = new NodeId(19340);
        public static readonly NodeId ServerConfigurationType_GetCertificates = new NodeId(32296);
        public static readonly NodeId ServerConfigurationType_GetRejectedList = new NodeId(12775);
        public static readonly NodeId ServerConfigurationType_ResetToServerDefaults = new NodeId(25699);
        public static readonly NodeId ServerConfigurationType_UpdateCertificate = new NodeId(12616);
    }

    /// <summary>
    /// The numbers say nothing about which reference type derives from which; that relation comes
    /// from the server's type table.
    /// </summary>
    public static class ReferenceTypeIds
    {
        /// <summary>
        /// References is the root of the reference type hierarchy in the OPC UA standard.
        /// </summary>
        public static readonly NodeId References = new NodeId(31);
        public static readonly NodeId NonHierarchicalReferences = new NodeId(32);
        public static readonly NodeId HierarchicalReferences = new NodeId(33);
        public static readonly NodeId HasChild = new NodeId(34);
        public static readonly NodeId Organizes = new NodeId(35);
        public static readonly NodeId HasEventSource = new NodeId(36);
        public static readonly NodeId HasModellingRule = new NodeId(37);
        public static readonly NodeId HasEncoding = new NodeId(38);
        public static readonly NodeId HasTypeDefinition = new NodeId(40);
        public static readonly NodeId GeneratesEvent = new NodeId(41);
        public static readonly NodeId Aggregates = new NodeId(44);
        public static readonly NodeId HasSubtype = new NodeId(45);
        public static readonly NodeId HasProperty = new NodeId(46);
        public static readonly NodeId HasComponent = new NodeId(47);
        public static readonly NodeId HasNotifier = new NodeId(48);
        public static readonly NodeId HasOrderedComponent = new NodeId(49);
    }
}
