/*
 * Bridges network and serial scales to the IScaleAdapter interface. The constructor opens one
 * NewDLL.NewSolriVel listener on the configured port. When it reports a scale,
 * Device_FindScaleEvent maps the scale's IP to a unique address, then builds, wires and connects a
 * ScaleDevicePlus. ConnectToScale either builds a Socket device at once or parks the requested
 * settings in ConnectionPeidingDevices until discovery finds that address. Device events are
 * re-raised as the adapter's own events, a background thread polls connected devices for weight
 * each second, and the public command methods find a device by Detail.Mac and forward the command
 * to it.
 */
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace Calbevan.Feature.Scale.Calbevan.Requires
{
    /// <summary>
    /// Holds the single Devices list that the discovery callback, ConnectToScale, the polling
    /// thread and the command methods all share; the adds and the polling loop lock the list object
    /// itself.
    /// </summary>
    public class Adapter : IScaleAdapter
    {
        #region
        /// <summary>
        /// The events below are raised by the SC_ handlers further down, which pass on a device's
        /// own event, so subscribers get the originating IScaleDevice as the first argument.
        /// </summary>
        public event OnGetProductFromScaleDelegate OnGetProductFromScale;

        public event OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;

        public event OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;

        public event OnDeliveredProductToDeviceDelegate OnDeliveredProductToDevice;

        public event OnTimeClockDeviceDelegate OnGetTimeClock;

        public event OnGetDateTimeDeviceDelegate OnGetDateTime;

        public event OnGetFactorFromScaleDelegate OnGetFactorFromScale;

        public event OnClearAllMemoryClientDelegate OnClearAllMemory;

        public event OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;

        public event OnConnectDeviceDelegate OnDeviceDisconnect;

        public event OnDisconnectDeviceDelegate OnDeviceConnected;

        public event OnDeviceInfoDelegate OnDeviceInfo;

        public event OnGetWeightDelegate OnGetWeight;


        /// <summary>
        /// Every device the adapter knows, whether found by discovery or added by ConnectToScale;
        /// entries are added but never removed here, so a disconnected device stays listed and is
        /// found again by the MAC lookups.
        /// </summary>
        public List<IScaleDevice> Devices { get; private set; }
        #endregion EVENTS & PROPERTIES
        #region FIELDS
        readonly string section = "Adapter";
        #endregion FIELDS
        public Adapter()
        {
            // Devices must exist before the polling thread starts and before any discovery
            // callback, because both lock on and walk this list.
            Devices = new List<IScaleDevice>();
            // One NewSolriVel instance serves every discovered scale, and its solriVels collection
            // is indexed by the Id that Device_FindScaleEvent receives; the port comes from the
            // service settings.
            Device = new NewDLL.NewSolriVel(true, "0.0.0.0", global::Calbevan.Tray.Common.Settings.Instance.ServiceScale.CalbevanScalePort, "", 0, false);
            Device.FindScaleEvent += Device_FindScaleEvent;
            Device.FindIPEvent += Device_FindIPEvent;
            Device.ReceiveSalePacketEvent += Device_ReceiveSalePacketEvent;
            CreateWeightRequester();
        }

        /// <summary>
        /// Returns true for every sale packet and ignores its content.
        /// </summary>
        private bool Device_ReceiveSalePacketEvent(List<object[]> result)
        {
            return true;
        }

        /// <summary>
        /// Starts one background thread that asks each connected device in Devices for its weight
        /// once a second; the adapter passes weights on only through SC_OnGetWeight, and
        /// IsBackground lets the process exit even though the loop never ends.
        /// </summary>
        private void CreateWeightRequester()
        {
            var th = new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(1000);
                    // Holding the Devices lock for the whole pass keeps ConnectToScale and the
                    // discovery Add from changing the list mid-enumeration, which would make
                    // foreach throw.
                    lock (Devices)
                    {
                        foreach (var device in Devices)
                        {
                            // A failure on one device is logged and the loop moves on, so one
                            // faulty scale neither stops polling of the others nor kills the
                            // thread.
                            try
                            {
                                if (device.IsConnected)
                                    device.GetScaleWeight();
                            }
                            catch (Exception ex)
                            {
                                Log.Instance.WriteNew(ex);
                            }
                        }
                    }
                }
            });
            th.IsBackground = true;
            th.Start();
        }

        void Device_FindIPEvent(object IP)
        {
        }
        /// <summary>
        /// Called by NewSolriVel when it finds a scale. The scale's IP is mapped to a unique
        /// address, which is stored and then compared, ignoring case, with Detail.Mac of the listed
        /// devices. A scale already in Devices is left as it is; only a new one is created, wired
        /// and connected.
        /// </summary>
        void Device_FindScaleEvent(object scale, int Id)
        {
            IScaleDevice newDevice = null;
            Log.Instance.WriteNew(LogMesssageType.Info, "CalbevanAdapter", "ConnectToScale", Id);
            Common.NetworkTools.ServiceUniqueIDPair ipMac = Common.NetworkTools.IPs.Instance.GetUniqueRecordByDestAddressFromNetwork(this.Device.solriVels[Id].addressIP);
            Common.NetworkTools.IPs.Instance.SetUniqueIDToDB(ipMac);
            try
            {
                // If any listed device has a null Detail or Mac, the lookup throws; the exception
                // is logged and newDevice stays null, so a new device is built.
                newDevice = Devices.FirstOrDefault(item => string.Equals(ipMac.UniqueAddress, item.Detail.Mac, StringComparison.CurrentCultureIgnoreCase));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            if (newDevice == null)
            {
                newDevice = new ScaleDevicePlus(Device, Convert.ToInt32(IPAddress.Parse(Device.solriVels[Id].addressIP).GetAddressBytes()[3]), 0, 1);
                // Every device event is routed to its SC_ handler so adapter subscribers see it;
                // ConnectToScale wires the same set.
                newDevice.OnDeviceDisconnect += SC_DeviceDisconected;
                newDevice.OnClearAllMemory += SC_OnClearAllMemory;
                newDevice.OnClearMemoryByNumber += SC_OnClearMemoryByNumber;
                newDevice.OnDeliveredProductToDevice += SC_OnDeliveredProductToDevice;
                newDevice.OnDeviceConnected += SC_OnDeviceConnected;
                newDevice.OnGetBlankMemoryNumber += SC_OnGetBlankMemoryNumber;
                newDevice.OnGetDateTime += SC_OnGetDateTime;
                newDevice.OnGetFactorFromScale += SC_OnGetFactorFromScale;
                newDevice.OnGetOneProductFromScale += SC_OnGetOneProductFromScale;
                newDevice.OnGetProductFromScale += SC_OnGetProductFromScale;
                newDevice.OnGetWeight += SC_OnGetWeight;
                lock (Devices)
                {
                    Devices.Add(newDevice);
                }
                // Settings queued by ConnectToScale for this address are applied here; this must
                // follow the Add because SetConnectionParametersForDevice finds the scale in
                // Devices. The entry is then removed, so it is applied once.
                lock (this.ConnectionPeidingDevices)
                {
                    if (ConnectionPeidingDevices.ContainsKey(ipMac.UniqueAddress))
                    {
                        var connectionPendingDeviceItem = ConnectionPeidingDevices[ipMac.UniqueAddress];
                        this.SetConnectionParametersForDevice(connectionPendingDeviceItem);
                        ConnectionPeidingDevices.Remove(ipMac.UniqueAddress);
                    }
                }
                newDevice.Connect(true);
            }
        }

        /// <summary>
        /// Finds a listed device by MAC, ignoring case. If none exists, a Socket request builds a
        /// ScaleDevicePlus from a port number taken from the stored DestAddress. Any other
        /// connection type only queues the settings and returns, leaving discovery to create and
        /// connect the device. An existing device gets its PriceDivTo and ID updated and is
        /// connected again.
        /// </summary>
        public void ConnectToScale(string macOrSerialNumber, ConnectionType connectionType, int ScaleNumber, string baudrateIn, int PriceDivTo)
        {
            IScaleDevice newDevice = null;
            Log.Instance.WriteNew(LogMesssageType.Info, "CalbevanAdapter", "ConnectToScale", macOrSerialNumber);
            // Lookup and Add happen under the Devices lock, which also keeps the polling thread
            // from enumerating while the list changes.
            lock (this.Devices)
            {
                try
                {
                    newDevice = Devices.FirstOrDefault(item => item.Detail.Mac.Equals(macOrSerialNumber, StringComparison.CurrentCultureIgnoreCase));
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
                if (newDevice == null)
                {
                    var ipMac = Common.NetworkTools.IPs.Instance.GetUniqueRecordByUniqueAddressAll(macOrSerialNumber);

                    if (connectionType == ConnectionType.Socket)
                    {
                        int port = 0;
                        string str = ipMac.DestAddress.ToLower();
                        // DestAddress is lowercased and everything up to and including the first
                        // "com" is dropped, so "COM3" gives 3 and "5" stays 5; text that is still
                        // not an integer makes Convert.ToInt32 throw, and the exception is
                        // rethrown with the input attached.
                        int startIndex = str.IndexOf("com", StringComparison.CurrentCultureIgnoreCase);
                        if (startIndex > -1)
                            str = str.Substring(startIndex + 3);
                        try
                        {
                            port = Convert.ToInt32(str);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Can't extract port nuumber from your information! input=" + ipMac.DestAddress, ex);
                        }
                        var vv = BaudRate._9600;
                        // baudrateIn is matched against the BaudRate member names ignoring case,
                        // e.g. "_9600".
                        Enum.TryParse<BaudRate>(baudrateIn, true, out vv);
                        newDevice = new ScaleDevicePlus(port, ScaleNumber, vv, PriceDivTo);
                    }
                    else
                    {
                        // Keys compare ignoring case, and Dictionary.Add throws ArgumentException
                        // if settings for the same address are already queued, i.e. on a second
                        // call before discovery has found that scale.
                        ConnectionPeidingDevices.Add(macOrSerialNumber, new ConnectionPendingDeviceItem()
                        {
                            UniqueID = macOrSerialNumber,
                            ConnectionType = connectionType,
                            ScaleNumber = ScaleNumber,
                            Baudrate = baudrateIn,
                            PriceDivTo = PriceDivTo
                        });
                        return;
                    }
                    Devices.Add(newDevice);
                    newDevice.OnDeviceDisconnect += SC_DeviceDisconected;
                    newDevice.OnClearAllMemory += SC_OnClearAllMemory;
                    newDevice.OnClearMemoryByNumber += SC_OnClearMemoryByNumber;
                    newDevice.OnDeliveredProductToDevice += SC_OnDeliveredProductToDevice;
                    newDevice.OnDeviceConnected += SC_OnDeviceConnected;
                    newDevice.OnGetBlankMemoryNumber += SC_OnGetBlankMemoryNumber;
                    newDevice.OnGetDateTime += SC_OnGetDateTime;
                    newDevice.OnGetFactorFromScale += SC_OnGetFactorFromScale;
                    newDevice.OnGetOneProductFromScale += SC_OnGetOneProductFromScale;
                    newDevice.OnGetProductFromScale += SC_OnGetProductFromScale;
                    newDevice.OnGetWeight += SC_OnGetWeight;
                }
                else
                {
                    // An existing device skips the queue; this item only carries the new settings
                    // straight to SetConnectionParametersForDevice.
                    var connectionPendingDeviceItem = new ConnectionPendingDeviceItem()
                    {
                        Baudrate = baudrateIn,
                        ConnectionType = connectionType,
                        PriceDivTo = PriceDivTo,
                        ScaleNumber = ScaleNumber,
                        UniqueID = macOrSerialNumber,
                    };
                    SetConnectionParametersForDevice(connectionPendingDeviceItem);
                }
            }
            // Reached for a new Socket device or an existing one; the queued path has already
            // returned.
            newDevice.Connect(true);
        }

        /// <summary>
        /// Settings from ConnectToScale that wait for discovery, keyed by MAC or serial number with
        /// OrdinalIgnoreCase, so "AA:BB" and "aa:bb" are one key; Device_FindScaleEvent consumes
        /// and removes the entries.
        /// </summary>
        internal Dictionary<string, ConnectionPendingDeviceItem> ConnectionPeidingDevices
        {
            get; private set;
        } = new Dictionary<string, ConnectionPendingDeviceItem>(StringComparer.OrdinalIgnoreCase);

        NewDLL.NewSolriVel Device { get; set; }

        /// <summary>
        /// Copies only PriceDivTo, and ScaleNumber into Detail.ID, onto the listed device whose
        /// Detail.Mac matches UniqueID ignoring case; Baudrate and ConnectionType are not applied,
        /// and if no device matches nothing changes.
        /// </summary>
        private void SetConnectionParametersForDevice(ConnectionPendingDeviceItem connectionPendingDeviceItem)
        {
            IScaleDevice scale = null;
            try
            {
                scale = Devices.FirstOrDefault(item => item.Detail.Mac.Equals(connectionPendingDeviceItem.UniqueID, StringComparison.CurrentCultureIgnoreCase));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            if (scale != null)
            {
                scale.PriceDivTo = connectionPendingDeviceItem.PriceDivTo;
                scale.Detail.ID = connectionPendingDeviceItem.ScaleNumber;
            }
        }

        /// <summary>
        /// Each SC_ handler passes a device event on as the adapter's event with the same
        /// arguments; with no subscribers, the ?. makes it a no-op.
        /// </summary>
        void SC_OnGetWeight(IScaleDevice device, double weight)
        {
            OnGetWeight?.Invoke(device, weight);
        }
        void SC_OnGetTimeClock(IScaleDevice device, string clock)
        {
            OnGetTimeClock?.Invoke(device, clock);
        }
        void SC_OnGetProductFromScale(IScaleDevice device, List<Base.IScaleProduct> productList)
        {
            OnGetProductFromScale?.Invoke(device, productList);
        }
        void SC_OnGetOneProductFromScale(IScaleDevice device, Base.IScaleProduct product)
        {
            OnGetOneProductFromScale?.Invoke(device, product);
        }
        void SC_OnGetFactorFromScale(IScaleDevice device, Base.IScaleFactor factor)
        {
            OnGetFactorFromScale?.Invoke(device, factor);
        }
        void SC_OnGetDateTime(IScaleDevice device, string dateTime)
        {
            OnGetDateTime?.Invoke(device, dateTime);
        }
        void SC_OnGetBlankMemoryNumber(IScaleDevice device, string blankMemoryNumber)
        {
            OnGetBlankMemoryNumber?.Invoke(device, blankMemoryNumber);
        }
        /// <summary>
        /// Logs the device details as a success before notifying subscribers.
        /// </summary>
        void SC_OnDeviceConnected(IScaleDevice device)
        {
            Log.Instance.WriteNew(LogMesssageType.Success, "SC_OnDeviceConnected", device.Detail);
            OnDeviceConnected?.Invoke(device);
        }
        void SC_OnDeliveredProductToDevice(IScaleDevice device, Base.IScaleProduct product)
        {
            OnDeliveredProductToDevice?.Invoke(device, product);
        }
        void SC_OnClearMemoryByNumber(IScaleDevice device, string memoryNumber)
        {
            OnClearMemoryByNumber?.Invoke(device, memoryNumber);
        }
        void SC_OnClearAllMemory(IScaleDevice device)
        {
            OnClearAllMemory?.Invoke(device);
        }
        /// <summary>
        /// A subscriber exception is logged here instead of escaping back into the device that
        /// raised the disconnect.
        /// </summary>
        void SC_DeviceDisconected(IScaleDevice device)
        {
            try
            {
                OnDeviceDisconnect?.Invoke(device);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// The command methods return nothing; callers see results only through the adapter events.
        /// Locking on the device keeps two threads using these methods from sending commands to the
        /// same scale at once.
        /// </summary>
        public void ClearAllProductFromMemory(IScaleDevice device)
        {
            lock (device)
            {
                device.ClearAllProductFromMemory();
            }
        }
        /// <summary>
        /// Checks list membership with CheckDevice instead of locking, so an unknown device throws
        /// ExceptionDeviceDidntExist before any command is sent.
        /// </summary>
        public void ClearProductFromScaleByMemoryNumber(IScaleDevice device, string MemoryNumber)
        {
            CheckDevice(device);
            device.ClearProductFromScaleByMemoryNumber(MemoryNumber);
        }

        /// <summary>
        /// Membership is tested with List.Contains, i.e. Equals on the device object, not by MAC.
        /// </summary>
        private void CheckDevice(IScaleDevice device)
        {
            if (!this.Devices.Contains(device))
                throw new ExceptionDeviceDidntExist();
        }

        public void DisablePassword(IScaleDevice device)
        {
            lock (device)
            {
                device.DisablePassword();
            }
        }
        public void EnablePassword(IScaleDevice device)
        {
            lock (device)
            {
                device.EnablePassword();
            }
        }
        public void FindFirstBlankMemoryNumber(IScaleDevice device, string startMemoryNumberFrom)
        {
            lock (device)
            {
                device.FindFirstBlankMemoryNumber(startMemoryNumberFrom);
            }
        }
        public void GetDateTime(IScaleDevice device)
        {
            lock (device)
            {
                device.GetDateTime();
            }
        }
        public void GetFactor(IScaleDevice device, string MemoryNumber)
        {
            lock (device)
            {
                device.GetFactor(MemoryNumber);
            }
        }
        /// <summary>
        /// Each string overload resolves the MAC with GetDevice and then calls the IScaleDevice
        /// overload, so it gets the same locking or checks.
        /// </summary>
        public void GetLastFactor(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            GetLastFactor(device);
        }
        /// <summary>
        /// Matches Detail.Mac with ==, which is case-sensitive, unlike the lookups above that
        /// ignore case; no match throws ExceptionDeviceDidntExist. Runs without the Devices lock.
        /// </summary>
        private IScaleDevice GetDevice(string scaleMac)
        {
            var device = Devices.FirstOrDefault(item => scaleMac == item.Detail.Mac);
            if (device == null)
                throw new ExceptionDeviceDidntExist();
            return device;
        }
        public void GetPassword(IScaleDevice device)
        {
            lock (device)
            {
                device.GetPassword();
            }
        }
        public void GetProductByMemoryNumber(IScaleDevice device, string memoryNumber)
        {
            lock (device)
            {
                device.GetProductByMemoryNumber(memoryNumber);
            }
        }
        public void GetProductListFromScale(IScaleDevice device, string startIndex, string offset)
        {
            lock (device)
            {
                device.GetProductListFromScale(startIndex, offset);
            }
        }
        public void GetUnReadFactorsFromScale(IScaleDevice device)
        {
            lock (device)
            {
                device.GetUnReadFactorsFromScale();
            }
        }
        public void SendProductListToScale(IScaleDevice device, List<Base.IScaleProduct> productList)
        {
            lock (device)
            {
                device.SendProductListToScale(productList);
            }
        }
        public void SetPassword(IScaleDevice device, string password)
        {
            lock (device)
            {
                device.SetPassword(password);
            }
        }
        public void SetRealTimeClock(IScaleDevice device, string year, string month, string day, string hour, string minut)
        {
            lock (device)
            {
                device.SetRealTimeClock(year, month, day, hour, minut);
            }
        }
        /// <summary>
        /// Does nothing; listening and polling are set up in the constructor.
        /// </summary>
        public void Start()
        {
        }
        /// <summary>
        /// Disconnects every listed device but keeps it in Devices; the polling thread keeps
        /// running and skips a device while its IsConnected is false.
        /// </summary>
        public void Stop()
        {
            foreach (var scale in this.Devices)
                scale.Disconnect();
        }
        public void GetLastFactor(IScaleDevice device)
        {
            lock (device)
            {
                device.GetLastFactor();
            }
        }
        public void ClearAllProductFromMemory(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            ClearAllProductFromMemory(device);
        }
        public void ClearProductFromScaleByMemoryNumber(string scaleMac, string MemoryNumber)
        {
            var device = GetDevice(scaleMac);
            ClearProductFromScaleByMemoryNumber(device, MemoryNumber);
        }
        public void DeliveredFactor(string scaleMac, string MemoryNumber)
        {
            var device = GetDevice(scaleMac);
            DeliveredFactor(device, MemoryNumber);
        }
        public void DisablePassword(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            DisablePassword(device);
        }
        public void EnablePassword(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            EnablePassword(device);
        }
        public void FindFirstBlankMemoryNumber(string scaleMac, string startMemoryNumberFrom)
        {
            var device = GetDevice(scaleMac);
            FindFirstBlankMemoryNumber(device, startMemoryNumberFrom);
        }
        public void GetDateTime(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            GetDateTime(device);
        }
        public void GetFactor(string scaleMac, string MemoryNumber)
        {
            var device = GetDevice(scaleMac);
            GetFactor(device, MemoryNumber);
        }
        public void GetPassword(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            GetPassword(device);
        }
        public void GetProductByMemoryNumber(string scaleMac, string memoryNumber)
        {
            var device = GetDevice(scaleMac);
            GetProductByMemoryNumber(device, memoryNumber);
        }
        public void GetProductListFromScale(string scaleMac, string startIndex, string offset)
        {
            var device = GetDevice(scaleMac);
            GetProductListFromScale(device, startIndex, offset);
        }
        public void GetUnReadFactorsFromScale(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            GetUnReadFactorsFromScale(device);
        }
        public void SendProductListToScale(string scaleMac, List<Base.IScaleProduct> productList)
        {
            var device = GetDevice(scaleMac);
            SendProductListToScale(device, productList);
        }
        public void SetPassword(string scaleMac, string password)
        {
            var device = GetDevice(scaleMac);
            SetPassword(device, password);
        }
        public void SetRealTimeClock(string scaleMac, string year, string month, string day, string hour, string minut)
        {
            var device = GetDevice(scaleMac);
            SetRealTimeClock(device, year, month, day, hour, minut);
        }

        /// <summary>
        /// This and the IScaleDevice overloads after it call the device directly, with neither the
        /// per-device lock nor CheckDevice.
        /// </summary>
        public void DeliveredFactor(IScaleDevice device, string MemoryNumber)
        {
            device.DeliveredFactor(MemoryNumber);
        }

        public void GetScaleInfo(IScaleDevice device)
        {
            device.GetScaleInfo();
        }

        public void GetScaleInfo(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            GetScaleInfo(device);
        }

        public void SetConfig(IScaleDevice device, Base.IScaleDetail detail)
        {
            device.SetConfig(detail);
        }

        public void SetConfig(string scaleMac, Base.IScaleDetail detail)
        {
            var device = GetDevice(scaleMac);
            SetConfig(device, detail);
        }

        /// <summary>
        /// Zero and calibration are not supported here; both overloads of each throw
        /// NotSupportedException.
        /// </summary>
        public void SetZero(IScaleDevice device)
        {
            throw new NotSupportedException();
        }

        public void SetCalibration(IScaleDevice device)
        {
            throw new NotSupportedException();
        }

        public void SetZero(string comPort)
        {
            throw new NotSupportedException();
        }

        public void SetCalibration(string comPort)
        {
            throw new NotSupportedException();
        }

        public void GetFactor(IScaleDevice device, string MemoryNumber, string Date)
        {
            device.GetFactor(MemoryNumber, Date);
        }

        public void GetFactor(string scaleMac, string MemoryNumber, string Date)
        {
            var device = GetDevice(scaleMac);
            GetFactor(device, MemoryNumber, Date);
        }

        public void GetScaleWeight(IScaleDevice device)
        {
            device.GetScaleWeight();
        }

        public void GetScaleWeight(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            GetScaleWeight(device);
        }

        public void SetTare(IScaleDevice device)
        {
            device.SetTare();
        }

        public void SetTare(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            SetTare(device);
        }

        public bool IsDeviceReady(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            return IsDeviceReady(device);
        }

        /// <summary>
        /// Ready means connected; nothing else about the device is checked.
        /// </summary>
        public bool IsDeviceReady(IScaleDevice device)
        {
            return device.IsConnected;
        }
    }

    /// <summary>
    /// Settings captured by ConnectToScale for a scale not yet discovered; UniqueID is the MAC or
    /// serial number used as the dictionary key.
    /// </summary>
    class ConnectionPendingDeviceItem
    {
        public string UniqueID { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public int ScaleNumber { get; set; }
        public string Baudrate { get; set; }
        public int PriceDivTo { get; set; }
    }
}
