/*
 * The user token a client presents.
 */
namespace NormeTra.UaBase
{
    public class UserIdentityToken
    {
        public string PolicyId { get; set; }
    }
}
