/*
 * What the filter layer works out for one select clause of an event filter and keeps in the
 * clause's UserData: the handle of the field the clause selects.
 */
namespace NormeTra.UaServer
{
    public class OptimizedOperand
    {
        public OptimizedOperand(int handle)
        {
            Handle = handle;
        }

        public int Handle { get; }
    }
}
