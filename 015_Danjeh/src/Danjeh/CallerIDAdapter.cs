/*
 * Keeps one process-wide adapter that counts caller-ID units through CallerID_ActiveX_class and
 * manages a CallerID1Device for each unit. Connect creates the driver object and starts a
 * background thread that runs every five seconds while IsAvailable holds. On each pass the thread
 * creates devices for units newly reported by Total_Devices, raises OnDeviceAdded for each, and
 * calls Connect on any device not yet connected. Disconnect clears the flag, aborts that thread
 * and disconnects every device; DestroyHandle also runs Disconnect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DIS_CallerID_DLL;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Exceptions;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;

namespace Calbevan.Feature.CallerID.Danjeh
{
#pragma warning disable 108
    public class CallerIDAdapter : NativeWindow, ICallerIDAdapter
#pragma warning restore 108
    {
        /// <summary>
        /// Guards lazy creation in Instance so that concurrent first calls all get the same
        /// adapter.
        /// </summary>
        private static readonly object PadLock = new object();
        private static CallerIDAdapter localInstance;

        private readonly string section = "CallerIDAdapter";

#pragma warning disable 169, 414

        private readonly enCategory LogCategory = enCategory.IMPORTANT_EVENT;
#pragma warning restore 169, 414

        /// لیست اصلی دستگاه های متصل که از کتابخانه دریافت می شوند
        private List<ICallerIDDevice> Devices_dnj = new List<ICallerIDDevice>();

        /// <summary>
        ///     ایجاد کانکشن بین ابزار و دستگاه
        /// </summary>
        private CallerIDAdapter()
        {
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, "CallerIDAdapter", "Adapter create");
            Devices = new List<ICallerIDDevice>();
        }

        /// <summary>
        /// Used here only to count units; each device holds its own driver object.
        /// </summary>
        private DIS_CallerID_DLL.CallerID_ActiveX_class DllCls;
        /// <summary>
        /// Loop condition for CheckDevices; set by Connect and cleared by Disconnect.
        /// </summary>
        private bool fIsAvailable;
        private Thread ThreadDeviceCheck;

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
        /// Does nothing for this adapter.
        /// </summary>
        public void FakeDeviceConnect(string DeviceSerial, List<int> lines, bool Connected = true)
        {
        }

        private void CheckDevices()
        {
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, "CheckDevices", "Check for device connecting");

            while (IsAvailable)
            {
                // Starts from the number of units already known, so only newly reported units are
                // added. For example, with 1 known and Total_Devices returning 3, units 2 and 3
                // are created. Units are not removed here when the count drops.
                for (int i = Devices_dnj.Count; i < DllCls.Total_Devices(); i++)
                {
                    Log.Instance.WriteNew(LogMesssageType.INFORMATION, "Add device", i + 1);
                    // The device number is the 1-based position in Devices, and Select_Device
                    // later uses that number to pick the unit.
                    var newDevice = new CallerID1Device(Convert.ToByte(Devices.Count + 1));
                    Devices_dnj.Add(newDevice);
                    Devices.Add(newDevice);
                    // رخداد کانکت شدن یک دستگاه
                    OnDeviceAdded(newDevice, new EventArgDevice(newDevice));
                }

                //======= connect all device lines to call computer
                foreach (ICallerIDDevice Device in Devices)
                {
                    // Connect failures are only logged; the device stays disconnected and is tried
                    // again after the next sleep.
                    if (!Device.isConnected)
                    {
                        try
                        {
                            Device.Connect();
                            Log.Instance.WriteNew(LogMesssageType.INFORMATION, "Connected device ", Device);
                        }
                        catch (Exception ex)
                        {
                            Log.Instance.WriteNew(ex);
                        }
                    }
                }
                Thread.Sleep(5000);
            }
        }

        #region ICallerIDAdapter Members

        public event EventHandler<EventArgDevice> OnDeviceAdded;
        public event EventHandler<EventArgDevice> OnDeviceRemoved;

        /// لیست همه شئ های دستگاه گالر آی دی که به سیستم متصل اند
        public List<ICallerIDDevice> Devices { get; internal set; }

        public bool IsAvailable
        {
            get { return fIsAvailable; }
        }

        /// <summary>
        ///     اتصال با ابزار
        /// </summary>
        public void Connect()
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.INFORMATION, "Connect", "Adapter connect");
                bool found = false;

                // A repeated Connect first disables caller ID on the previous driver object before
                // replacing it.
                if (DllCls != null)
                {
                    DllCls.Disable_CallerID();
                }
                
                try
                {
                    DllCls = new CallerID_ActiveX_class();
                    found = true;
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }

                // Any failure to create the driver class is reported as the adapter not being
                // installed.
                if (!found)
                    throw new ExceptionAdapterNotInstallDanjeh();

                fIsAvailable = true;
                // Each successful Connect starts a new polling thread; it is background so it does
                // not keep the process alive.
                ThreadDeviceCheck = new Thread(CheckDevices)
                {
                    IsBackground = true
                };
                ThreadDeviceCheck.Start();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        /// <summary>
        /// قطع ارتباط با دستگاه های متصل به ابزار
        /// </summary>
        public void Disconnect()
        {
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, "Adapter DisConnect",
                                  EventLogEntryType.Information,
                                  enLogEventID.CALLERID_ADAPTER_DISCONNECTING, LogCategory);

            fIsAvailable = false;

            // Abort stops the polling loop at once, instead of waiting up to five seconds for the
            // flag to be checked.
            if (ThreadDeviceCheck != null && ThreadDeviceCheck.IsAlive)
                ThreadDeviceCheck.Abort();

            //در صوتی که در حین کار دستگاه قطع شود دستگاه حرف خود را نمی تواند بزند
            foreach (ICallerIDDevice device in Devices)
            {
                try
                {
                    // Devices are disconnected one by one; a failure is logged at information
                    // level and the remaining devices are still processed.
                    device.DisConnect();
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.INFORMATION, "Adapter DisConnect ERROR = " + ex.Message,
                                          EventLogEntryType.Information,
                                          enLogEventID.CALLERID_ADAPTER_DISCONNECTING, LogCategory);
                }
            }
            ThreadDeviceCheck = null;
            DllCls = null;
        }

        #endregion

        /// <summary>
        /// Tearing down the native window handle also disconnects the adapter and all its devices.
        /// </summary>
        public override void DestroyHandle()
        {
            base.DestroyHandle();
            Disconnect();
        }
    }
}
