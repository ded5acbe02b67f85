/*
 * Declares a dispatch-only COM callback interface through which a client is called back with scale
 * events and query results, plus .NET delegate types that mirror those callbacks. Each callback
 * has a fixed DispId, so late-bound COM callers invoke it by number rather than by name; ids 1 to
 * 3 cover general calls and 1001 to 1010 cover scale events. Several delegates differ from their
 * interface counterparts: OnException takes a string instead of an Exception, and the connect and
 * disconnect delegates take no port.
 */
using System;
using System.Runtime.InteropServices;
using Calbevan.Feature.Base.ActivX;
namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100010000")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFeatureScaleClientCallback
    {
        [DispId(1)]
        void OnTest(string Argument);
        [DispId(2)]
        void OnGetMethods(MethodInfoCollection Methods);
        [DispId(3)]
        void OnException(Exception exception);
        [DispId(1001)]
        void OnClearAllMemory();
        /// <summary>
        /// DispId 1010 sits between 1001 and 1002 here, which is harmless because dispatch uses the
        /// id, not the member order.
        /// </summary>
        [DispId(1010)]
        void OnWeightChange(string serviceIP,string deviceID,double weight);
        [DispId(1002)]
        void OnClearMemoryByNumber(int MemoryNumber);
        [DispId(1003)]
        void OnScaleConnect(string scalePort);
        [DispId(1004)]
        void OnDeliveredProductToScale(ScaleProduct product);
        [DispId(1005)]
        void OnScaleDisconnect(string scalePort);
        [DispId(1006)]
        void OnGetBlankMemoryNumber(int MemoryNumber);
        [DispId(1007)]
        void OnGetDateTime(DateTime datetime);
        [DispId(1008)]
        void OnGetFactor(ScaleFactor factor);
        [DispId(1009)]
        void OnGetProduct(ScaleProductCollection products);
    }
    public delegate void OnException(String exception);
    public delegate void OnEvent(String EventName, params object[] Arguments);
    public delegate void OnResponse();
    public delegate void OnGetMethods(MethodInfoCollection Methods);
    public delegate void OnTest(string Argument);
    public delegate void OnScaleConnect();
    public delegate void OnScaleDisconnect();
    public delegate void OnDeliverProductToScale(ScaleProduct products);
    public delegate void OnGetDateTime(DateTime datetime);
    public delegate void OnGetFactor(ScaleFactor factor);
    public delegate void OnGetProducts(ScaleProductCollection products);
    public delegate void OnResponseByMemoryNumber(int MemoryNumber);
    public delegate void OnWeightChange(string ServiceLocation,string DeviceID,double weight);
}
