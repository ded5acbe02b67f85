/*
 * Contract for an adapter that holds a list of caller-ID devices, reports devices added or
 * removed, connects and disconnects, and offers FakeDeviceConnect taking a serial number and line
 * numbers.
 */
using System;
using System.Collections.Generic;

namespace SrvIdCaller
{
    /// <summary>
    /// واسط تعریف نحوه کارکرد بایندر های تلفن
    /// </summary>
    public interface ICallerIDAdapter
    {
        void FakeDeviceConnect(string DeviceSerialNumber, List<int> lines, bool Connected=true);
        event EventHandler<EventArgDevice> OnDeviceAdded;
        event EventHandler<EventArgDevice> OnDeviceRemoved;
        List<ICallerIDDevice> Devices { get; }
        bool IsAvailable { get; }
        void Connect();
        void Disconnect();
    }
}
