/*
 * Contract for an adapter that connects and disconnects, reports whether it is available and lists
 * its devices. It raises events when devices are added or removed and can simulate a device
 * connection.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Feature.CallerID.Define.Interfaces
{
    public interface ICallerIDAdapter
    {
        bool IsAvailable { get; }

        void Connect();
        void Disconnect();
        void FakeDeviceConnect(string DeviceSerialNumber, List<int> lines, bool Connected = true);
        event EventHandler<EventArgDevice> OnDeviceAdded;
        event EventHandler<EventArgDevice> OnDeviceRemoved;
        List<ICallerIDDevice> Devices { get; }

    }
}
