/*
 * A kind of user token that an endpoint accepts.
 */
namespace NormeTra.UaBase
{
    public class UserTokenPolicy
    {
        public string PolicyId { get; set; }

        public UserTokenType TokenType { get; set; }

        public string IssuedTokenType { get; set; }

        public string IssuerEndpointUrl { get; set; }

        public string SecurityPolicyUri { get; set; }
    }
}
