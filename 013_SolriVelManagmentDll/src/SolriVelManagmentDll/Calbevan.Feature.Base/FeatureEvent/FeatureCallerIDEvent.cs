/*
 * Caller-ID event kinds, numbered from 0 in declaration order. The communication and scale
 * namespaces also declare an enum named EnEvent, so the namespace decides which one is meant.
 */
namespace Calbevan.Feature.Base.CallerID
{
    public enum EnEvent { OnDeviceConnect,
        OnDeviceDisconnect,
        OnCallResive,
        OnRingResive,
        OnLineHookOff,
        OnLineHookOn,
        OnGetMethods,
        OnTest,
        OnGetSerialNumber,
        OnGetDevices}



}
