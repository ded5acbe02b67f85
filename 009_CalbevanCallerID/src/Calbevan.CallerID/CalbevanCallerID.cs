/*
 * Exposes a caller-ID feature to COM clients by handing work to a separate tray process over a
 * named pipe and raising COM events from the messages that come back. Init starts that process,
 * opens the pipe client and attaches a handshake handler before connecting. The first PairingTest
 * message is answered with the feature name and line number, and then the handler is swapped for
 * the event dispatcher. The dispatcher maps each incoming event name to an event of this class by
 * reflection.
 */
using Calbevan.Communication.IPC;
using Calbevan.Communication.IPC.Client;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Loger.LogFile;
using Calbevan.Tray.Defines.Classes;
using Calbevan.Tray.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Calbevan.CallerID
{
    [Guid("1752E588-4C40-4207-BC4C-69973A9A07D0")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IFeatureCallerIDOCXEvent))]
    [ProgId("Calbevan.Tray.Interop.CallerID")]
    [ComVisible(true)]
    public class CalbevanCallerID : IFeatureCallerID, IFeatureCallerIDEvents
    {
        /// <summary>
        /// Sent to the tray in the handshake reply under the "LineNumber" argument.
        /// </summary>
        private int LineNumber;
        private IPAddress IP;
        readonly string section = "CalbevanCallerID";
        public IPCPipeLineClient Client;
        /// <summary>
        /// Needed for COM creation, which leaves the object unconnected until Init is called.
        /// </summary>
        public CalbevanCallerID()
        {

        }
        public EnCallerIDType Type { get; private set; }

        /// <summary>
        /// The address is turned into a string here and parsed back in Init.
        /// </summary>
        public CalbevanCallerID(IPAddress IPService, EnCallerIDType CallerIDType, int LineNumber)
        {
            Init(IPService.ToString(), CallerIDType, LineNumber);
        }

        /// <summary>
        /// IPAddress.Parse throws on a malformed address before any process is started or pipe is
        /// opened.
        /// </summary>
        public void Init(string IPService, EnCallerIDType CallerIDType, int LineNumber)
        {
            Type = CallerIDType;
            this.LineNumber = LineNumber;
            IP = IPAddress.Parse(IPService);
            // The tray executable is looked up in the same directory as this assembly.
            string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            try
            {
                // Waits at most 2000 ms for the process, so Init does not block for long. A failed
                // start is only logged, and the pipe connection is still attempted.
                Process.Start($@"{path}\Mahak.Tray.exe").WaitForExit(2000);
            }
            catch (Exception ex)
            {
                Loger.Log.Instance.Write(Loger.LogBaseProject.General, section, Loger.LogMesssageType.Error, ex);
            }

            Client = new IPCPipeLineClient("CALBEVAN.TRAY.IPC", PipeDirection.InOut, IPService);

            // The handler is attached before Connect so that a pairing request arriving right
            // after connecting is not missed.
            Client.OnMessageResive += HandShakeClient_OnMessageResive;
            Client.Connect(true);
        }

        private void HandShakeClient_OnMessageResive(object sender, EventArgIPCMessage e)
        {
            // The reply reuses the request's message ID and names the feature with the type
            // appended, for example Pos gives "CallerID.Pos".
            if (e.Message.Message == EnIPCMessageClientAndTray.PairingTest.ToString())
            {

                Client.WriteMessage(new IPCMessage(EnIPCMessageClientAndTray.PairingTest.ToString(), e.Message.ID,
                    "Feature".PairedWith($"CallerID.{Type}"),
                    "Arguments".PairedWith(
                                new Dictionary<string, object>(){
                                    {"LineNumber",this.LineNumber}
                                })
                    ));

                // After pairing, later messages skip the handshake check and go to the event
                // dispatcher.
                Client.OnMessageResive -= HandShakeClient_OnMessageResive;
                Client.OnMessageResive += Client_OnMessageResive;
            }
        }
        private void Client_OnMessageResive(object sender, EventArgIPCMessage e)
        {
            Loger.Log.Instance.Write(Loger.LogBaseProject.CallerID, section, Loger.LogMesssageType.Trace, "Client_OnMessageResive", e.Message);
            if (e.Message.Message == EnIPCMessageClientAndTray.Events.ToString())
            {

                try
                {
                    var type = GetType();
                    string EventName = ((Dictionary<string, object>)e.Message.Arguments)["Name"].ToString();
                    var Parameters = (object[])((Dictionary<string, object>)e.Message.Arguments)["Arguments"];

                    // A private instance method named "Rise" plus the event name wins, for example
                    // "OnRingResive" looks up "RiseOnRingResive".
                    var raiseMethod = type.GetMethod($"Rise{EventName}", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (raiseMethod != null)
                    {   
                        
                        raiseMethod.Invoke(this, Parameters);
                    }
                    else
                    {
                        // Otherwise the event's private backing field, which a field-like C# event
                        // keeps under its own name, is read to reach the subscribers.
                        var field = type.GetField(EventName, BindingFlags.Instance | BindingFlags.NonPublic);

                        var multicastDelegate = field.GetValue(this) as MulticastDelegate;

                        // Each subscriber is invoked on its own, so one that throws is logged and
                        // the rest still run.
                        foreach (var @delegate in multicastDelegate.GetInvocationList())
                        {
                            try
                            {
                                // With more than one parameter, the whole array is passed as one
                                // argument; with zero or one, the elements are passed
                                // positionally.
                                @delegate.Method.Invoke(@delegate.Target, Parameters.Count() > 1 ? new[] { Parameters } : Parameters);
                            }
                            catch (Exception exx)
                            {
                                Loger.Log.Instance.Write(Loger.LogBaseProject.CallerID, section, Loger.LogMesssageType.Error, exx);
                            }
                        }

                    }

                }
                catch (Exception ex)
                {
                    Loger.Log.Instance.Write(Loger.LogBaseProject.CallerID, section, Loger.LogMesssageType.Error, ex);
                }

            }
            else if (e.Message.Message == EnIPCMessageClientAndTray.Exception.ToString())
            {
                // If "Response" is not an Exception, the cast yields null and subscribers receive
                // null.
                OnException?.Invoke(((Dictionary<string, object>)e.Message.Arguments)["Response"] as Exception);
                Loger.Log.Instance.Write(Loger.LogBaseProject.CallerID, section, Loger.LogMesssageType.Error, ((Dictionary<string, object>)e.Message.Arguments)["Response"] as Exception);
            }
            else
            {
                Loger.Log.Instance.Write(Loger.LogBaseProject.CallerID, section, Loger.LogMesssageType.Warning, "Unknown event message", e.Message.ToString());
            }
        }
        public void GetCalls(DateTime from)
        {
        }

        #region IFeatureCallerID
        #region Test
        public void Test(string Argument)
        {
        }

        public void GetMethods()
        {
        }

        public void Close()
        {
        }
        #endregion
        #region Event
        /// <summary>
        /// The DispIds match IFeatureCallerIDOCXEvent, so COM sinks bound to that source interface
        /// receive these events by dispatch id.
        /// </summary>
        [DispId(1)]
        public event OnTest OnTest;
        [DispId(2)]
        public event OnGetMethods OnGetMethods;
        [DispId(3)]
        public event OnException OnException;
        [DispId(1001)]
        public event OnCallResive OnCallResive;
        [DispId(1002)]
        public event OnRingResive OnRingResive;
        [DispId(1003)]
        public event OnLineHookOff OnLineHookOff;
        [DispId(1004)]
        public event OnLineHookOn OnLineHookOn;
        [DispId(1005)]
        public event OnDeviceConnect OnDeviceConnect;
        [DispId(1006)]
        public event OnDeviceDisconnect OnDeviceDisconnect;

        #endregion
        #endregion
    }
    public delegate void OnEvent(string EventName, params object[] Arguments);
    public delegate void OnTest(string Argument);
    public delegate void OnGetMethods(MethodInfo[] Methods);
    public delegate void OnException(Exception exception);
    public enum EnCallerIDType
    {
        Monitor,
        Pos,
        TLine
    }

}
