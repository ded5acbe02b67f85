// Missing from the first commit: the adapter that finds the Danjeh (DIS) caller-ID boxes and makes a ClsDanjehDevice
// for each, as the Danjeh feature's adapter does (015 CallerIDAdapter): every 5 s it compares the library's Total_Devices.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using SrvIdCaller.Exceptions;

namespace SrvIdCaller
{
    /// <summary>
    /// Device discovery by polling: a background thread reads the library's device count every 5 s,
    /// makes one device for each new index, and retries Connect on any device not connected.
    /// </summary>
    public class ClsDanjehAdapter : ICallerIDAdapter
    {
        enCategory LogCategory = enCategory.adapterDanjeh;
        /// <summary>
        /// Created in Connect and read by the polling thread, so Connect must succeed before
        /// CheckDevices runs.
        /// </summary>
        DIS_CallerID_DLL.CallerID_ActiveX_class DllCls;
        /// <summary>
        /// Set only after the library object exists; it keeps the polling loop running and is what
        /// IsAvailable reports.
        /// </summary>
        bool fIsAvailable = false;
        Thread ThreadDeviceCheck;

        public event EventHandler<EventArgDevice> OnDeviceAdded;
        public event EventHandler<EventArgDevice> OnDeviceRemoved;
        public List<ICallerIDDevice> Devices { get; } = new List<ICallerIDDevice>();
        public bool IsAvailable { get { return fIsAvailable; } }

        public void FakeDeviceConnect(string DeviceSerialNumber, List<int> lines, bool Connected = true)
        {
            throw new NotImplementedException();
        }

        public void Connect()
        {
            Program.addLog("Adapter connect", EventLogEntryType.Information, enLogEventID.AdapterConnect, LogCategory);
            try
            {
                DllCls = new DIS_CallerID_DLL.CallerID_ActiveX_class();
            }
            catch (Exception ex)
            {
                // When the library object can't be created, the error is wrapped in this
                // exception; IsAvailable stays false and no thread starts.
                throw new ExceptionAdapterNotInstallDanjeh(ex.Message, ex);
            }
            fIsAvailable = true;
            ThreadDeviceCheck = new Thread(CheckDevices) { IsBackground = true };
            ThreadDeviceCheck.Start();
        }

        private void CheckDevices()
        {
            while (fIsAvailable)
            {
                // The loop counts from the devices already made, so each pass adds only new
                // indexes. Devices are numbered from 1: with 2 devices known and Total_Devices()
                // at 3, i = 2 makes device 3. A lower count removes nothing.
                for (int i = Devices.Count; i < DllCls.Total_Devices(); i++)
                {
                    ICallerIDDevice device = new ClsDanjehDevice(Convert.ToByte(i + 1));
                    Devices.Add(device);
                    OnDeviceAdded?.Invoke(this, new EventArgDevice(device));
                }
                // Every pass retries each device that is not connected; a failure is logged with
                // its serial number and the loop goes on to the next device.
                foreach (ICallerIDDevice device in Devices)
                {
                    if (!device.isConnected)
                    {
                        try
                        {
                            device.Connect();
                        }
                        catch (Exception ex)
                        {
                            Program.addLog(device.SerialNumber + ": " + ex.Message, EventLogEntryType.Error, enLogEventID.AdapterConnectDevice, LogCategory);
                        }
                    }
                }
                Thread.Sleep(5000);
            }
        }

        public void Disconnect()
        {
            Program.addLog("Adapter disconnect", EventLogEntryType.Information, enLogEventID.AdapterDisconnect, LogCategory);
            // Clearing the flag ends the polling loop and makes IsAvailable report false.
            fIsAvailable = false;
            ThreadDeviceCheck?.Abort();
            foreach (ICallerIDDevice device in Devices)
            {
                try
                {
                    device.DisConnect();
                }
                catch (Exception ex)
                {
                    Program.addLog(device.SerialNumber + ": " + ex.Message, EventLogEntryType.Error, enLogEventID.DisconnectDevice, LogCategory);
                }
                // Raised for each device after its DisConnect attempt, whether or not that attempt
                // threw.
                OnDeviceRemoved?.Invoke(this, new EventArgDevice(device));
            }
            // With the list empty, a later Connect builds devices again from number 1.
            Devices.Clear();
        }
    }
}
