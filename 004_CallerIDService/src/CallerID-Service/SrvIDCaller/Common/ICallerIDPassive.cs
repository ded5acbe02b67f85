/*
 * Contract of raise methods whose names mirror the device events, taking plain line numbers,
 * counts and strings instead of event-argument objects.
 */
namespace SrvIdCaller
{
    public interface ICallerIDPassive
    {
        void OnRingRise(int line, int rings);
        void OnCallerIDReciveRise(int line, string number, string datetime);
        void OnLineDisconnectedRise(int line);
        void OnDeviceDisconnectedRise();
        void OnDeviceConnectedRise();
        void OnHookOffRise(int line);
        void OnHookOnRise(int line);
        void OnKeyPressedRise(int line, string key);
    }
}
