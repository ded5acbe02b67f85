using Calbevan.Feature.CallerID.Define.Interfaces;
using System.Xml.Serialization;


namespace Calbevan.Feature.CallerID.Define
{
    /// <summary>
    /// this interface writen for TCom driver , TCom driver manage his Passive calls
    /// </summary>
    public interface ICallerIDPassive
    {
        /// <summary>
        /// Each member raises the device event named before "Rise"; line selects the phone line.
        /// </summary>
        void OnRingRise(int line,int rings);
        void OnCallerIDReciveRise(int line, string number, string datetime);
        void OnLineDisconnectedRise(int line);
        void OnDeviceDisconnectedRise();
        void OnDeviceConnectedRise();
        void OnHookOffRise(int line);
        void OnHookOnRise(int line);
        void OnKeyPressedRise(int line, string key);
    }
}
