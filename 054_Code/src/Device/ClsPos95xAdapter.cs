// Missing from the first commit: the adapter of the Bitronics POS95x caller-ID boxes, through their driver POS_CIDR.dll
// (the CIDR class that the Pos feature 019 builds). As the Pos feature's adapter does (019 CallerIDAdapter), it makes a
// ClsPos95xDevice for each row of the driver's device table and hands each driver event to the device of its line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SrvIdCaller.Exceptions;

namespace SrvIdCaller
{
    public class ClsPos95xAdapter : ICallerIDAdapter
    {
        enCategory LogCategory = enCategory.adapterPOS;
        /// <summary>
        /// Kept in a static field so the delegate stays referenced for as long as the native driver
        /// may call it.
        /// </summary>
        static CIDR.Callback callback_pin;
        bool fIsAvailable = false;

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
            string dllInfo;
            int lines;
            // A false result means the driver could not be used; the exception leaves IsAvailable
            // false and registers no callback.
            if (!CIDR.CIDR_GetInfo(out dllInfo, out lines))
                throw new ExceptionAdapterNotInstallPos("Failed to load DLL!");
            fIsAvailable = true;
            callback_pin = new CIDR.Callback(CIDR_Event);
            CIDR.CIDR_RegisterEvent(callback_pin, 5);
            // the driver announces its device table (line 0) when it changes: read it now
            CIDR_Event(0, "");
        }

        public void Disconnect()
        {
            Program.addLog("Adapter disconnect", EventLogEntryType.Information, enLogEventID.AdapterDisconnect, LogCategory);
            // Only the flag changes: later driver events return at once, and the devices stay in
            // the list with no removed events raised.
            fIsAvailable = false;
        }

        private void CIDR_Event(int line, string msg)
        {
            // Drops events that arrive before Connect sets the flag or after Disconnect clears it.
            if (!fIsAvailable)
                return;
            // the driver's thread and Connect both read the device table
            lock (Devices)
            try
            {
                if (line == 0)
                {
                    // device rows from [4] on: "<type> [<serial>] [<n>Line](<first>~<last>) <status>"
                    string[] infos = CIDR.CID_GetInfos();
                    // Skips the first four rows and the last one. A row "A [1234] [2Line](1~2)
                    // Connected" splits into cols[1] "[1234]", which gives serial "POS1234",
                    // cols[2] "[2Line](1~2)" and cols[3] "Connected". A row with fewer than four
                    // tokens throws into the catch below, and the rows after it go unread.
                    for (int i = 4; i < infos.Length - 1; i++)
                    {
                        string[] cols = infos[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        UpdateDevice("POS" + cols[1].Trim('[', ']'), cols[2], cols[3]);
                    }
                    return;
                }
                // Finds the device whose lines include this public line number.
                ClsPos95xDevice device = (ClsPos95xDevice)Devices.Find(item => item.IsMyLine(line));
                if (device == null)
                {
                    Program.addLog("No device has line " + line + ": " + msg, EventLogEntryType.Warning, enLogEventID.UnknownMessage, LogCategory);
                    return;
                }
                // Maps the driver's public line number to the device's own line number, which the
                // device events take.
                int local = device.Lines.Find(item => item.TelPublicLineNumber == line).TelLocalLineNumber;
                // The first character picks the event; an empty msg throws and is logged by the
                // catch.
                switch (msg[0])
                {
                    case 'Q': device.OnDeviceDisconnectedRise(); break;
                    case 'X': device.OnLineDisconnectedRise(local); break;
                    case 'F': device.OnHookOffRise(local); break;
                    case 'N': device.OnHookOnRise(local); break;
                    // Text between 'C' and the first comma is the first value and the rest the
                    // second: "C123,abc" gives "123" and "abc".
                    case 'C': device.OnCallerIDReciveRise(local, msg.Substring(1, msg.IndexOf(',') - 1), msg.Substring(msg.IndexOf(',') + 1)); break;
                    // Takes the single character that follows 'D'.
                    case 'D': device.OnKeyPressedRise(local, msg.Substring(1, 1)); break;
                    // The text after 'R' must be an integer; anything else throws and is logged.
                    case 'R': device.OnRingRise(local, Convert.ToInt32(msg.Substring(1))); break;
                    default: Program.addLog("Unknown message on line " + line + ": " + msg, EventLogEntryType.Warning, enLogEventID.UnknownMessage, LogCategory); break;
                }
            }
            catch (Exception ex)
            {
                Program.addLog(line + "," + msg + ": " + ex.Message, EventLogEntryType.Error, enLogEventID.ErrorDllIO, LogCategory);
            }
        }

        private void UpdateDevice(string serialNumber, string deviceLines, string status)
        {
            // Devices are matched by the built serial, with ordinal comparison.
            ClsPos95xDevice device = (ClsPos95xDevice)Devices.Find(item => item.SerialNumber == serialNumber);
            if (device == null)
            {
                // "[<n>Line](<first>~<last>)"
                int count = Convert.ToInt32(deviceLines.Substring(1, deviceLines.IndexOf('L') - 1));
                int first = Convert.ToInt32(deviceLines.Substring(deviceLines.IndexOf('(') + 1, deviceLines.IndexOf('~') - deviceLines.IndexOf('(') - 1));
                device = new ClsPos95xDevice(enDeviceMode.CID, serialNumber, Enumerable.Range(first, count).ToList(), status == "Connected");
                Devices.Add(device);
                OnDeviceAdded?.Invoke(this, new EventArgDevice(device));
            }
            else if (device.isConnected != (status == "Connected"))
            {
                // A known device only raises an event when its connected state differs from the
                // row's status; its lines are not rebuilt.
                if (status == "Connected")
                    device.OnDeviceConnectedRise();
                else
                    device.OnDeviceDisconnectedRise();
            }
        }
    }
}
