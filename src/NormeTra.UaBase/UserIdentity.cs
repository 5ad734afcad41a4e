/*
 * The identity a session acts under, as an impersonation handler decides it.
 */
namespace NormeTra.UaBase
{
    public class UserIdentity
    {
    }
}
