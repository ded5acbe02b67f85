/*
 * Keeps one scale device object per MAC address and exposes the scale commands over it.
 * ConnectToScale must run first for a MAC: it creates or reuses the device in the shared Devices
 * list, subscribes the adapter's handlers to the device's events once, and connects. Each command
 * has a device overload that forwards to the device, and a MAC overload that looks the device up
 * through GetDevice and then calls the device overload. Commands return nothing; the private SC_
 * handlers re-raise the device's events from the adapter, so callers receive the scale's answers
 * in one place.
 */
using AclasLabelScaleSadr;

using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Feature.Scale.TozinAClass.Requires;

namespace Calbevan.Feature.Scale.TozinAClass.Requires
{
    public class Adapter : IScaleAdapter
    {
        private readonly string section = "Adapter";

        public Adapter()
        {
            Devices = new List<IScaleDevice>();
        }

        /// <summary>
        /// Shared list of every device created by ConnectToScale; entries are never removed here.
        /// ConnectToScale is the only member shown that locks it.
        /// </summary>
        public List<IScaleDevice> Devices { get; private set; }

        #region Commands

        /// <summary>
        /// Finds the device whose MAC matches case-insensitively, or creates one with the given
        /// scale number, then connects it. A second call for a known MAC creates and subscribes
        /// nothing and ignores ScaleNumber, but Connect is still called.
        /// </summary>
        public void ConnectToScale(string mac, int ScaleNumber)
        {
            IScaleDevice sc = null;
            bool isNew = false;
            Log.Instance.WriteNew(LogMesssageType.Information, new object[]
            {
                "TozinAdapter",
                "ConnectToScale",
                mac,
                ScaleNumber
            });
            // The lookup and the add happen under one lock, so two concurrent calls for the same
            // MAC cannot both add a device.
            lock (Devices)
            {
                // If the search throws, for example on a device whose Detail or Mac is null, the
                // exception is logged, sc stays null and a new device is created as if no match
                // existed.
                try
                {
                    // Matching ignores case here, while GetDevice compares with ==, so a MAC that
                    // differs only in letter case is found by this search but not by the MAC-based
                    // commands.
                    sc = Devices.FirstOrDefault((IScaleDevice item) => item.Detail.Mac.Equals(mac, StringComparison.CurrentCultureIgnoreCase));
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex, new object[0]);
                }

                if (sc == null)
                {
                    sc = new ScaleDevice(mac, ScaleNumber);
                    Devices.Add(sc);
                    isNew = true;
                }
            }

            // attach events
            if (isNew)
            {
                // Handlers are attached only to a newly created device, so repeated ConnectToScale
                // calls never make one device event fire the adapter event twice. This step runs
                // outside the lock.
                sc.OnDeviceDisconnect += SC_DeviceDisconected;
                sc.OnClearAllMemory += SC_OnClearAllMemory;
                sc.OnClearMemoryByNumber += SC_OnClearMemoryByNumber;
                sc.OnDeliveredProductToDevice += SC_OnDeliveredProductToDevice;
                sc.OnDeviceConnected += SC_OnDeviceConnected;
                sc.OnGetBlankMemoryNumber += SC_OnGetBlankMemoryNumber;
                sc.OnGetDateTime += SC_OnGetDateTime;
                sc.OnGetFactorFromScale += SC_OnGetFactorFromScale;
                sc.OnGetOneProductFromScale += SC_OnGetOneProductFromScale;
                sc.OnGetProductFromScale += SC_OnGetProductFromScale;
            }

            // Runs for new and existing devices alike, so calling ConnectToScale again also
            // reconnects a device stopped by Stop.
            sc.Connect(true);
        }

        private void SC_OnGetTimeClock(IScaleDevice device, string clock)
        {
            OnGetTimeClock?.Invoke(device, clock);
        }

        /// <summary>
        /// Each SC_ handler re-raises the device event with the same arguments. The
        /// null-conditional Invoke does nothing when there is no subscriber, and a subscriber's
        /// exception travels back into the device code that raised the event.
        /// </summary>
        private void SC_OnGetProductFromScale(IScaleDevice device, List<IScaleProduct> productList)
        {
            OnGetProductFromScale?.Invoke(device, productList);
        }

