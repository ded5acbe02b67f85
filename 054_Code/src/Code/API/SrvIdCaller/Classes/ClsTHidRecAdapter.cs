/*
 * Connects a HID caller ID recorder to ICallerIDDevice objects. A hidden form, procHandler, owns
 * the TildaRecordAllLines recorder and turns its callbacks into events that carry the recorder's
 * Port string. The adapter handles them by finding the device whose SerialNumber equals that port.
 * When there is none, it creates the device and announces it through OnDeviceAdded, then calls the
 * device's Rise methods. Connect builds the recorder and wires its callbacks, so no data arrives
 * before it has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using TildaCIDHID.Record;

namespace SrvIdCaller.Classes
{
    class ClsTHidRecAdapter : ICallerIDAdapter
    {
        /// <summary>
        /// Becomes true only after procHandler.Connect returns without throwing, and false again in
        /// Disconnect.
        /// </summary>
        bool fIsAvailable = false;
        enCategory LogCategory = enCategory.CallerIdHardware;
        procHandler procHandlertHid;
        #region Events

        public event EventHandler<EventArgDevice> OnDeviceAdded;
        public event EventHandler<EventArgDevice> OnDeviceRemoved;
        #endregion
        public List<ICallerIDDevice> Devices { get; internal set; }

        public ClsTHidRecAdapter()
        {
            Program.addLog("Adapter create", EventLogEntryType.Information, enLogEventID.CreateObject, LogCategory);
            Devices = new List<ICallerIDDevice>();
            procHandlertHid = new procHandler();
            // Show goes through procHandler's SetVisibleCore, which keeps the form hidden while
            // allowshowdisplay is false.
            procHandlertHid.Show();
            procHandlertHid.MultiHIDConnect += new EventHandler<EventArgComDevice>(ProcHandlertHid_MultiHIDConnect);
            procHandlertHid.MultiHIDDisConnect += new EventHandler<EventArgComDevice>(ProcHandlertHid_MultiHIDDisConnect);
            procHandlertHid.MultiHIDStandby += new EventHandler<EventArgComDevice>(ProcHandlertHid_MultiHIDStandby);
            procHandlertHid.MultiHIDDataReceived += new EventHandler<EventArgComData>(ProcHandlertHid_MultiHIDDataReceived);
        }

        /// <summary>
        /// Passes an empty CalllogDetail for DeviceSerial through the data handler, so the device
        /// is registered under that serial if it is absent.
        /// </summary>
        public void FakeDeviceConnect(string DeviceSerial, List<int> lines, bool Connected = true)
        {
            ProcHandlertHid_MultiHIDDataReceived(this, new EventArgComData() { Calllogobject = new TildaCIDHID.Public.CalllogDetail(), port = DeviceSerial });
        }

        #region Port Event Function
        /// <summary>
        /// Several markers in sUpdateFileds can appear in one update, and each found marker
        /// triggers its own Rise call, checked in the order below. The device is created on first
        /// data even when no connect callback came first.
        /// </summary>
        private void ProcHandlertHid_MultiHIDDataReceived(object sender, EventArgComData e)
        {
            Program.addLog(string.Format("Adapter DataRecive  Device {0} , Line {1} = {2}", e.port, e.Calllogobject.LineNumber, e.Calllogobject.sUpdateFileds), EventLogEntryType.Information, enLogEventID.AdapterDataRecive, LogCategory);
            ClsTHidRecDevice dev = (ClsTHidRecDevice)getDevice(e.port);
            if (dev==null)
                dev = (ClsTHidRecDevice)addDevice(e.port);

            if (e.Calllogobject != null)
            {
                if (e.Calllogobject.sUpdateFileds.IndexOf("NewCall") != -1)
                {
                    // NewCall is handled first, so the line is reset before the other fields of
                    // the same update are applied to it.
                    dev.OnNewCallRise(e.Calllogobject.LineNumber);
                }
                if (e.Calllogobject.sUpdateFileds.IndexOf("Number-") != -1)
                {
                    if (!String.IsNullOrEmpty(e.Calllogobject.Number))
                    {
                        dev.OnCallerIDReciveRise(e.Calllogobject.LineNumber, e.Calllogobject.Number, e.Calllogobject.Date);
                    }
                }
                if (e.Calllogobject.sUpdateFileds.IndexOf("Rings") != -1)
                {
                    if (!String.IsNullOrEmpty(e.Calllogobject.Rings))
                    {
                        // Text that does not parse leaves rings at 0, and a ring event is still
                        // raised.
                        int rings = 0; int.TryParse(e.Calllogobject.Rings, out rings);
                        dev.OnRingRise(e.Calllogobject.LineNumber, rings);
                    }
                }
                if (e.Calllogobject.sUpdateFileds.IndexOf("DialNumber") != -1)
                {
                    // A dialed number is reported through the caller-ID path only when the same
                    // update has no incoming Number. For example, DialNumber "123" with an empty
                    // Number raises caller ID "123".
                    if (!String.IsNullOrEmpty(e.Calllogobject.DialNumber) && String.IsNullOrEmpty(e.Calllogobject.Number))
                    {
                        dev.OnCallerIDReciveRise(e.Calllogobject.LineNumber, e.Calllogobject.DialNumber, e.Calllogobject.Date);
                    }
                }
                
            }
        }
        private void ProcHandlertHid_MultiHIDStandby(object sender, EventArgComDevice e)
        {

        }
        private void ProcHandlertHid_MultiHIDDisConnect(object sender, EventArgComDevice e)
        {

        }
        /// <summary>
        /// Creates the device on its first connect and marks it connected, which raises its
        /// OnDeviceConnected.
        /// </summary>
        private void ProcHandlertHid_MultiHIDConnect(object sender, EventArgComDevice e)
        {
            ClsTHidRecDevice dev = (ClsTHidRecDevice)getDevice(e.port);
            if (dev==null)
                dev = (ClsTHidRecDevice)addDevice(e.port);

            dev.OnDeviceConnectedRise();

        }
        #endregion
        #region DongleNumHelper
        private void RemoveDevice(ClsTHidRecDevice device)
        {
            Devices.Remove(device);
            device.DisConnect();
        }
        private void UpdateDevices(int[] DeviceIds, int totalDevices)
        {

        }

        /// <summary>
        /// Every device made here uses CIDMd mode with the port string as its serial. OnDeviceAdded
        /// is raised synchronously, with the device as sender, before the device raises any event
        /// of its own.
        /// </summary>
        private ICallerIDDevice addDevice(string devicenum)
        {
            ICallerIDDevice dev = new ClsTHidRecDevice(enDeviceMode.CIDMd, devicenum);
            Devices.Add(dev);
            if (OnDeviceAdded != null)
                OnDeviceAdded.Invoke(dev, new EventArgDevice(dev));
            return dev;
        }

        /// <summary>
        /// Returns the first device whose serial equals id, or null when none does.
        /// </summary>
        private ICallerIDDevice getDevice(string id)
        {
            return Devices.Find(item => item.SerialNumber == id);
        }

        #endregion

        #region Functions


        public bool IsAvailable
        {
            get { return fIsAvailable; }
        }

        /// <summary>
        /// Logs the error and rethrows it, which leaves IsAvailable unchanged.
        /// </summary>
        public void Connect()
        {
            Program.addLog("Adapter connect", EventLogEntryType.Information, enLogEventID.ConnectObject, LogCategory);
            try
            {
                procHandlertHid.Connect();
                fIsAvailable = true;
            }
            catch (Exception ex)
            {
                Program.addLog("Adapter connect : " + ex.Message, EventLogEntryType.Error, enLogEventID.ConnectObject, LogCategory);
                throw ex;
            }
        }

        /// <summary>
        /// Tears down the recorder through procHandler and then clears IsAvailable.
        /// </summary>
        public void Disconnect()
        {
            Program.addLog("Adapter DisConnect", EventLogEntryType.Information, enLogEventID.DisconnectObject, LogCategory);
            procHandlertHid.Disconnect();
            fIsAvailable = false;
        }
        #endregion

        private class EventArgComDevice : EventArgs
        {
            public string port { get; internal set; }
        }
        private class EventArgComData : EventArgs
        {
            public string port { get; internal set; }
            public TildaCIDHID.Public.CalllogDetail Calllogobject { get; internal set; }

        }
        /// <summary>
        /// A Windows Forms form that owns the recorder and translates its delegate callbacks into
        /// EventHandler events, reporting myRecorder.Port as the port.
        /// </summary>
        private class procHandler : System.Windows.Forms.Form
        {
            public bool allowshowdisplay = false;

            public event EventHandler<EventArgComDevice> MultiHIDConnect;
            public event EventHandler<EventArgComDevice> MultiHIDDisConnect;
            public event EventHandler<EventArgComDevice> MultiHIDStandby;
            public event EventHandler<EventArgComData> MultiHIDDataReceived;

            public List<int> DeviceNums;


            TildaRecordAllLines myRecorder;

            /// <summary>
            /// Passes false to the base whenever allowshowdisplay is false, so requests to show the
            /// form do not make it visible.
            /// </summary>
            protected override void SetVisibleCore(bool value)
            {
                base.SetVisibleCore(allowshowdisplay ? value : allowshowdisplay);
            }
            /// <summary>
            /// Disconnect runs first, so a repeated Connect disposes the previous recorder before
            /// building and wiring a new one.
            /// </summary>
            private void intiailobject()
            {
                Disconnect();
                myRecorder = new TildaRecordAllLines();
                myRecorder.AllRecDataReceive += new onRecDataReceived(ReciveData);
                myRecorder.AllRecConnect += new onRecConnect(connect);
                myRecorder.AllRecDisConnect += new onRecDisConnect(disconnect);
                myRecorder.AllRecStandby += new onRecStandby(standby);
            }

            /// <summary>
            /// The port comes from myRecorder.Port; mysender is not consulted.
            /// </summary>
            private void ReciveData(TildaCIDHID.Public.CalllogDetail Calllogobject, object mysender)
            {
                if (MultiHIDDataReceived != null)
                    MultiHIDDataReceived(myRecorder,
                        new EventArgComData() { Calllogobject = Calllogobject, port = myRecorder.Port });
            }

            #region Functions
            public void Connect()
            {
                intiailobject();
                myRecorder.AutoConnect();
            }

            /// <summary>
            /// myRecorder is set to null after Dispose, so a second call does nothing, and
            /// intiailobject can call it safely before the first Connect.
            /// </summary>
            public void Disconnect()
            {
                if (myRecorder != null)
                {
                    if (myRecorder.Port != "")
                    {
                        myRecorder.closeport();
                    }
                    myRecorder.Dispose();
                    myRecorder = null;
                }
            }

            #endregion
            /// <summary>
            /// Like the other forwarders, it reads myRecorder.Port, so myRecorder must not be null
            /// when the callback fires.
            /// </summary>
            private void connect(object sender)
            {
                if (MultiHIDConnect != null)
                    MultiHIDConnect(myRecorder, new EventArgComDevice() { port = myRecorder.Port });
            }

            private void disconnect(object sender)
            {
                if (MultiHIDDisConnect != null)
                    MultiHIDDisConnect(myRecorder, new EventArgComDevice() { port = myRecorder.Port });
            }

            private void standby(int num, object sender)
            {
                if (MultiHIDStandby != null)
                    MultiHIDStandby(myRecorder, new EventArgComDevice() { port = myRecorder.Port });
            }
        }

    }
}
