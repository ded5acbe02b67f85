/*
 * Connects a HID caller-ID library to CallerIDDevice objects through one lazily created adapter.
 * The adapter owns a hidden native window whose messages go first to the HID object's
 * device-change handler. The constructor subscribes to the HID callbacks and starts a background
 * loop that keeps calling tryFindDevice until it succeeds. Connect, disconnect and data callbacks
 * act on the first device in Devices, creating one with ID 1 if the list is empty. Data flags are
 * split into per-line device events. UpdateDevices reconciles Devices against a list of IDs, and
 * FakeDeviceConnect feeds that same path with a made-up ID.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Exceptions;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;
using TildaCIDHID.Public;
using System.Linq;


namespace Calbevan.Feature.CallerID.TLine
{
    public class CallerIDAdapter : NativeWindow, ICallerIDAdapter
    {
        private static CallerIDAdapter localInstance;
        private static readonly object PadLock = new object();
        /// <summary>
        /// The lock makes sure only one adapter is created when threads race. If the constructor
        /// throws, localInstance stays null, so the next call tries again.
        /// </summary>
        public static CallerIDAdapter Instance
        {
            get
            {
                lock (PadLock)
                {
                    if (localInstance == null)
                    {
                        localInstance = new CallerIDAdapter();
                    }
                    return localInstance;
                }
            }
        }
        /// <summary>
        /// Window that gives the HID object the first chance at each message. When OnDeviceChange
        /// sets procresult to true, default processing is skipped. An exception from the HID
        /// handler is swallowed, and the message then falls through to base.WndProc.
        /// </summary>
        internal class ProcHandler : NativeWindow
        {
            public TildaCIDHID.HID.HIDCallerID myHid;
            private readonly string section = "CalerIDAdapter.ProcHandler";
            public ProcHandler()
            {
                myHid = new TildaCIDHID.HID.HIDCallerID();
                // Creating the handle here gives ConnectInternal the window handle it later passes
                // to tryFindDevice.
                CreateHandle(new CreateParams { Caption = section });
            }
            protected override void WndProc(ref Message m)
            {
                bool procresult = false;
                try
                {
                    if (myHid != null)
                        myHid.OnDeviceChange(m.Msg, m.WParam, m.LParam, ref procresult);
                }
                catch (Exception) { }
                if (!procresult)
                    base.WndProc(ref m);
            }
        }

        ProcHandler procHandlertHid;

        public event EventHandler<EventArgDevice> OnDeviceAdded;
        public event EventHandler<EventArgDevice> OnDeviceRemoved;

        private bool fIsAvailable;
        private bool Exit;

        /// <summary>
        /// int.Parse throws for a non-numeric or out-of-range serial before anything changes. The
        /// ID list is the current device IDs plus the new one, so the reconcile adds at most one
        /// device and removes none. Example: Devices holds ID 3 and the serial is "7", so the IDs
        /// are [3,7] and device 7 is added. The connect handler then marks device 3 as connected,
        /// because it is first in the list.
        /// </summary>
        public void FakeDeviceConnect(string DeviceSerial, List<int> lines, bool Connected = true)
        {
            int DeviceID = int.Parse(DeviceSerial);
            List<int> newdeviceIds = new List<int>();
            foreach (CallerIDDevice item in this.Devices)
            {
                newdeviceIds.Add(item.DeviceID);
            }
            try
            {
                if (!newdeviceIds.Contains(DeviceID))
                {
                    newdeviceIds.Add(DeviceID);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("SerialNumber most be Number!");
            }
            TildaHID_HID_Devices(this, newdeviceIds.ToArray(), newdeviceIds.Count);
            if (Connected)
                TildaHID_HID_onConnect();
        }

        /// <summary>
        /// Insertion order matters: GetDevice with no ID returns the first entry, and the connect,
        /// disconnect and data callbacks all act on it.
        /// </summary>
        public List<ICallerIDDevice> Devices { get; internal set; }


        public bool IsAvailable { get { return fIsAvailable; } }

        private readonly string section = "CallerIDAdapter";
        /// <summary>
        /// Devices is created before ProcHandler and the event wiring, because the handlers read
        /// it. Construction errors are logged and rethrown, so Instance does not keep a broken
        /// object.
        /// </summary>
        private CallerIDAdapter()
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, enLogEventID.AdapterCreate, "Create Tline hid Adapter");
                this.Devices = new List<ICallerIDDevice>();
                procHandlertHid = new ProcHandler();
                ProcHandlertHid_Load(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            // Retry loop: it waits 5 s and then tries to find the device. A failed attempt throws,
            // logs and waits a further 10 s, so failed attempts repeat every 15 s. The loop ends
            // once fIsAvailable is true, and as a background thread it does not keep the process
            // alive.
            new Thread(() =>
            {
                while (!IsAvailable)
                {
                    try
                    {
                        Thread.Sleep(5000);
                        ConnectInternal(procHandlertHid.Handle);
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                        Thread.Sleep(10000);
                    }
                }
            }) { IsBackground = true }.Start();
        }


        /// <summary>
        /// Routes every HID library callback to a handler on this adapter; these handlers run on
        /// whatever thread the library raises them on.
        /// </summary>
        private void ProcHandlertHid_Load(object sender, EventArgs e)
        {
            procHandlertHid.myHid.HIDConnect += new TildaCIDHID.HID.onHIDConnect(this.TildaHID_HID_onConnect);
            procHandlertHid.myHid.HIDDisConnect += new TildaCIDHID.HID.onHIDDisConnect(this.TildaHID_HID_onDisConnect);
            procHandlertHid.myHid.HIDStandby += new TildaCIDHID.HID.onHIDStandby(this.TildaHID_HID_onStandby);
            procHandlertHid.myHid.HIDDataReceived += new TildaCIDHID.HID.onHIDDataReceived(this.TildaHID_HID_onDataReceived);
            procHandlertHid.myHid.HIDDataRaw += new TildaCIDHID.HID.onHIDDataRaw(this.TildaHID_HID_onDataRaw);
        }

        /// <summary>
        /// Does nothing; connection attempts come from the thread started in the constructor.
        /// </summary>
        public void Connect()
        {
        }

        /// <summary>
        /// fIsAvailable becomes true only when tryFindDevice returns true. A false result becomes
        /// ExceptionAdapterNotInstall, which is logged here and again by the retry loop's catch.
        /// </summary>
        private void ConnectInternal(IntPtr Handle)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, enLogEventID.AdapterConnect, "Adapter connect");
            try
            {
                if (!procHandlertHid.myHid.tryFindDevice(Handle))
                {
                    throw new ExceptionAdapterNotInstall("Cant Run TryFindDevice function.");
                }
                fIsAvailable = true;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Only clears the availability flag; the retry thread has already ended, so nothing tries
        /// to reconnect.
        /// </summary>
        public void Disconnect()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, enLogEventID.AdapterDisconnect, "Adapter DisConnect");
            fIsAvailable = false;
            Exit = true;
        }

        private void TildaHID_HID_onDataRaw(string datastr)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "TildaHID_HID_onDataRaw", datastr);
        }
        private void TildaHID_HID_onStandby()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "TildaHID_HID_onStandby");
        }
        /// <summary>
        /// Acts on the first device only and leaves it in Devices. OnDeviceRemoved runs on the
        /// calling thread, while the device's own disconnected event runs on a new thread.
        /// </summary>
        private void TildaHID_HID_onDisConnect()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "TildaHID_HID_onDisConnect");
            try
            {
                var Device = (CallerIDDevice)(GetDevice());
                if (Device == null) return;
                OnDeviceRemoved?.Invoke(Device, new EventArgDevice(Device));
                Device.OnDeviceDisconnectedRise();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Only the ID array drives the reconcile; the count is used just in the log entry.
        /// </summary>
        private void TildaHID_HID_Devices(Object mysender, int[] IdDevice, int Totaldevice)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "TildaHID_HID_Devices", "totalDevices = " + Totaldevice.ToString(), string.Join(",", IdDevice));
            try
            {
                this.UpdateDevices(IdDevice, Totaldevice);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// If no device exists yet, one with ID 1 (serial "THID1") is created before it is marked
        /// connected.
        /// </summary>
        private void TildaHID_HID_onConnect()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "TildaHID_HID_onConnect");
            try
            {
                var Device = (CallerIDDevice)(GetDevice());
                if (Device == null)
                    Device = (CallerIDDevice)AddDevice();
                Device.OnDeviceConnectedRise();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// OnDeviceAdded runs on the caller's thread after the device is in the list, so handlers
        /// already find it in Devices.
        /// </summary>
        private ICallerIDDevice AddDevice(int devicenum = 1)
        {
            ICallerIDDevice objCallerIDDevice = new CallerIDDevice(enDeviceMode.ActiveAndPsive, devicenum);
            Devices.Add(objCallerIDDevice);
            if (OnDeviceAdded != null)
                OnDeviceAdded(objCallerIDDevice, new EventArgDevice(objCallerIDDevice));
            return objCallerIDDevice;
        }
        /// <summary>
        /// sUpdateFileds is searched by substring, so one record can raise several events. The
        /// checks run in a fixed order: NewCall, Number-, Rings, Hookoff, Hookon. Each device
        /// method starts its own thread, so subscribers may see these events out of that order.
        /// </summary>
        private void TildaHID_HID_onDataReceived(CalllogDetail calllog)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, enLogEventID.AdapterDataRecive, "Before Lock", string.Format("Adapter DataRecive  Device 1 , Line {0} = {1}", calllog.LineNumber, calllog.sUpdateFileds));
            try
            {
                var Device = (CallerIDDevice)(GetDevice());
                if (Device == null)
                    Device = (CallerIDDevice)AddDevice();
                if (calllog != null)
                {
                    if (calllog.sUpdateFileds.IndexOf("NewCall") != -1)
                        Device.OnNewCallRise(calllog.LineNumber);
                    // A caller-ID event needs both the flag and a non-empty number.
                    if (calllog.sUpdateFileds.IndexOf("Number-") != -1 && !String.IsNullOrEmpty(calllog.Number))
                        Device.OnCallerIDReciveRise(calllog.LineNumber, calllog.Number, calllog.Date);
                    if (calllog.sUpdateFileds.IndexOf("Rings") != -1 && !String.IsNullOrEmpty(calllog.Rings)) {
                        int rings;
                        // If Rings does not parse, rings stays 0 and a ring event is still raised
                        // with 0.
                        Int32.TryParse(calllog.Rings, out rings);
                        Device.OnRingRise(calllog.LineNumber, rings);
                    }
                    if (calllog.sUpdateFileds.IndexOf("Hookoff") != -1)
                        Device.OnHookOffRise(calllog.LineNumber);
                    if (calllog.sUpdateFileds.IndexOf("Hookon") != -1)
                        Device.OnHookOnRise(calllog.LineNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// -1 means "the first device". Any other value matches on DeviceID. Both return null when
        /// nothing matches.
        /// </summary>
        private ICallerIDDevice GetDevice(int id = -1)
        {
            if (id == -1)
                return Devices.FirstOrDefault();
            return Devices.FirstOrDefault(item => ((CallerIDDevice)item).DeviceID.Equals(id));
        }

        /// <summary>
        /// Works in two passes: it adds devices for unknown IDs, then removes devices whose IDs are
        /// absent. Example: Devices holds IDs 1 and 3 and the array is [3,5], so device 5 is added
        /// and device 1 is removed, with its removed and disconnected events raised. A repeated ID
        /// is added only once, because the second lookup finds it.
        /// </summary>
        private void UpdateDevices(int[] DeviceIds, int totalDevices)
        {
            foreach (var indexDevice in DeviceIds)
            {
                if ((CallerIDDevice)Devices.Find(item => ((CallerIDDevice)item).DeviceID.Equals(indexDevice)) == null)
                {
                    var Device = (CallerIDDevice)AddDevice(indexDevice);
                }
            }
            // Iterates a copy because RemoveDevice changes Devices during the loop.
            foreach (CallerIDDevice device in this.Devices.ToList())
            {
                if (!DeviceIds.Contains(device.DeviceID))
                {
                    RemoveDevice(device);
                    if (OnDeviceRemoved != null)
                        OnDeviceRemoved(device, new EventArgDevice(device));
                    device.OnDeviceDisconnectedRise();
                }
            }
        }
        /// <summary>
        /// The device is removed from the list before its DisConnect is called.
        /// </summary>
        private void RemoveDevice(CallerIDDevice device)
        {
            Devices.Remove(device);
            device.DisConnect();
        }
    }
}
