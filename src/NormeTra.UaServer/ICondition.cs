/*
 * A condition: the state of something in the system that alarms and events report on.
 */
namespace NormeTra.UaServer
{
    public interface ICondition
    {
    }
}
