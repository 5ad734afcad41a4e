/*
 * Marks the template constructors of the models; no value of it is ever used.
 */
namespace NormeTra.UaBase
{
    public class DummyArgument
    {
    }
}
