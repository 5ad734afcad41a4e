/*
 * The standard enumerations and option sets.
 */
using System;

namespace NormeTra.UaBase
{
    /// <summary>
    /// This sets which way a browse follows references from the starting node; the example browse
    /// uses Forward.
    /// </summary>
    public enum BrowseDirection
    {
        Forward = 0,
        Inverse = 1,
        Both = 2
    }

    /// <summary>
    /// The values are bit flags that combine with bitwise or, for example SigningRequired |
    /// SessionRequired = 5.
    /// </summary>
    [Flags]
    public enum AccessRestrictionType : ushort
    {
        None = 0,
        SigningRequired = 1,
        EncryptionRequired = 2,
        SessionRequired = 4,
        ApplyRestrictionsToBrowse = 8
    }

    /// <summary>
    /// Each permission is one bit, so a role's set is the or of its bits; Browse | ReceiveEvents =
    /// 2049.
    /// </summary>
    [Flags]
    public enum PermissionType : uint
    {
        None = 0,
        Browse = 1,
        ReadRolePermissions = 2,
        WriteAttribute = 4,
        WriteRolePermissions = 8,
        WriteHistorizing = 16,
        Read = 32,
        Write = 64,
        ReadHistory = 128,
        InsertHistory = 256,
        ModifyHistory = 512,
        DeleteHistory = 1024,
        ReceiveEvents = 2048,
        Call = 4096,
        AddReference = 8192,
        RemoveReference = 16384,
        DeleteNode = 32768,
        AddNode = 65536
    }

    public enum ApplicationType
    {
        Server = 0,
        Client = 1,
        ClientAndServer = 2,
        DiscoveryServer = 3
    }

    public enum RedundancySupport
    {
        None = 0,
        Cold = 1,
        Warm = 2,
        Hot = 3,
        Transparent = 4,
        HotAndMirrored = 5
    }

    /// <summary>
    /// Running is 0, so an unset ServerState field, which holds the C# default of 0, reads as
    /// Running.
    /// </summary>
    public enum ServerState
    {
        Running = 0,
        Failed = 1,
        NoConfiguration = 2,
        Suspended = 3,
        Shutdown = 4,
        Test = 5,
        CommunicationFault = 6,
        Unknown = 7
    }

    public enum AxisScaleEnumeration
    {
        Linear = 0,
        Log = 1,
        Ln = 2
    }

    public enum UserTokenType
    {
        Anonymous = 0,
        UserName = 1,
        Certificate = 2,
        IssuedToken = 3
    }

    /// <summary>
    /// The numbering starts at 1, so an unset UpdateType (0) matches none of these names.
    /// </summary>
    public enum ConfigurationUpdateType
    {
        Insert = 1,
        Replace = 2,
        InsertOrReplace = 3,
        Delete = 4
    }

    public enum ManAddrIfSubtype
    {
        None = 0,
        Unknown = 1,
        PortRef = 2,
        SystemPortNumber = 3
    }

    /// <summary>
    /// These are bits a caller can combine. The example asks only for SourceName (4), and BoilerLog
    /// ignores the mask altogether.
    /// </summary>
    [Flags]
    public enum LogRecordMask : uint
    {
        None = 0,
        EventType = 1,
        SourceNode = 2,
        SourceName = 4,
        TraceContext = 8,
        AdditionalData = 16
    }

    /// <summary>
    /// ChassisIdSubtype and PortIdSubtype number similar kinds differently; MacAddress is 4 here
    /// and 3 in PortIdSubtype. A value cast from one enum to the other therefore changes its
    /// meaning.
    /// </summary>
    public enum ChassisIdSubtype
    {
        ChassisComponent = 1,
        InterfaceAlias = 2,
        PortComponent = 3,
        MacAddress = 4,
        NetworkAddress = 5,
        InterfaceName = 6,
        Local = 7
    }

    public enum PortIdSubtype
    {
        InterfaceAlias = 1,
        PortComponent = 2,
        MacAddress = 3,
        NetworkAddress = 4,
        InterfaceName = 5,
        AgentCircuitId = 6,
        Local = 7
    }

    /// <summary>
    /// These are bits that combine with bitwise or, for example Bridge | Router = 20.
    /// </summary>
    [Flags]
    public enum LldpSystemCapabilitiesMap : uint
    {
        None = 0,
        Other = 1,
        Repeater = 2,
        Bridge = 4,
        WlanAccessPoint = 8,
        Router = 16,
        Telephone = 32,
        DocsisCableDevice = 64,
        StationOnly = 128,
        CvlanComponent = 256,
        SvlanComponent = 512,
        TwoPortMacRelay = 1024
    }

    /// <summary>
    /// The severity of an event, from 1 (lowest) to 1000 (highest).
    /// </summary>
    public enum EventSeverity : ushort
    {
        Min = 1,
        Low = 100,
        MediumLow = 300,
        Medium = 500,
        MediumHigh = 700,
        /// <summary>
        /// Severity fields are ushort, so values between the named steps, such as 800, can be
        /// stored as well. The example alarm casts High to 900.
        /// </summary>
        High = 900,
        Max = 1000
    }
}
