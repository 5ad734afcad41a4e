/*
 * The secure channel a request arrived on.
 */
namespace NormeTra.UaBase
{
    public class SecureChannelContext
    {
    }
}
