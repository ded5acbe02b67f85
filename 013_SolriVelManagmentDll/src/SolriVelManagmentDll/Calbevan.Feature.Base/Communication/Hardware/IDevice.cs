/*
 * Describes one communication device. It connects and disconnects, reports state through
 * IsConnected and Detail, sends text, multimedia and USSD messages, reads or removes stored
 * messages by memory number, and raises events when messages, deliveries or USSD replies arrive.
 */
using System.Collections.Generic;
using Calbevan.Communication;

namespace Calbevan.Feature.Base.Communication.Hardware
{
    public interface IDevice
    {
        event OnDisconnectDeviceDelegate OnDeviceDisconnect;
        event OnConnectDeviceDelegate OnDeviceConnected;
        event OnDeviceInfoDelegate OnDeviceInfo;
        event OnGetMessage OnGetMessage;
        event OnGetDelivery OnGetDelivery;
        event OnGetUSSDResponse OnGetUSSDResponse;
        IDetail Detail { get; }
        bool IsConnected { get; }
        void Connect();
        object GetCommunicationInfo(params string[] argument);
        void Disconnect();
        string SendMessage(string phone, string message);
        string SendMultiMediaMessage(string phone, string message);
        string SendUSSD(string message, int timeout = 10000);
        IEnumerable<object> ReadMessageFromMemory(int memoryNumber);
        bool RemoveMessage(int memoryNumber);
        string GetMobileCenter();





    }
}
