/*
 * The fields an event subscription selects.
 */
namespace NormeTra.UaBase
{
    public class EventFilter
    {
        public SimpleAttributeOperand[] SelectClauses { get; set; }
    }
}
