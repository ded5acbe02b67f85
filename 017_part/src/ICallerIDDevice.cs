using Calbevan.Feature.CallerID.Define.Interfaces;
using System.Runtime.InteropServices;

namespace Calbevan.Feature.CallerID.Define
{
    /// <summary>
    /// ComVisible exposes the device contract to COM clients. ToString is redeclared so it also
    /// appears on the interface.
    /// </summary>
    [ComVisible(true)]
    public interface ICallerIDDevice: ICallerIDDeviceEvents,ICallerIDDeviceSimulatinFunctions,ICallerIDDeviceVariable
    {
        /// <summary>
        /// false if device diconnected
        /// </summary>
        bool isConnected { get; }
        /// <summary>
        /// return true if line number exist in this intance
        /// </summary>
        bool IsMyLine(int lineNumber);
        /// <summary>
        /// return string containnin serial number and line with format seriernumber_line.number
        /// </summary>
        string ToStringMinimal();
        /// <summary>
        /// return serialize object in json format
        /// </summary>
        string ToString();
        /// <summary>
        /// DisConnect
        /// </summary>
        void DisConnect();
        /// <summary>
        /// Connect to device
        /// </summary>
        void Connect();
    }
}
