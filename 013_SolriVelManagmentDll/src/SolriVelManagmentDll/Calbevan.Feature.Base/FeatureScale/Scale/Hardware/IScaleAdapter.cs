/*
 * Describes a host for several scales that forwards commands to one scale and relays every scale's
 * events to its own subscribers. Most commands appear twice, once taking an IScaleDevice and once
 * a string scaleMac. Every command returns void, so none returns its reply; the events carry
 * products, factors, weights and dates instead. Start and Stop bracket the adapter's work, and
 * IsDeviceReady is the only member that answers directly.
 */
using System.Collections.Generic;

namespace Calbevan.Feature.Base.Scale.Hardware
{
    public interface IScaleAdapter
    {
        /// <summary>
        /// Exposed as a mutable List of the scales the adapter holds.
        /// </summary>
        List<IScaleDevice> Devices { get; }

        /// <summary>
        /// These delegate types come from the scale namespace and take IScaleDevice. The
        /// communication namespace has delegates with the same names that take IDevice.
        /// </summary>
        event OnDeviceInfoDelegate OnDeviceInfo;
        event OnConnectDeviceDelegate OnDeviceDisconnect;
        event OnDisconnectDeviceDelegate OnDeviceConnected;
        event OnGetProductFromScaleDelegate OnGetProductFromScale;
        event OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;
        event OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;
        event OnDeliveredProductToDeviceDelegate OnDeliveredProductToDevice;
        event OnGetDateTimeDeviceDelegate OnGetDateTime;
        event OnGetFactorFromScaleDelegate OnGetFactorFromScale;
        event OnClearAllMemoryClientDelegate OnClearAllMemory;
        event OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;
        event OnGetWeightDelegate OnGetWeight;

        void GetScaleInfo(IScaleDevice device);
        void ClearAllProductFromMemory(IScaleDevice device);
        void ClearProductFromScaleByMemoryNumber(IScaleDevice device, string memoryNumber);
        void DisablePassword(IScaleDevice device);
        void EnablePassword(IScaleDevice device);
        void FindFirstBlankMemoryNumber(IScaleDevice device, string startMemoryNumberFrom);
        void GetDateTime(IScaleDevice device);
        void GetScaleWeight(IScaleDevice device);
        void GetFactor(IScaleDevice device, string memoryNumber);
        void GetFactor(IScaleDevice device, string memoryNumber, string date);
        void GetLastFactor(IScaleDevice device);
        void GetPassword(IScaleDevice device);
        void GetProductByMemoryNumber(IScaleDevice device, string memoryNumber);
        /// <summary>
        /// The index and offset are strings, as are memory numbers throughout, so any parsing and
        /// range checking belongs to the implementation.
        /// </summary>
        void GetProductListFromScale(IScaleDevice device, string startIndex, string offset);
        void GetUnReadFactorsFromScale(IScaleDevice device);
        void SendProductListToScale(IScaleDevice device, List<IScaleProduct> productList);
        void SetPassword(IScaleDevice device, string password);
        /// <summary>
        /// The date and time arrive as five separate strings, from year down to minute, with no
        /// seconds part.
        /// </summary>
        void SetRealTimeClock(IScaleDevice device, string year, string month, string day, string hour, string minut);
        void SetConfig(IScaleDevice device, IScaleDetail detail);
        void SetZero(IScaleDevice device);
        void SetTare(IScaleDevice device);
        void SetCalibration(IScaleDevice device);

        /// <summary>
        /// From here the same commands take a scaleMac string instead of the device. Overload
        /// resolution picks between the two forms by argument type. GetScaleInfo and GetScaleWeight
        /// come last here but also have device forms above.
        /// </summary>
        void ClearAllProductFromMemory(string scaleMac);
        void ClearProductFromScaleByMemoryNumber(string scaleMac, string memoryNumber);
        void DisablePassword(string scaleMac);
        void EnablePassword(string scaleMac);
        void FindFirstBlankMemoryNumber(string scaleMac, string startMemoryNumberFrom);
        void GetDateTime(string scaleMac);
        void GetFactor(string scaleMac, string memoryNumber);
        void GetFactor(string scaleMac, string memoryNumber, string date);
        void GetLastFactor(string scaleMac);
        void GetPassword(string scaleMac);
        void GetProductByMemoryNumber(string scaleMac, string memoryNumber);
        void GetProductListFromScale(string scaleMac, string startIndex, string offset);
        void GetUnReadFactorsFromScale(string scaleMac);
        void SendProductListToScale(string scaleMac, List<IScaleProduct> productList);
        void SetPassword(string scaleMac, string password);
        void SetRealTimeClock(string scaleMac, string year, string month, string day, string hour, string minut);
        void SetConfig(string scaleMac, IScaleDetail detail);
        void SetTare(string scaleMac);
        void SetZero(string scaleMac);
        void SetCalibration(string scaleMac);
        void GetScaleWeight(string scaleMac);
        void GetScaleInfo(string scaleMac);

        /// <summary>
        /// The only members returning a value, so callers can check readiness before sending a
        /// command.
        /// </summary>
        bool IsDeviceReady(string scaleMac);
        bool IsDeviceReady(IScaleDevice device);
        void Start();
        void Stop();
    }
}