        private void SC_OnGetOneProductFromScale(IScaleDevice device, IScaleProduct product)
        {
            OnGetOneProductFromScale?.Invoke(device, product);
        }

        private void SC_OnGetFactorFromScale(IScaleDevice device, IScaleFactor factor)
        {
            OnGetFactorFromScale?.Invoke(device, factor);
        }

        private void SC_OnGetDateTime(IScaleDevice device, string dateTime)
        {
            OnGetDateTime?.Invoke(device, dateTime);
        }

        private void SC_OnGetBlankMemoryNumber(IScaleDevice device, string blankMemoryNumber)
        {
            OnGetBlankMemoryNumber?.Invoke(device, blankMemoryNumber);
        }

        private void SC_OnDeviceConnected(IScaleDevice device)
        {
            OnDeviceConnected?.Invoke(device);
        }

        private void SC_OnDeliveredProductToDevice(IScaleDevice device, IScaleProduct product)
        {
            OnDeliveredProductToDevice?.Invoke(device, product);
        }

        private void SC_OnClearMemoryByNumber(IScaleDevice device, string memoryNumber)
        {
            OnClearMemoryByNumber?.Invoke(device, memoryNumber);
        }

        private void SC_OnClearAllMemory(IScaleDevice device)
        {
            OnClearAllMemory?.Invoke(device);
        }

