/*
 * Describes one scale. Connect opens the link, commands read or write its products, factors,
 * clock, password and configuration, and weighing commands zero, tare or calibrate it. Each
 * command returns void, and results arrive as event arguments. Each event passes an IScaleDevice
 * first, so one handler can serve many scales.
 */
using System.Collections.Generic;

namespace Calbevan.Feature.Base.Scale.Hardware
{
    public interface IScaleDevice
    {
        event OnDisconnectDeviceDelegate OnDeviceDisconnect;
        event OnConnectDeviceDelegate OnDeviceConnected;
        event OnDeviceInfoDelegate OnDeviceInfo;
        event OnGetProductFromScaleDelegate OnGetProductFromScale;
        event OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;
        event OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;
        event OnDeliveredProductToDeviceDelegate OnDeliveredProductToDevice;
        event OnGetDateTimeDeviceDelegate OnGetDateTime;
        event OnGetFactorFromScaleDelegate OnGetFactorFromScale;
        event OnClearAllMemoryClientDelegate OnClearAllMemory;
        event OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;
        event OnGetWeightDelegate OnGetWeight;

        IScaleDetail Detail { get; }
        bool IsConnected { get; }
        /// <summary>
        /// The only settable property; Detail and IsConnected are read-only.
        /// </summary>
        int PriceDivTo { get; set; }

        /// <summary>
        /// The flag is passed on each call, so auto-reconnect is chosen every time Connect runs.
        /// </summary>
        void Connect(bool TryAutoReconnect);
        void GetScaleInfo();
        void Disconnect();
        void ClearAllProductFromMemory();
        void ClearProductFromScaleByMemoryNumber(string MemoryNumber);
        /// <summary>
        /// DeliveredFactor has no counterpart on IScaleAdapter, so adapter callers cannot reach it
        /// without the device itself.
        /// </summary>
        void DeliveredFactor(string MemoryNumber);
        void DisablePassword();
        void EnablePassword();
        void FindFirstBlankMemoryNumber(string startMemoryNumberFrom);
        void GetDateTime();
        void GetFactor(string MemoryNumber);
        void GetLastFactor();
        void GetPassword();
        void GetProductByMemoryNumber(string memoryNumber);
        void GetProductListFromScale(string startIndex, string offset);
        void GetUnReadFactorsFromScale();
        void SendProductListToScale(List<IScaleProduct> productList);
        void SetPassword(string password);
        void SetRealTimeClock(string year, string month, string day, string hour, string minut);
        void SetConfig(IScaleDetail detail);
        void SetZero();
        void SetTare();
        void SetCalibration();
        void GetScaleWeight();
        void GetFactor(string memoryNumber, string date);
    }
}
