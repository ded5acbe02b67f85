/*
 * Declares caller-ID callbacks. Each names its device by a serial number string, line-level
 * callbacks add an int line number, and OnGetDevices hands over the whole device collection.
 */
namespace Calbevan.Feature.Base.CallerID
{
    public delegate void OnCallResive(string serialNumber, int line, string Call);
    public delegate void OnDeviceConnect(string serialNumber);
    public delegate void OnDeviceDisconnect(string serialNumber);
    public delegate void OnGetDevices(ICallerIDDeviceCollection device);
    public delegate void OnGetSerialNumber(string serialNumber);
    public delegate void OnLineHookOff(string serialNumber, int line);
    public delegate void OnLineHookOn(string serialNumber, int line);
    public delegate void OnRingResive(string serialNumber, int line, int rings);
}
