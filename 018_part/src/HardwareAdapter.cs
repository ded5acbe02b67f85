/*
 * Polls the native library on a background thread and routes what it returns to per-serial
 * HardwareDevice objects, creating each one and announcing it through OnDeviceAdded the first time
 * its serial appears. Connect sets the availability flag and starts the loop; the loop runs while
 * the flag stays true, and Disconnect clears it and aborts the thread. Each text block is split
 * into records, each record into colon fields, and the first field forms the serial.
 */
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Calbevan.Feature.CallerID.ObveLin
{
    public class HardwareAdapter : ICallerIDAdapter
    {
        #region Singleton
        private static readonly object PadLock = new object();
        private static HardwareAdapter localInstance = null;
        /// <summary>
        /// Creation happens inside the lock, so concurrent first reads get one shared object; every
        /// later read also takes the lock.
        /// </summary>
        public static HardwareAdapter Instance
        {
            get
            {
                lock (PadLock)
                {
                    if (localInstance == null)
                    {
                        localInstance = new HardwareAdapter();
                    }
                    return localInstance;
                }
            }
        }
        #endregion

        readonly string section = "CallerIDAdapter";

        public HardwareAdapter()
            : base()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Adapter create");
            Devices = new List<ICallerIDDevice>();
        }

        public void FakeCallerID(int line, string call, string date)
        {

        }

        public void FakeDeviceConnect(string DeviceSerial, System.Collections.Generic.List<int> lines, bool Connected = true)
        {

        }

        public void FakeRing(int ring)
        {

        }

        [STAThread]
        public void Connect()
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, "Adapter connect");
                // A repeated Connect stops the earlier polling thread first, so two loops from
                // this adapter are not left reading the native buffer together.
                if (ThreadDeviceCheck != null)
                    InternalDisconnect();
                // Set before Start: the loop tests IsAvailable at once, so with the flag still
                // false the thread would exit immediately.
                fIsAvailable = true;
                ThreadDeviceCheck = new Thread(this.CheckDevices);
                ThreadDeviceCheck.IsBackground = true;
                ThreadDeviceCheck.Start();
            }
            catch (Exception err)
            {
                Log.Instance.WriteNew(err);
                throw err;
            }
        }

        private Thread ThreadDeviceCheck;
        private void CheckDevices()
        {
            while (IsAvailable)
            {
                try
                {
                    // A fresh zero-filled buffer each pass; bytes the native side leaves untouched
                    // stay zero and are stripped as NUL characters below.
                    byte[] data = new byte[300];

                    if (GetDataFromDevice(ref data) != 0)
                    {
                        string DataReturn = Encoding.Default.GetString(data).Replace("\0", string.Empty);
                        Log.Instance.WriteNew(LogMesssageType.Debug, "ObveLin Data", DataReturn);
                        ProcessDeviceResives(DataReturn);
                    }
                    else
                    {
                        // Nothing new, so wait a second before polling again; errors back off the
                        // same way so a failing call does not spin.
                        Thread.Sleep(1000);
                    }
                }
                catch (Exception err)
                {
                    Log.Instance.WriteNew(err);
                    Thread.Sleep(1000);
                }
            }
        }

        protected static short GetDataFromDevice(ref byte[] data)
        {
            return DllImports.GetNewAnswer(data);
        }

        public void ProcessDeviceResives(string strDeviceReturn)
        {
            try
            {
                // Splitting on both CR and LF with empty entries dropped means "\r\n" endings
                // yield no blank records. For "07:L2:Ring=3\r\n" the record "07:L2:Ring=3" splits
                // into {"07","L2","Ring=3"}, and the serial is the literal prefix plus "07".
                var DataReturn = strDeviceReturn.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in DataReturn)
                {
                    var baseSplit = item.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    string DeviceSerialNumber = "NORLERIA" + baseSplit[0];
                    HardwareDevice device = (HardwareDevice)Devices.Find(dev => dev.SerialNumber == DeviceSerialNumber);
                    if (device == null)
                        device = AddNewDevice(DeviceSerialNumber);
                    // A record without a colon leaves one field, which makes the device's index
                    // access throw; the catch below logs it and the rest of this block is skipped.
                    device.ProcessMessage(baseSplit);
                }

            }
            catch (Exception err)
            {
                Log.Instance.WriteNew(err);
            }
        }

        private HardwareDevice AddNewDevice(string DeviceSerialNumber)
        {

            HardwareDevice device = new HardwareDevice(enDeviceMode.Manual, DeviceSerialNumber);
            Devices.Add(device);
            // Raised synchronously on the polling thread, so handlers see the device before its
            // first message is processed.
            if (OnDeviceAdded != null)
                OnDeviceAdded(this, new EventArgDevice(device));
            return device;
        }
        public void Disconnect()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Adapter DisConnect");
            InternalDisconnect();
        }

        private void InternalDisconnect()
        {
            // Cleared first so the loop also ends at its next check; Abort stops the thread
            // without waiting for that check.
            fIsAvailable = false;
            if (ThreadDeviceCheck != null &&
                ThreadDeviceCheck.IsAlive)
                ThreadDeviceCheck.Abort();
            ThreadDeviceCheck = null;
        }

        #region Events
        public event EventHandler<EventArgDevice> OnDeviceAdded;
        public event EventHandler<EventArgDevice> OnDeviceRemoved;
        #endregion

        #region Variab
        public List<ICallerIDDevice> Devices { get; internal set; }
        private bool fIsAvailable = false;
        public bool IsAvailable
        {
            get
            {
                return fIsAvailable;
            }
        }
        #endregion
    }
}
