/*
 * Keeps a registry of scale devices, creating and connecting one per MAC address and relaying the
 * device events it subscribes to through matching events of its own. Each operation comes in two
 * forms: one takes the device object and forwards the call to it, the other takes a COM port
 * number as text, finds the registered device with that port through GetDevice and then calls the
 * first form. A device must have been connected with ConnectToScale before the port-based forms
 * can find it, and it drops out of the registry again when it reports a disconnect.
 */
using static Calbevan.Common.NetworkTools;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using SadrPosScale;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Calbevan.Feature.Scale.TozinPos.Requires
{
    public class Adapter : IScaleAdapter
    {
        /// <summary>
        /// Registry of live devices: entries are added by ConnectToScale and removed by the
        /// disconnect handler, and are looked up by Detail.Mac, by Detail.Port or as the instance
        /// itself.
        /// </summary>
        public List<IScaleDevice> Devices { get; private set; }

        /// <summary>
        /// The public events below are raised by the private SC_ handlers with the same device and
        /// payload the device reported, so a subscriber here hears from all registered devices and
        /// tells them apart by the first argument.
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
        /// <summary>
        /// Raised after the device has already been unsubscribed and removed from Devices, so
        /// port-based calls made from a handler of this event throw ExceptionDeviceDidntExist for
        /// that device.
        /// </summary>
        public event OnConnectDeviceDelegate OnDeviceDisconnect;
        public event OnDisconnectDeviceDelegate OnDeviceConnected;
        public event OnDeviceInfoDelegate OnDeviceInfo;
        /// <summary>
        /// For ScaleDevice instances this fires both when the reading changes and when the
        /// ten-second timer re-sends the current reading, so equal consecutive values are normal.
        /// </summary>
        public event OnGetWeightDelegate OnGetWeight;

        public Adapter()
        {
            Devices = new List<IScaleDevice>();
        }
        /// <summary>
        /// Looks up the device by MAC and creates it if absent, then starts connecting with
        /// auto-reconnect enabled. Calling it again for a MAC already in Devices reuses that
        /// instance and only repeats the connect request.
        /// </summary>
        public void ConnectToScale(string macAddress, int baudRate)
        {
            IScaleDevice srv = null;
            bool isNew = false;
            // The lookup and the Add happen under one lock, so two concurrent calls with the same
            // MAC cannot both create a device.
            lock (Devices)
            { 
                srv = Devices.FirstOrDefault(item => item.Detail.Mac == macAddress);
                if (srv == null)
                {
                    // The constructor derives the COM port from the MAC, which is what later lets
                    // GetDevice find this instance by port number.
                    srv = new ScaleDevice(macAddress, baudRate);
                    Devices.Add(srv);
                    isNew = true;
                }
            }
            // Handlers are attached only for a newly created device; attaching them on every call
            // would make each event reach subscribers once per ConnectToScale call.
            if (isNew)
            {
                srv.OnDeviceDisconnect += SC_DeviceDisconected;
                srv.OnClearAllMemory += SC_OnClearAllMemory;
                srv.OnClearMemoryByNumber += SC_OnClearMemoryByNumber;
                srv.OnDeliveredProductToDevice += SC_OnDeliveredProductToDevice;
                srv.OnDeviceConnected += SC_OnDeviceConnected;
                srv.OnGetBlankMemoryNumber += SC_OnGetBlankMemoryNumber;
                srv.OnGetDateTime += SC_OnGetDateTime;
                srv.OnGetFactorFromScale += SC_OnGetFactorFromScale;
                srv.OnGetOneProductFromScale += SC_OnGetOneProductFromScale;
                srv.OnGetProductFromScale += SC_OnGetProductFromScale;
                srv.OnGetWeight += SC_OnGetWeight;
            }
            // Runs for new and reused devices alike; ScaleDevice.Connect starts a retry thread
            // only when ThreadConnecting is empty, so repeated calls do not normally stack
            // connection attempts.
            srv.Connect(true);

        }

        /// <summary>
        /// Each SC_ handler re-raises one device event unchanged; the null-conditional Invoke means
        /// nothing happens when the adapter event has no subscribers.
        /// </summary>
        private void SC_OnGetWeight(IScaleDevice device, double weight)
        {
            this.OnGetWeight?.Invoke(device, weight);
        }

        private void SC_OnGetTimeClock(IScaleDevice device, string clock)
        {
            this.OnGetTimeClock?.Invoke(device, clock);
        }

        private void SC_OnGetProductFromScale(IScaleDevice device, List<IScaleProduct> productList)
        {
            this.OnGetProductFromScale?.Invoke(device, productList);
        }

        private void SC_OnGetOneProductFromScale(IScaleDevice device, IScaleProduct product)
        {
            this.OnGetOneProductFromScale?.Invoke(device, product);
        }

        private void SC_OnGetFactorFromScale(IScaleDevice device, IScaleFactor factor)
        {
            this.OnGetFactorFromScale?.Invoke(device, factor);
        }

        private void SC_OnGetDateTime(IScaleDevice device, string dateTime)
        {
            this.OnGetDateTime?.Invoke(device, dateTime);
        }

        private void SC_OnGetBlankMemoryNumber(IScaleDevice device, string blankMemoryNumber)
        {
            this.OnGetBlankMemoryNumber?.Invoke(device, blankMemoryNumber);
        }

        private void SC_OnDeviceConnected(IScaleDevice device)
        {
            this.OnDeviceConnected?.Invoke(device);
        }

        private void SC_OnDeliveredProductToDevice(IScaleDevice device, IScaleProduct product)
        {
            this.OnDeliveredProductToDevice?.Invoke(device, product);
        }

        private void SC_OnClearMemoryByNumber(IScaleDevice device, string memoryNumber)
        {
            this.OnClearMemoryByNumber?.Invoke(device, memoryNumber);
        }

        private void SC_OnClearAllMemory(IScaleDevice device)
        {
            this.OnClearAllMemory?.Invoke(device);
        }

        /// <summary>
        /// Detaches this adapter's handlers, drops the device from Devices and only then raises
        /// OnDeviceDisconnect. Afterwards port lookups no longer find it, and a later
        /// ConnectToScale for the same MAC builds a new ScaleDevice instead of reusing this one.
        /// </summary>
        private void SC_DeviceDisconected(IScaleDevice device)
        {
            device.OnDeviceDisconnect -= SC_DeviceDisconected;
            device.OnClearAllMemory -= SC_OnClearAllMemory;
            device.OnClearMemoryByNumber -= SC_OnClearMemoryByNumber;
            device.OnDeliveredProductToDevice -= SC_OnDeliveredProductToDevice;
            device.OnDeviceConnected -= SC_OnDeviceConnected;
            device.OnGetBlankMemoryNumber -= SC_OnGetBlankMemoryNumber;
            device.OnGetDateTime -= SC_OnGetDateTime;
            device.OnGetFactorFromScale -= SC_OnGetFactorFromScale;
            device.OnGetOneProductFromScale -= SC_OnGetOneProductFromScale;
            device.OnGetProductFromScale -= SC_OnGetProductFromScale;
            Devices.Remove(device);
            this.OnDeviceDisconnect?.Invoke(device);

        }

        /// <summary>
        /// On a ScaleDevice this is carried out as a clear of memory number "0".
        /// </summary>
        public void ClearAllProductFromMemory(IScaleDevice device)
        {
            device.ClearAllProductFromMemory();
        }

        public void ClearProductFromScaleByMemoryNumber(IScaleDevice device, string MemoryNumber)
        {
            CheckDevice(device);
            device.ClearProductFromScaleByMemoryNumber(MemoryNumber);
        }

        /// <summary>
        /// Throws ExceptionDeviceDidntExist when the given device is not in Devices; of the
        /// device-based methods here, only ClearProductFromScaleByMemoryNumber calls it, the others
        /// forward to the device directly.
        /// </summary>
        private void CheckDevice(IScaleDevice device)
        {
            if (!Devices.Contains(device))
                throw new ExceptionDeviceDidntExist();
        }

        public void DisablePassword(IScaleDevice device)
        {
            device.DisablePassword();
        }

        public void EnablePassword(IScaleDevice device)
        {
            device.EnablePassword();
        }

        public void FindFirstBlankMemoryNumber(IScaleDevice device, string startMemoryNumberFrom)
        {
            device.FindFirstBlankMemoryNumber(startMemoryNumberFrom);
        }

        public void GetDateTime(IScaleDevice device)
        {
            device.GetDateTime();
        }

        public void GetFactor(IScaleDevice device, string MemoryNumber)
        {
            device.GetFactor(MemoryNumber);
        }

        /// <summary>
        /// Like every port-based overload in this class, this resolves the device through GetDevice
        /// first and then calls the device-based form, so an unknown port fails before anything
        /// reaches a device.
        /// </summary>
        public void GetLastFactor(string portNumber)
        {
            var device = GetDevice(portNumber);
            GetLastFactor(device);
        }

        /// <summary>
        /// Parses the text with Convert.ToInt32 and returns the first device whose Detail.Port
        /// equals it; "3" matches a device opened on Com3. Non-numeric text throws FormatException,
        /// a null string becomes 0, and no match throws ExceptionDeviceDidntExist.
        /// </summary>
        private IScaleDevice GetDevice(string comPort)
        {
            var portNumber = Convert.ToInt32(comPort);
            var device = Devices.FirstOrDefault(
                item => portNumber == item.Detail.Port);
            if (device == null)
                throw new ExceptionDeviceDidntExist();
            return device;
        }

        public void GetPassword(IScaleDevice device)
        {
            device.GetPassword();
        }

        public void GetProductByMemoryNumber(IScaleDevice device, string memoryNumber)
        {
            device.GetProductByMemoryNumber(memoryNumber);
        }

        public void GetProductListFromScale(IScaleDevice device, string startIndex, string offset)
        {
            device.GetProductListFromScale(startIndex, offset);
        }

        public void GetUnReadFactorsFromScale(IScaleDevice device)
        {
            device.GetUnReadFactorsFromScale();
        }

        public void SendProductListToScale(IScaleDevice device, List<IScaleProduct> productList)
        {
            device.SendProductListToScale(productList);
        }

        public void SetPassword(IScaleDevice device, string password)
        {
            device.SetPassword(password);
        }

        public void SetRealTimeClock(IScaleDevice device, string year, string month, string day, string hour, string minut)
        {
            device.SetRealTimeClock(year, month, day, hour, minut);
        }

        public void Start()
        {

        }

        /// <summary>
        /// Asks each registered device to disconnect; ScaleDevice.Disconnect sets Terminated first,
        /// so the drop this causes does not trigger an automatic reconnect.
        /// </summary>
        public void Stop()
        {
            foreach (var item in this.Devices)
            {
                item.Disconnect();
            }
        }

        public void GetLastFactor(IScaleDevice device)
        {
            device.GetLastFactor();
        }

        public void ClearAllProductFromMemory(string portNumber)
        {
            var device = GetDevice(portNumber);
            ClearAllProductFromMemory(device);
        }

        /// <summary>
        /// After GetDevice has found the device by port, the device-based overload still runs
        /// CheckDevice, which passes because GetDevice searched the same list.
        /// </summary>
        public void ClearProductFromScaleByMemoryNumber(string portNumber, string MemoryNumber)
        {
            var device = GetDevice(portNumber);
            ClearProductFromScaleByMemoryNumber(device, MemoryNumber);
        }

        public void DeliveredFactor(string portNumber, string MemoryNumber)
        {
            var device = GetDevice(portNumber);
            DeliveredFactor(device, MemoryNumber);
        }

        public void DisablePassword(string portNumber)
        {
            var device = GetDevice(portNumber);
            DisablePassword(device);
        }

        public void EnablePassword(string portNumber)
        {
            var device = GetDevice(portNumber);
            EnablePassword(device);
        }

        public void FindFirstBlankMemoryNumber(string portNumber, string startMemoryNumberFrom)
        {
            var device = GetDevice(portNumber);
            FindFirstBlankMemoryNumber(device, startMemoryNumberFrom);
        }

        public void GetDateTime(string portNumber)
        {
            var device = GetDevice(portNumber);
            GetDateTime(device);
        }

        public void GetFactor(string portNumber, string MemoryNumber)
        {
            var device = GetDevice(portNumber);
            GetFactor(device, MemoryNumber);
        }

        public void GetPassword(string portNumber)
        {
            var device = GetDevice(portNumber);
            GetPassword(device);
        }

        public void GetProductByMemoryNumber(string portNumber, string memoryNumber)
        {
            var device = GetDevice(portNumber);
            GetProductByMemoryNumber(device, memoryNumber);
        }

        public void GetProductListFromScale(string portNumber, string startIndex, string offset)
        {
            var device = GetDevice(portNumber);
            GetProductListFromScale(device, startIndex, offset);
        }

        public void GetUnReadFactorsFromScale(string portNumber)
        {
            var device = GetDevice(portNumber);
            GetUnReadFactorsFromScale(device);
        }

        public void SendProductListToScale(string portNumber, List<IScaleProduct> productList)
        {
            var device = GetDevice(portNumber);
            SendProductListToScale(device, productList);
        }

        public void SetPassword(string portNumber, string password)
        {
            var device = GetDevice(portNumber);
            SetPassword(device, password);
        }

        /// <summary>
        /// The date and time parts are forwarded as strings with no parsing or range check in the
        /// adapter.
        /// </summary>
        public void SetRealTimeClock(string portNumber, string year, string month, string day, string hour, string minut)
        {
            var device = GetDevice(portNumber);
            SetRealTimeClock(device, year, month, day, hour, minut);
        }

        public void DeliveredFactor(IScaleDevice device, string MemoryNumber)
        {
            device.DeliveredFactor(MemoryNumber);
        }

        public void GetScaleInfo(IScaleDevice device)
        {
            device.GetScaleInfo();
        }

        public void GetScaleInfo(string portNumber)
        {
            var device = GetDevice(portNumber);
            GetScaleInfo(device);
        }

        public void SetConfig(IScaleDevice device, IScaleDetail detail)
        {
            device.SetConfig(detail);
        }

        public void SetConfig(string portNumber, IScaleDetail detail)
        {
            var device = GetDevice(portNumber);
            SetConfig(device, detail);
        }

        public void SetZero(IScaleDevice device)
        {
            device.SetZero();
        }

        public void SetCalibration(IScaleDevice device)
        {
            device.SetCalibration();
        }

        /// <summary>
        /// Zero, tare and calibration reach a ScaleDevice as single key presses sent through its
        /// driver.
        /// </summary>
        public void SetZero(string comPort)
        {
            var device = GetDevice(comPort);
            SetZero(device);
        }

        public void SetCalibration(string comPort)
        {
            var device = GetDevice(comPort);
            SetCalibration(device);
        }

        public void GetFactor(IScaleDevice device, string MemoryNumber, string Date)
        {
            device.GetFactor(MemoryNumber, Date);
        }

        public void GetFactor(string portNumber, string MemoryNumber, string Date)
        {
            var device = GetDevice(portNumber);
            GetFactor(device, MemoryNumber, Date);
        }

        public void GetScaleWeight(IScaleDevice device)
        {
            device.GetScaleWeight();
        }

        public void GetScaleWeight(string portNumber)
        {
            var device = GetDevice(portNumber);
            GetScaleWeight(device);
        }

        public void SetTare(IScaleDevice device)
        {
            device.SetTare();
        }

        public void SetTare(string portNumber)
        {
            var device = GetDevice(portNumber);
            SetTare(device);
        }

        /// <summary>
        /// Throws ExceptionDeviceDidntExist for a port with no registered device rather than
        /// returning false, so a device already removed after a disconnect makes this throw.
        /// </summary>
        public bool IsDeviceReady(string portNumber)
        {
            var device = GetDevice(portNumber);
            return IsDeviceReady(device);
        }

        /// <summary>
        /// For ScaleDevice this is the state left by the driver's last connect or disconnect event,
        /// not a fresh check of the line.
        /// </summary>
        public bool IsDeviceReady(IScaleDevice device)
        {
            return device.IsConnected;
        }
    }

}
