/*
 * Discovers and connects units of the CallerIDMonitor1 COM control. Connect creates a monitor
 * object to prove the component is installed, and throws a Danjeh not-installed exception if it
 * cannot. It then sets the available flag and starts a background thread running CheckDevices.
 * While the flag stays set, that loop adds a CallerID2Device for each unit reported beyond those
 * already known, raises OnDeviceAdded, and tries to connect every device that is not connected,
 * every two seconds. Disconnect clears the flag, stops the thread and disconnects every device.
 * The Devices list is written by the loop thread and read by callers.
 */
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Exceptions;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Calbevan.Feature.CallerID.DanjehOld
{
    public class CallerIDAdapter : ICallerIDAdapter
    {
        /// <summary>
        /// Its Count marks how many reported units already have a device. Because of this, a later
        /// pass or a later Connect adds only the units beyond that count.
        /// </summary>
        private List<ICallerIDDevice> Devices_dnjOld = new List<ICallerIDDevice>();
        private readonly List<ICallerIDDevice> Devices_dnj = new List<ICallerIDDevice>();
        #region FIELDS
        private static readonly object PadLock = new object();
        private readonly string section = "CallerIDAdapter";
        private readonly enCategory LogCategory = enCategory.CallerID1;
        #endregion
        #region PROPERTIES 

        public event EventHandler<EventArgDevice> OnDeviceAdded;

        public event EventHandler<EventArgDevice> OnDeviceRemoved;

        public List<ICallerIDDevice> Devices { get; internal set; }

        public bool IsAvailable
        {
            get { return fIsAvailable; }
        }

        /// <summary>
        /// Static Class practices
        /// </summary>
        private static CallerIDAdapter localInstance;
        /// <summary>
        /// The instance is created lazily inside the lock, so concurrent first calls share one
        /// adapter.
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

        private CallerIDMonitor1.CallerIDMonitor DllClsOld;
        private bool fIsAvailable;

        public CallerIDAdapter()
        {
            Log.Instance.WriteNew(LogMesssageType.CallerID1, "CallerIDAdapter", "Adapter create");
            Devices = new List<ICallerIDDevice>();
        }

        public void FakeDeviceConnect(String DeviceSerial, List<int> lines, bool Connected = true)
        {
        }

        private Thread ThreadDeviceCheck;
        private void CheckDevices()
        {
            Log.Instance.WriteNew(LogMesssageType.CallerID1, "CheckDevices", "Check for device connecting");
            while (this.IsAvailable)
            {
                #region Add device to Array
                // For example, with 1 known device and Total_Devices 3, this adds two devices
                // numbered 2 and 3. Their numbers come from Devices.Count + 1, so they are
                // 1-based.
                for (int i = Devices_dnjOld.Count; i < DllClsOld.Total_Devices; i++)
                {
                    Log.Instance.WriteNew(LogMesssageType.CallerID1, "Add device", i + 1);
                    ICallerIDDevice newDevice = new CallerID2Device(Convert.ToByte(Devices.Count + 1));
                    Devices_dnjOld.Add(newDevice);
                    Devices.Add(newDevice);
                    // Raised synchronously on the loop thread, with the new device as sender.
                    OnDeviceAdded(newDevice, new EventArgDevice(newDevice));
                }
                #endregion
                #region Connect to device
                // A failed Connect is logged and the device stays unconnected, so it is retried on
                // the next pass.
                foreach (ICallerIDDevice device in Devices)
                    if (!device.isConnected)
                    {
                        try
                        {
                            device.Connect();
                            Log.Instance.WriteNew(LogMesssageType.CallerID1, "Connected device ", device);
                        }
                        catch (Exception ex)
                        {
                            Log.Instance.WriteNew(ex);
                        }
                    }

                #endregion
                // Sets the polling interval: new units and dropped connections are noticed within
                // about two seconds.
                Thread.Sleep(2000);
            }
        }
        #endregion

        #region PUBLIC METHODS

        #endregion

        #region IMPLEMENTED FROM ICallerIDAdapter

        public void Connect()
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.CallerID1, "Connect", "Adapter connect");
                bool InstallOk = false;
                #region Driver is install or not
                // On a repeated Connect, the previous monitor object is disabled before it is
                // replaced.
                if (DllClsOld != null)
                    DllClsOld.EnableOcx = false;
                try
                {
                    // Constructing the coclass fails when the COM component is not registered.
                    // This failure is how a missing installation is detected.
                    DllClsOld = new CallerIDMonitor1.CallerIDMonitor(); // the coclass of CLSID E5BE5A75-1C22-48C2-BB40-292D29F0B6AE
                    InstallOk = true;
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
                if (!InstallOk)
                    throw new Feature.CallerID.Define.Exceptions.ExceptionAdapterNotInstallDanjeh();
                #endregion
                // The flag must be set before the thread starts, because CheckDevices exits as
                // soon as IsAvailable is false.
                fIsAvailable = true;

                ThreadDeviceCheck = new Thread(CheckDevices) { IsBackground = true };
                ThreadDeviceCheck.Start();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Clearing the flag first stops the loop at its next check. Each device's error is logged
        /// so the remaining devices are still disconnected. The Devices list is kept for a later
        /// Connect.
        /// </summary>
        public void Disconnect()
        {
            Log.Instance.WriteNew(LogMesssageType.CallerID1, "Adapter DisConnect", System.Diagnostics.EventLogEntryType.Information, enLogEventID.CALLERID_ADAPTER_DISCONNECTED, LogCategory);
            fIsAvailable = false;
            if (ThreadDeviceCheck != null)
                if (ThreadDeviceCheck.IsAlive)
                    ThreadDeviceCheck.Abort();
            foreach (ICallerIDDevice subDevice in Devices)
            {
                try
                {
                    subDevice.DisConnect();
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.CallerID1, "Adapter DisConnect ERROR = " + ex.Message, System.Diagnostics.EventLogEntryType.Information, enLogEventID.CALLERID_ADAPTER_DISCONNECTED, LogCategory);
                }
            }
            ThreadDeviceCheck = null;
        }
        #endregion
    }
}
