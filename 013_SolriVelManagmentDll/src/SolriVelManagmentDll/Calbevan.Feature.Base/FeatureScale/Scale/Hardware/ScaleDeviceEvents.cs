/*
 * Declares scale callback signatures. Each takes the IScaleDevice that raised it first, followed
 * by the reply, such as a product list, a single product, a factor, a weight as a double, or a
 * date and time as a string.
 */
using System.Collections.Generic;

namespace Calbevan.Feature.Base.Scale.Hardware
{
    public delegate void OnChangePasswordDeviceDelegate(IScaleDevice device, string password);
    public delegate void OnClearAllMemoryClientDelegate(IScaleDevice device);
    public delegate void OnClearMemoryByNumberClientDelegate(IScaleDevice device, string memoryNumber);
    /// <summary>
    /// Same signature as OnDisconnectDeviceDelegate and OnDeviceInfoDelegate, so one handler method
    /// fits all three.
    /// </summary>
    public delegate void OnConnectDeviceDelegate(IScaleDevice device);
    public delegate void OnDeliveredProductToDeviceDelegate(IScaleDevice device, IScaleProduct product);
    public delegate void OnDeviceInfoDelegate(IScaleDevice device);
    public delegate void OnDisablePasswordDeviceDelegate(IScaleDevice device);
    public delegate void OnDisconnectDeviceDelegate(IScaleDevice device);
    public delegate void OnEnablePasswordDeviceDelegate(IScaleDevice device);
    public delegate void OnGetBlankMemoryNumberClientDelegate(IScaleDevice device, string blankMemoryNumber);
    public delegate void OnGetDateTimeDeviceDelegate(IScaleDevice device, string dateTime);
    public delegate void OnGetFactorFromScaleDelegate(IScaleDevice device, IScaleFactor factor);
    public delegate void OnGetOneProductFromScaleDelegate(IScaleDevice device, IScaleProduct product);
    /// <summary>
    /// Delivers the whole product list in one call, while OnGetOneProductFromScaleDelegate carries
    /// a single product.
    /// </summary>
    public delegate void OnGetProductFromScaleDelegate(IScaleDevice device, List<IScaleProduct> productList);
    public delegate void OnGetWeightDelegate(IScaleDevice device, double weight);
    public delegate void OnTimeClockDeviceDelegate(IScaleDevice device, string clock);
}
