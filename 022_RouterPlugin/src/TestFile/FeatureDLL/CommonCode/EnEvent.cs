/*
 * Declares four named event kinds, from OnCallResive through OnLineHookOn.
 */
namespace Calbevan.Feature.Router
{
    public enum EnEvent
    {
        OnCallResive,
        OnRingResive,
        OnLineHookOff,
        OnLineHookOn,
    }
}
