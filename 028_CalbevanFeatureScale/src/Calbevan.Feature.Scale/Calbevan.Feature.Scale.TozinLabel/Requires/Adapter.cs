/*
 * Manages a set of networked scale devices, each identified by its MAC address, and is the single
 * point through which callers reach them. ConnectToScale creates and registers a ScaleDevice the
 * first time a MAC is seen, subscribes the adapter's forwarding handlers to it, and connects it.
 * Device events are re-raised unchanged through the adapter's own events, so callers subscribe
 * once here rather than once per device. Each operation has a device overload that calls the
 * device directly. It also has a MAC overload that first resolves the device from Devices and
 * throws ExceptionDeviceDidntExist when none matches.
 */
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calbevan.Feature.Scale.TozinLabel.Requires
{
    public class Adapter : IScaleAdapter
    {
        private readonly string section = "Adapter";
        /// <summary>
        /// Shared registry of the devices created by ConnectToScale. That method does not add a
        /// second entry for a MAC it can already find, comparing without regard to letter case.
        /// Nothing in this class removes entries, not even Stop.
        /// </summary>
        public List<IScaleDevice> Devices { get; private set; }

        /// <summary>
        /// Each adapter event whose SC_ handler is subscribed in ConnectToScale is re-raised with
        /// the device's own arguments. The ?.Invoke calls make raising an event a no-op when nobody
        /// has subscribed.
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
        /// Devices is assigned only here and its setter is private, so the object ConnectToScale
        /// locks on stays the same for the adapter's lifetime.
        /// </summary>
        public Adapter()
        {
            Devices = new List<IScaleDevice>();
        }

        /// <summary>
        /// Reuses the registered device for this MAC or creates a new one, then connects it. For
        /// example, a first call with some MAC and port 5001 creates a ScaleDevice, adds it and
        /// wires eleven handlers. A second call with the same MAC in lowercase and port 6000 finds
        /// that entry, skips the wiring and only reconnects it; the port 6000 is ignored because
        /// port is used only when constructing a new device.
        /// </summary>
        public void ConnectToScale(string mac, int port)
        {
            IScaleDevice scale = null;
            var isNew = false;
            Log.Instance.WriteNew(LogMesssageType.Debug, "TozinAdapter", nameof(ConnectToScale), mac, port);
            // The lookup and the Add happen under one lock, so two concurrent calls for the same
            // MAC cannot both miss and both register a device.
            lock (Devices)
            {
                try
                {
                    // If any registered device has a null Detail or Mac, the lambda throws. The
                    // exception is logged and scale stays null, so a new device is created and
                    // added.
                    scale = Devices.FirstOrDefault(item => item.Detail.Mac.Equals(mac, StringComparison.CurrentCultureIgnoreCase));
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }

                if (scale == null)
                {
                    scale = new ScaleDevice(mac, port);
                    Devices.Add(scale);
                    isNew = true;
                }
            }
            // Handlers are attached only to a device that was just created. Attaching them again
            // on a reconnect would make each adapter event fire once per extra subscription.
            if (isNew)
            {
                scale.OnDeviceDisconnect += SC_DeviceDisconected;
                scale.OnClearAllMemory += SC_OnClearAllMemory;
                scale.OnClearMemoryByNumber += SC_OnClearMemoryByNumber;
                scale.OnDeliveredProductToDevice += SC_OnDeliveredProductToDevice;
                scale.OnDeviceConnected += SC_OnDeviceConnected;
                scale.OnGetBlankMemoryNumber += SC_OnGetBlankMemoryNumber;
                scale.OnGetDateTime += SC_OnGetDateTime;
                scale.OnGetFactorFromScale += SC_OnGetFactorFromScale;
                scale.OnGetOneProductFromScale += SC_OnGetOneProductFromScale;
                scale.OnGetProductFromScale += SC_OnGetProductFromScale;
                scale.OnDeviceInfo += SC_OnDeviceInfo;
            }
            // This runs for both new and existing devices, so calling ConnectToScale again for a
            // known MAC reconnects that same device object.
            scale.Connect(true);
        }

        void SC_OnDeviceInfo(IScaleDevice device)
        {
            OnDeviceInfo?.Invoke(device);
        }

        void SC_OnGetTimeClock(IScaleDevice device, string clock)
        {
            OnGetTimeClock?.Invoke(device, clock);
        }

        void SC_OnGetProductFromScale(IScaleDevice device, List<IScaleProduct> productList)
        {
            OnGetProductFromScale?.Invoke(device, productList);
        }

        void SC_OnGetOneProductFromScale(IScaleDevice device, IScaleProduct product)
        {
            OnGetOneProductFromScale?.Invoke(device, product);
        }

        void SC_OnGetFactorFromScale(IScaleDevice device, IScaleFactor factor)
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

        void SC_OnDeviceConnected(IScaleDevice device)
        {
            OnDeviceConnected?.Invoke(device);
        }

        void SC_OnDeliveredProductToDevice(IScaleDevice device, IScaleProduct product)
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
        /// Unlike the other forwarders, this one catches and logs exceptions thrown by
        /// OnDeviceDisconnect subscribers, so they do not propagate back into the device that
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

        public void ClearAllProductFromMemory(IScaleDevice device)
        {
            device.ClearAllProductFromMemory();
        }

        public void ClearProductFromScaleByMemoryNumber(IScaleDevice device, string MemoryNumber)
        {
            // This is the only device overload that first checks the device is registered in
            // Devices; the other device overloads call the device directly.
            CheckDevice(device);
            device.ClearProductFromScaleByMemoryNumber(MemoryNumber);
        }

        /// <summary>
        /// Membership uses List.Contains with IScaleDevice's default equality, not a MAC
        /// comparison. A device not found that way raises ExceptionDeviceDidntExist.
        /// </summary>
        private void CheckDevice(IScaleDevice device)
        {
            if (!Devices.Contains(device))
            {
                throw new ExceptionDeviceDidntExist();
            }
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
        /// Like every overload taking scaleMac, this resolves the device through GetDevice first.
        /// An unknown MAC therefore throws ExceptionDeviceDidntExist before any request reaches a
        /// scale.
        /// </summary>
        public void GetLastFactor(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            GetLastFactor(scale);
        }

        /// <summary>
        /// مکانی برای بروز خطا در شرایطی که دیوایسی که ترازو درخواست فاکتور کرده در لیست نباشد 
        /// </summary>
        private IScaleDevice GetDevice(string scaleMac)
        {
            // Matches with ordinal, case-sensitive string equality, so scaleMac must be in exactly
            // the same form as the device's Detail.Mac. A MAC that differs only in letter case
            // ends in the exception below.
            var device = Devices.FirstOrDefault(item => scaleMac == item.Detail.Mac);
            if (device == null)
            {
                throw new ExceptionDeviceDidntExist();
            }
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
        /// Disconnects every registered device but keeps each in Devices. A later ConnectToScale
        /// with the same MAC then reuses the entry and reconnects it without attaching handlers
        /// again.
        /// </summary>
        public void Stop()
        {
            foreach (var device in Devices)
            {
                device.Disconnect();
            }
        }

        public void GetLastFactor(IScaleDevice device)
        {
            device.GetLastFactor();
        }

        public void ClearAllProductFromMemory(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            ClearAllProductFromMemory(scale);
        }

        public void ClearProductFromScaleByMemoryNumber(string scaleMac, string MemoryNumber)
        {
            var scale = GetDevice(scaleMac);
            ClearProductFromScaleByMemoryNumber(scale, MemoryNumber);
        }

        public void DeliveredFactor(string scaleMac, string MemoryNumber)
        {
            var scale = GetDevice(scaleMac);
            DeliveredFactor(scale, MemoryNumber);
        }

        public void DisablePassword(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            DisablePassword(scale);
        }

        public void EnablePassword(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            EnablePassword(scale);
        }

        public void FindFirstBlankMemoryNumber(string scaleMac, string startMemoryNumberFrom)
        {
            var scale = GetDevice(scaleMac);
            FindFirstBlankMemoryNumber(scale, startMemoryNumberFrom);
        }

        public void GetDateTime(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            GetDateTime(scale);
        }

        public void GetFactor(string scaleMac, string MemoryNumber)
        {
            var scale = GetDevice(scaleMac);
            GetFactor(scale, MemoryNumber);
        }

        public void GetPassword(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            GetPassword(scale);
        }

        public void GetProductByMemoryNumber(string scaleMac, string memoryNumber)
        {
            var scale = GetDevice(scaleMac);
            GetProductByMemoryNumber(scale, memoryNumber);
        }

        public void GetProductListFromScale(string scaleMac, string startIndex, string offset)
        {
            var scale = GetDevice(scaleMac);
            GetProductListFromScale(scale, startIndex, offset);
        }

        public void GetUnReadFactorsFromScale(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            GetUnReadFactorsFromScale(scale);
        }

        public void SendProductListToScale(string scaleMac, List<IScaleProduct> productList)
        {
            var scale = GetDevice(scaleMac);
            SendProductListToScale(scale, productList);
        }

        public void SetPassword(string scaleMac, string password)
        {
            var scale = GetDevice(scaleMac);
            SetPassword(scale, password);
        }

        public void SetRealTimeClock(string scaleMac, string year, string month, string day, string hour, string minut)
        {
            var scale = GetDevice(scaleMac);
            SetRealTimeClock(scale, year, month, day, hour, minut);
        }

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
            var scale = GetDevice(scaleMac);
            GetScaleInfo(scale);
        }

        public void SetConfig(IScaleDevice device, IScaleDetail detail)
        {
            device.SetConfig(detail);
        }

        public void SetConfig(string scaleMac, IScaleDetail detail)
        {
            var scale = GetDevice(scaleMac);
            SetConfig(scale, detail);
        }

        /// <summary>
        /// Zeroing and calibration are not offered by this adapter: both overloads of SetZero and
        /// both of SetCalibration throw NotSupportedException.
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

        /// <summary>
        /// The date string is handed to the device unchanged; its format is not checked here.
        /// </summary>
        public void GetFactor(IScaleDevice device, string MemoryNumber, string Date)
        {
            device.GetFactor(MemoryNumber, Date);
        }

        public void GetFactor(string scaleMac, string MemoryNumber, string Date)
        {
            var scale = GetDevice(scaleMac);
            GetFactor(scale, MemoryNumber, Date);
        }

        public void GetScaleWeight(IScaleDevice device)
        {
            device.GetScaleWeight();
        }

        public void GetScaleWeight(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            GetScaleWeight(scale);
        }

        public void SetTare(IScaleDevice device)
        {
            device.SetTare();
        }

        public void SetTare(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            SetTare(scale);
        }

        /// <summary>
        /// Throws ExceptionDeviceDidntExist for an unknown MAC instead of returning false.
        /// </summary>
        public bool IsDeviceReady(string scaleMac)
        {
            var scale = GetDevice(scaleMac);
            return IsDeviceReady(scale);
        }

        /// <summary>
        /// Readiness here means only the device's IsConnected value.
        /// </summary>
        public bool IsDeviceReady(IScaleDevice device)
        {
            return device.IsConnected;
        }
    }
}
