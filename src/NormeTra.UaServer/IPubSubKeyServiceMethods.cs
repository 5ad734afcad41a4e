/*
 * Handles the methods of PubSubKeyServiceType: hand out security groups and keys, synchronously;
 * each returns its status and hands its outputs back through out parameters.
 */
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    public interface IPubSubKeyServiceMethods
    {
        StatusCode GetSecurityGroup(
            RequestContext context,
            PubSubKeyServiceModel model,
            string securityGroupId,
            out NodeId securityGroupNodeId);

        StatusCode GetSecurityKeys(
            RequestContext context,
            PubSubKeyServiceModel model,
            string securityGroupId,
            uint startingTokenId,
            uint requestedKeyCount,
            out string securityPolicyUri,
            out uint firstTokenId,
            out byte[][] keys,
            out double timeToNextKey,
            out double keyLifetime);
    }
}
