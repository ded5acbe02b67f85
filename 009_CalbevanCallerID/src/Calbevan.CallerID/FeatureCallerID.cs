/*
 * Defines the COM contracts for the caller-ID feature. The dispatch-only source interface is the
 * set of event callbacks a COM client implements. The control interface declares Init and the
 * other methods, and re-declares three inherited events with this namespace's delegate types.
 */
using Calbevan.Feature.Base.CallerID;
using System;
using System.Runtime.InteropServices;
namespace Calbevan.CallerID
{
    /// <summary>
    /// Event sinks are reached only through IDispatch, so each DispId must equal the one on the
    /// matching event in CalbevanCallerID.
    /// </summary>
    [Guid("E2D5BAC9-2D70-4DBD-B734-F6F5109D04EB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFeatureCallerIDOCXEvent
    {
        #region Test
        [DispId(1)]
        void OnTest(string TestParam);

        [DispId(2)]
        void OnGetMethods(System.Runtime.InteropServices._MethodInfo[] Methods);

        [DispId(3)]
        void OnException(Exception exception);
        #endregion

        #region Event
        [DispId(1001)]
        void OnCallResive(string call);

        [DispId(1002)]
        void OnRingResive(int rings);

        [DispId(1003)]
        void OnLineHookOff();

        [DispId(1004)]
        void OnLineHookOn();

        [DispId(1005)]
        void OnDeviceConnect();

        [DispId(1006)]
        void OnDeviceDisconnect();
        #endregion
    }
    public interface IFeatureCallerID : Calbevan.Feature.Base.CallerID.IFeatureCallerIDEvents
    {
        [DispId(2000)]
        void Init(string IPService, EnCallerIDType CallerIDType, int LineNumber);

        [DispId(2001)]
        void GetCalls(DateTime from);
        #region Test
        [DispId(3000)]
        void Test(string Argument);

        [DispId(3001)]
        void GetMethods();

        [DispId(3002)]
        void Close();
        #endregion

        /// <summary>
        /// The new modifier hides the same-named event from IFeatureCallerIDEvents so the local
        /// OnTest delegate type is used.
        /// </summary>
        new event OnTest OnTest;

        new event OnGetMethods OnGetMethods;

        new event OnException OnException;
    }

}
