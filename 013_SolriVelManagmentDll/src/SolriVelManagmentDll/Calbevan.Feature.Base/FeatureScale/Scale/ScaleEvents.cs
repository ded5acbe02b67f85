/*
 * Names scale events and declares the older callback signatures. EnEvent numbers its first fifteen
 * members 0 to 14 in order, and each later name is an alias that shares one of those values, so
 * names from different senders map onto one event.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Feature.Base.Scale
{
    public enum EnEvent
    {
        /// <summary>
        /// Values are implicit, so inserting a member in this block shifts every later value and
        /// every alias that points at it.
        /// </summary>
        OnClearMemoryByNumber,
        OnClearAllMemory,
        OnScaleConnect,
        OnDeliveredProductToScale,
        OnScaleDisconnect,
        OnGetBlankMemoryNumber,
        OnGetDateTime,
        OnGetFactor,
        OnGetProduct,
        OnTest,
        OnGetMethods,
        OnGetProducts,
        OnGetWeight,
        OnException,
        OnGetScaleInfo,
        // the names the Calmenia engine (025) sends
        OnConnectedScale = OnScaleConnect,
        OnDisconnected = OnScaleDisconnect,
        OnGetScaleWeight = OnGetWeight,
        OnProductsReaded = OnGetProducts,
        OnProductReaded = OnGetProduct,
        OnProductDownloaded = OnDeliveredProductToScale,
        OnFactorReaded = OnGetFactor,
        OnReadFirstBlankMemoryNumber = OnGetBlankMemoryNumber,
        OnGetTheMethodes = OnGetMethods,
        // the names the Zendalor engine (002) sends
        ONCONNECTED = OnScaleConnect,
        ONDISCONNECTED = OnScaleDisconnect,
        ONGETWEIGHT = OnGetWeight,
        TEST = OnTest,
        ONGETMETHODS = OnGetMethods,
        // the names the TozinPos engine (029) sends
        GetNetworkScaleConnect = OnScaleConnect,
        GetNetworkScaleDisconnect = OnScaleDisconnect,
        GetNetworkScaleWeight = OnGetWeight,
        OnMethods = OnGetMethods,
        // the names the Dalbebex engine (024) sends
        OnConnectDevice = OnScaleConnect,
        OnDisconnectDevice = OnScaleDisconnect,
        OnSetProduct = OnDeliveredProductToScale,
        // the names the Calbevan engine (026) sends
        Connect = OnScaleConnect,
        Disconnect = OnScaleDisconnect,
        GetWeight = OnGetWeight,
        GetProducts = OnGetProducts,
        GetProduct = OnGetProduct,
        GetFactor = OnGetFactor,
        SetProduct = OnDeliveredProductToScale,
        GetDateTime = OnGetDateTime,
        GetFirstBlankMemoryNumber = OnGetBlankMemoryNumber,
        ClearProductByMemoryNumber = OnClearMemoryByNumber,
        ClearProducts = OnClearAllMemory,
        SetCalmeniaScaleDevice = OnTest,
        GetCalmeniaScaleDevice = OnGetMethods
    }

    public delegate void OnDeliverProductToScale(ScaleProductBase products);
    public delegate void OnGetDateTime(DateTime datetime);
    public delegate void OnGetFactor(ScaleFactorBase factor);
    public delegate void OnGetProducts(List<ScaleProductBase> products);
    public delegate void OnResponse();
    /// <summary>
    /// The memory number is an int here, whereas the hardware interfaces pass memory numbers as
    /// strings.
    /// </summary>
    public delegate void OnResponseByMemoryNumber(int MemoryNumber);
    /// <summary>
    /// The connect and disconnect callbacks identify the scale by a port string rather than a
    /// device object.
    /// </summary>
    public delegate void OnScaleConnect(string scalePort);
    public delegate void OnScaleDisconnect(string scalePort);
}
