/*
 * Describes an OPC UA application.
 */
namespace NormeTra.UaBase
{
    /// <summary>
    /// The fields are plain settable properties with no checks. DiscoveryUrls stays null until set
    /// and may hold several URLs.
    /// </summary>
    public class ApplicationDescription
    {
        public string ApplicationUri { get; set; }

        public string ProductUri { get; set; }

        public LocalizedText ApplicationName { get; set; }

        public ApplicationType ApplicationType { get; set; }

        public string GatewayServerUri { get; set; }

        public string DiscoveryProfileUri { get; set; }

        public string[] DiscoveryUrls { get; set; }
    }
}
