/*
 * Exposes caller-ID events for connection, calls, rings, hook changes, device lists and serial
 * numbers. Each event shares its name with the delegate type that fixes its handler signature.
 */
using Calbevan.Feature.Base.CallerID;

namespace Calbevan.Feature.Base.CallerID
{
    public interface IFeatureCallerIDEvents
    {

        event OnDeviceConnect OnDeviceConnect;
        event OnDeviceDisconnect OnDeviceDisconnect;

        event OnCallResive OnCallResive;
        event OnRingResive OnRingResive;
        event OnLineHookOff OnLineHookOff;
        event OnLineHookOn OnLineHookOn;
        event OnGetDevices OnGetDevices;
        event OnGetSerialNumber OnGetSerialNumber;
    }
}
