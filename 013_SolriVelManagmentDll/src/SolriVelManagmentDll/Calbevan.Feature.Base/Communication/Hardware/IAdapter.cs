/*
 * Describes a host for several communication devices that relays their connect, info, message,
 * delivery and USSD events and forwards each operation to one device. Nearly every operation comes
 * twice: one form takes the IDevice and the other takes a string device ID. Start and Stop bracket
 * the adapter's work.
 */
using System.Collections.Generic;
using Calbevan.Communication;

namespace Calbevan.Feature.Base.Communication.Hardware
{
    public interface IAdapter
    {
        /// <summary>
        /// Exposed as a mutable List, so callers holding it can add or remove devices directly.
        /// </summary>
        List<IDevice> Devices { get; }

        event OnDeviceInfoDelegate OnDeviceInfo;
        event OnConnectDeviceDelegate OnDeviceDisconnect;
        event OnDisconnectDeviceDelegate OnDeviceConnected;
        event OnGetMessage OnGetMessage;
        event OnGetDelivery OnGetDelivery;
        event OnGetUSSDResponse OnGetUSSDResponse;
        string SendMessage(IDevice device, string phone, string message);
        string SendMultiMediaMessage(IDevice device, string phone, string message);
        /// <summary>
        /// The 10000 default is part of the interface signature, so a caller going through IAdapter
        /// gets that value even if an implementation declares a different default.
        /// </summary>
        string SendUSSD(IDevice device, string message, int timeout = 10000);
        IEnumerable<object> ReadMessageFromMemory(IDevice device, int memoryNumber);
        object GetCommunicationInfo(string DeviceID, string[] argument);
        object GetCommunicationInfo(IDevice device, string[] argument);
        string SendMessage(string DeviceID, string phone, string message);
        string SendMultiMediaMessage(string DeviceID, string phone, string message);
        string SendUSSD(string DeviceID, string message, int timeout = 10000);
        IEnumerable<object> ReadMessageFromMemory(string DeviceID, int memoryNumber);
        bool RemoveMessage(string DeviceID, int memoryNumber);
        bool RemoveMessage(IDevice device, int memoryNumber);
        string GetMobileCenter(string deviceID);
        string GetMobileCenter(IDevice device);
        void Start();
        void Stop();
        bool IsDeviceReady(string deviceID);
        bool IsDeviceReady(IDevice device);
    }
}
