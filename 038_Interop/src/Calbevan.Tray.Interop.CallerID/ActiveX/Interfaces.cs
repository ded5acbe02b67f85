/*
 * Declares the delegate signatures and the COM callback interface through which caller-ID device,
 * line and call events are delivered to a client. Delegates and interface methods share names, so
 * each event has both a .NET delegate shape and a COM callback slot.
 */
using System;
using System.Runtime.InteropServices;
using Calbevan.Feature.Base.ActivX;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
   public delegate void OnCallResive(string serialNumber, int line, string Call);
     public delegate void OnDeviceConnect(string serialNumber);
        public delegate  void OnDeviceDisconnect(string serialNumber);
        public delegate void OnTest(string Argument);
        public delegate void OnException(string exception);
        public delegate void OnGetMethods(MethodInfoCollection Methods);
        public delegate void OnGetDevices(CallerIDDeviceSerialCollection device);
        public delegate void OnGetSerialNumber(string serialNumber);
        public delegate void OnLineHookOff(string serialNumber, int line);
        public delegate void OnLineHookOn(string serialNumber, int line);
        public delegate void OnRingResive(string serialNumber, int line, int rings);
        
    /// <summary>
    /// Being IDispatch-only, the interface is called late-bound through Invoke with the DispId, so
    /// member order does not matter but DispIds must stay unchanged for existing clients.
    /// </summary>
    [
            Guid("0BF062F6-7FD5-419B-AB2E-1678B516EBB5"),
            InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch),
        ]
    public interface IFeatureCallerIDClientCallback
        {
        [DispId(1)]
         void OnTest(string TestParam);

        [DispId(2)]
        void OnGetMethods(MethodInfoCollection Methods);
        
        [DispId(3)]
        void OnException(System.Exception exception);

        /// <summary>
        /// Device and line events use DispIds from 1001 upward, separate from the general callbacks
        /// at 1 to 3; each carries the device serial number and, for line events, the line index.
        /// </summary>
        [DispId(1001)]
        void OnCallResive(string serialNumber, int line, string call);
      
        [DispId(1002)]
        void OnRingResive(string serialNumber, int line, int rings);

      

        [DispId(1003)]
        void OnLineHookOff(string serialNumber, int line);

        [DispId(1004)]
        void OnLineHookOn(string serialNumber, int line);

        [DispId(1005)]
        void OnDeviceConnect(string serialNumber);

        [DispId(1006)]
        void OnDeviceDisconnect(string serialNumber);

        [DispId(1007)]
        void OnGetDevices(CallerIDDeviceCollection device);

        [DispId(1008)]
        void OnGetSerialNumber(string serialNumber);
    }
}