        private void SC_DeviceDisconected(IScaleDevice device)
        {
            // Unlike the other handlers, this one logs and swallows a subscriber's exception
            // during a disconnect instead of letting it reach the device.
            try
            {
                OnDeviceDisconnect?.Invoke(device);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex, new object[0]);
            }
        }

        /// <summary>
        /// Apart from ClearProductFromScaleByMemoryNumber, the device overloads don't check that
        /// the device belongs to this adapter; they call it directly.
        /// </summary>
        public void ClearAllProductFromMemory(IScaleDevice device)
        {
            device.ClearAllProductFromMemory();
        }

        public void ClearProductFromScaleByMemoryNumber(IScaleDevice device, string MemoryNumber)
        {
            // CheckDevice throws ExceptionDeviceDidntExist for a device not in Devices before any
            // command reaches it.
            CheckDevice(device);
            device.ClearProductFromScaleByMemoryNumber(MemoryNumber);
        }

        private void CheckDevice(IScaleDevice device)
        {
            // Membership uses List.Contains, which compares with the device's Equals.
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
        /// Resolves the MAC to a device, then calls the device overload; the other MAC overloads
        /// below follow the same two steps.
        /// </summary>
        public void GetLastFactor(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetLastFactor(device);
        }

        /// <summary>
        /// Returns the first device whose Detail.Mac equals scaleMac exactly, so the MAC must match
        /// the stored letter case. No match throws ExceptionDeviceDidntExist, so every MAC overload
        /// fails for a scale never passed to ConnectToScale.
        /// </summary>
        private IScaleDevice GetDevice(string scaleMac)
        {
            var device = Devices.FirstOrDefault((IScaleDevice item) => scaleMac == item.Detail.Mac);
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
            // The product list is handed to the device unchanged, with no checks here.
            device.SendProductListToScale(productList);
        }

        public void SetPassword(IScaleDevice device, string password)
        {
            device.SetPassword(password);
        }

        public void SetRealTimeClock(IScaleDevice device, string year, string month, string day, string hour, string minut)
        {
            // The clock parts are passed to the device as given, as separate strings with no
            // seconds and without range checks here.
            device.SetRealTimeClock(year, month, day, hour, minut);
        }

        /// <summary>
        /// Does nothing; devices are created and connected only through ConnectToScale.
        /// </summary>
        public void Start()
        { }

        /// <summary>
        /// Disconnects every known device but leaves it in Devices with its handlers attached, so a
        /// later ConnectToScale for the same MAC reuses it.
        /// </summary>
        public void Stop()
        {
            foreach (var item in Devices)
                item.Disconnect();
        }

        public void GetLastFactor(IScaleDevice device)
        {
            device.GetLastFactor();
        }

        public void ClearAllProductFromMemory(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            ClearAllProductFromMemory(device);
        }

        public void ClearProductFromScaleByMemoryNumber(string scaleMac, string MemoryNumber)
        {
            IScaleDevice device = GetDevice(scaleMac);
            ClearProductFromScaleByMemoryNumber(device, MemoryNumber);
        }

        public void DeliveredFactor(string scaleMac, string MemoryNumber)
        {
            IScaleDevice device = GetDevice(scaleMac);
            DeliveredFactor(device, MemoryNumber);
        }

        public void DisablePassword(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            DisablePassword(device);
        }

        public void EnablePassword(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            EnablePassword(device);
        }

        public void FindFirstBlankMemoryNumber(string scaleMac, string startMemoryNumberFrom)
        {
            IScaleDevice device = GetDevice(scaleMac);
            FindFirstBlankMemoryNumber(device, startMemoryNumberFrom);
        }

        public void GetDateTime(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetDateTime(device);
        }

        public void GetFactor(string scaleMac, string MemoryNumber)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetFactor(device, MemoryNumber);
        }

        public void GetPassword(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetPassword(device);
        }

        public void GetProductByMemoryNumber(string scaleMac, string memoryNumber)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetProductByMemoryNumber(device, memoryNumber);
        }

        public void GetProductListFromScale(string scaleMac, string startIndex, string offset)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetProductListFromScale(device, startIndex, offset);
        }

        public void GetUnReadFactorsFromScale(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetUnReadFactorsFromScale(device);
        }

        public void SendProductListToScale(string scaleMac, List<IScaleProduct> productList)
        {
            IScaleDevice device = GetDevice(scaleMac);
            SendProductListToScale(device, productList);
        }

        public void SetPassword(string scaleMac, string password)
        {
            IScaleDevice device = GetDevice(scaleMac);
            SetPassword(device, password);
        }

        public void SetRealTimeClock(string scaleMac, string year, string month, string day, string hour, string minut)
        {
            IScaleDevice device = GetDevice(scaleMac);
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

        public void GetScaleInfo(string scaleMac)
        {
            var device = GetDevice(scaleMac);
            GetScaleInfo(device);
        }

        public void SetConfig(IScaleDevice device, IScaleDetail detail)
        {
            device.SetConfig(detail);
        }

        public void SetConfig(string scaleMac, IScaleDetail detail)
        {
            IScaleDevice device = GetDevice(scaleMac);
            SetConfig(device, detail);
        }

        /// <summary>
        /// This adapter doesn't offer zeroing or calibration; both overloads of each throw
        /// NotSupportedException without touching a device.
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
        /// Overload that passes a date string along with the memory number; the device interprets
        /// its format.
        /// </summary>
        public void GetFactor(IScaleDevice device, string MemoryNumber, string Date)
        {
            device.GetFactor(MemoryNumber, Date);
        }

        public void GetFactor(string scaleMac, string MemoryNumber, string Date)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetFactor(device, MemoryNumber, Date);
        }

        public void GetScaleWeight(IScaleDevice device)
        {
            device.GetScaleWeight();
        }

        public void GetScaleWeight(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            GetScaleWeight(device);
        }

        public void SetTare(IScaleDevice device)
        {
            device.SetTare();
        }

        public void SetTare(string scaleMac)
        {
            IScaleDevice device = GetDevice(scaleMac);
            SetTare(device);
        }

        /// <summary>
        /// باشد Ready آیا ترازو در حالت 
        /// </summary>
        /// <param name="scaleMac"></param>
        /// <returns></returns>
        public bool IsDeviceReady(string scaleMac)
        {
            // An unknown MAC throws from GetDevice instead of returning false.
            IScaleDevice device = GetDevice(scaleMac);
            return IsDeviceReady(device);
        }

        /// <summary>
        /// باشد Ready آیا ترازو در حالت 
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsDeviceReady(IScaleDevice device)
        {
            // Ready means connected: the answer is the device's IsConnected flag, and no command
            // is sent to the scale.
            return device.IsConnected;
        }
        #endregion Commands

        #region Events

        /// <summary>
        /// Adapter-level events. The ones fed by the SC_ handlers fire for any device connected
        /// through ConnectToScale, with the device as the first argument.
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
        /// Raised from SC_DeviceDisconected when a device reports a disconnect.
        /// </summary>
        public event OnConnectDeviceDelegate OnDeviceDisconnect;

        public event OnDisconnectDeviceDelegate OnDeviceConnected;

        public event OnDeviceInfoDelegate OnDeviceInfo;

        public event OnGetWeightDelegate OnGetWeight;

        #endregion Events
    }
}
