/*
 * Keeps the list of opened GSM devices, creates and connects them on demand, and re-raises each
 * device's events through its own events, so a single subscriber sees every device. Requests come
 * in with a device ID string: GetDevice finds the device whose Detail.Mac matches it, ignoring
 * case, and the call goes on to the matching IDevice overload. Only OpenDevice takes the lock on
 * Devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Feature.Base.Communication.Hardware;
using Calbevan.Feature.Exceptions;

namespace Calbevan.Feature.Communication.Gsm.Requires
{
    public class Adapter : IAdapter
    {
        /// <summary>
        /// Devices stay in this list after a disconnect; the only removal is in OpenDevice, when a
        /// connect attempt fails.
        /// </summary>
        public List<IDevice> Devices { get; private set; } = new List<IDevice>();
        public Adapter() { }

        internal void OpenDevice(string v1, string v2)
        {
            lock (Devices)
            {

                // Reuses an entry whose Mac matches v1, ignoring case, so calling OpenDevice again
                // with the same key calls Connect on the same object instead of adding a second
                // one.
                Device device = Devices.Find(dev => dev.Detail.Mac.Equals(v1, StringComparison.CurrentCultureIgnoreCase)) as Device;
                if (device == null)
                {
                    // int.Parse runs before the try block, so a non-numeric v2 throws
                    // FormatException and nothing is added to Devices.
                    device = new Device(v1, int.Parse(v2));
                    // Handlers are attached before Connect, so events raised while connecting
                    // already reach the Adapter's subscribers.
                    device.OnDeviceConnected += Device_OnDeviceConnected;
                    device.OnDeviceDisconnect += Device_OnDeviceDisconnect;
                    device.OnDeviceInfo += Device_OnDeviceInfo;
                    device.OnGetDelivery += Device_OnGetDelivery;
                    device.OnGetMessage += Device_OnGetMessage;
                    device.OnGetUSSDResponse += Device_OnGetUSSDResponse;
                    Devices.Add(device);
                }
                try
                {
                    device.Connect();
                }
                catch (Exception ex)
                {
                    // On a failed connect the device is disposed and removed, whether it was just
                    // created or was already in the list; the exception is then logged and
                    // rethrown to the caller.
                    device.Dispose();
                    Devices.Remove(device);
                    Calbevan.Loger.Log.Instance.WriteNew(ex);
                    throw ex;
                }
            }

        }

        /// <summary>
        /// The Device_ handlers forward each device event unchanged to the Adapter's matching
        /// event; when nobody is subscribed, the ?. call drops it.
        /// </summary>
        private void Device_OnGetUSSDResponse(IDevice device, string Message, string Status)
        {
            OnGetUSSDResponse?.Invoke(device, Message, Status);
        }

        private void Device_OnGetMessage(IDevice device, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts)
        {
            OnGetMessage?.Invoke(device, Phone, ReferenceNumber, SequenceNumber, TextMessage, TimeStamp, TotalParts);
        }

        private void Device_OnGetDelivery(IDevice device, string Phone, int ReferenceNumber, DateTime sendTimeStamp, DateTime DeliveryTimeStamp, bool Status)
        {
            OnGetDelivery?.Invoke(device, Phone, ReferenceNumber, sendTimeStamp, DeliveryTimeStamp, Status);
        }

        private void Device_OnDeviceInfo(IDevice device)
        {
            OnDeviceInfo?.Invoke(device);
        }

        private void Device_OnDeviceDisconnect(IDevice device)
        {
            OnDeviceDisconnect?.Invoke(device);
        }

        private void Device_OnDeviceConnected(IDevice device)
        {
            OnDeviceConnected?.Invoke(device);
        }

        public event OnDeviceInfoDelegate OnDeviceInfo;
        public event OnConnectDeviceDelegate OnDeviceDisconnect;
        public event OnDisconnectDeviceDelegate OnDeviceConnected;
        public event OnGetMessage OnGetMessage;
        public event OnGetDelivery OnGetDelivery;
        public event OnGetUSSDResponse OnGetUSSDResponse;


        public void Stop()
        {
            // Stop and Start walk the devices in list order; an exception from one device ends the
            // loop and leaves the later devices untouched.
            foreach (var item in Devices)
                item.Disconnect();
        }
        private IDevice GetDevice(string DeviceID)
        {
            // Returns the first match, using the same current-culture, case-insensitive comparison
            // as OpenDevice, so any ID that OpenDevice accepted is found here.
            var device = Devices.FirstOrDefault(item => item.Detail.Mac.Equals(DeviceID, StringComparison.CurrentCultureIgnoreCase));
            if (device == null)
                throw new ExceptionDeviceDidntExist();
            return device;
        }

        public void Start()
        {
            foreach (var item in Devices)
                item.Connect();
        }
        /// <summary>
        /// The IDevice overloads call the device directly; the string overloads below resolve the
        /// device with GetDevice first and then delegate to them.
        /// </summary>
        public string SendMessage(IDevice device, string phone, string message) { return device.SendMessage(phone, message); }
        public string SendMultiMediaMessage(IDevice device, string phone, string message) { return device.SendMultiMediaMessage(phone, message); }
        public string SendUSSD(IDevice device, string message, int timeout = 10000) { return device.SendUSSD(message, timeout); }

        public string SendMessage(string DeviceID, string phone, string message)
        {
            var device = GetDevice(DeviceID);
            return SendMessage(device, phone, message);
        }
        public string SendMultiMediaMessage(string DeviceID, string phone, string message)
        {
            var device = GetDevice(DeviceID);
            return SendMultiMediaMessage(device, phone, message);
        }
        public string SendUSSD(string DeviceID, string message, int timeout = 10000)
        {
            var device = GetDevice(DeviceID);
            return SendUSSD(device, message, timeout);
        }
        public IEnumerable<object> ReadMessageFromMemory(string DeviceID, int memoryNumber)
        {
            var device = GetDevice(DeviceID);
            return ReadMessageFromMemory(device, memoryNumber);
        }
        public IEnumerable<object> ReadMessageFromMemory(IDevice device, int memoryNumber)
        {
            return device.ReadMessageFromMemory(memoryNumber);
        }
        public string GetMobileCenter(string deviceID)
        {
            var device = GetDevice(deviceID);
            return GetMobileCenter(device);
        }
        public string GetMobileCenter(IDevice device) { return device.GetMobileCenter(); }
        public bool RemoveMessage(IDevice device, int memoryNumber) { return device.RemoveMessage(memoryNumber); }
        public bool RemoveMessage(string deviceID, int memoryNumber)
        {
            var device = GetDevice(deviceID);
            return RemoveMessage(device, memoryNumber);
        }
        public object GetCommunicationInfo(string deviceID, string[] argument)
        {
            var device = GetDevice(deviceID);
            return GetCommunicationInfo(device, argument);
        }
        public object GetCommunicationInfo(IDevice device, string[] argument)
        {
            return device.GetCommunicationInfo(argument);
        }
        public bool IsDeviceReady(string deviceID)
        {
            var device = GetDevice(deviceID);
            return IsDeviceReady(device);
        }
        /// <summary>
        /// Readiness here is the device's IsConnected value.
        /// </summary>
        public bool IsDeviceReady(IDevice device) { return device.IsConnected; }
    }
}
