/*
 * Wraps one unit of the CallerIDMonitor1 COM control as a caller ID device. The constructor
 * creates its own monitor object and attaches DllCls_CallerIDDetect to its detect event. Connect
 * points that object at this unit's number and enables it. Each detection is then mapped to an
 * IPhoneLine, and the Lines list grows on demand. The Number text decides the outcome: "Offhook"
 * and "Onhook" change the hook state, and any other text is taken as a caller number. Every
 * subscriber of the matching event is started asynchronously.
 */
using CallerIDMonitor1;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;

namespace Calbevan.Feature.CallerID.DanjehOld
{
    [Serializable]
    public class CallerID2Device : ICallerIDDevice, ICallerIDDeviceEvents, ICallerIDDeviceVariable, ICallerIDDeviceSimulatinFunctions
    {
        #region PUBLIC PROPERTIES
        readonly enDeviceMode SuportedMode;
        /// <summary>
        /// The number is appended without padding, so unit 3 gives "DIS003" and unit 12 gives
        /// "DIS0012".
        /// </summary>
        public string SerialNumber => "DIS00" + fDeviceNumber.ToString();
        public enDeviceType Type { get; private set; }
        public bool isConnected { get; private set; }
        public List<IPhoneLine> Lines { get; private set; }
        #endregion
        #region PUBLIC METHODS
        public bool IsMyLine(int lineNumber)
        {
            // Returns false while Lines is empty, which is the case until the first detection
            // creates entries.
            return Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber);
        }
        #endregion
        CallerIDMonitor1.CallerIDMonitor DllCls;
        readonly byte fDeviceNumber;
        /// <summary>
        /// The detect handler is attached here, before Connect enables the control, so it is in
        /// place for the first detection.
        /// </summary>
        public CallerID2Device(byte deviceNumber)
        {
            Log.Instance.WriteNew(LogMesssageType.CallerID1, "CallerID2Device", "Device Create");
            fDeviceNumber = deviceNumber;
            Lines = new List<IPhoneLine>();
            SuportedMode = enDeviceMode.CALLERIDONLY;
            Type = enDeviceType.Danjeh1;
            DllCls = new CallerIDMonitor();
            DllCls.CallerIDDetect += DllCls_CallerIDDetect;
        }
        #region FIELDS
        readonly string section;
        #endregion
        /// <summary>
        /// Both parameters are by ref to match the COM delegate signature. Number holds either a
        /// hook keyword or the caller number.
        /// </summary>
        void DllCls_CallerIDDetect(ref byte Line, ref string Number)
        {
            Log.Instance.WriteNew(LogMesssageType.CallerID1, "DllCls_CallerIDDetect", string.Format("Danjeh old DllCls_CallerIDDetect line = {0} , number = {1}", Line, Number));
            int LineNo = Line;
            try
            {
                #region Check for line numer
                {
                    for (int i = Lines.Count; i < LineNo; i++)
                        Lines.Add(new ClsPhoneLine(i + 1, i + 1));
                }
                #endregion

                // Single throws when no entry matches or when several do. The catch below logs
                // this, and the detection is dropped.
                IPhoneLine phone = Lines.Single((IPhoneLine plTmp) => plTmp.TelPublicLineNumber == LineNo);

                // The keywords are matched exactly and case-sensitively, so any other spelling
                // falls to the caller number branch.
                switch (Number)
                {
                    case "Offhook":
                        phone.HookOff();
                        Log.Instance.WriteNew(LogMesssageType.CallerID1, SerialNumber, phone.ToString());
                        // Each handler is started with BeginInvoke and gets its own EventArgPhone,
                        // so a slow subscriber does not hold up the COM callback.
                        if (OnHookOff != null)
                            foreach (EventHandler<EventArgPhone> handler in OnHookOff.GetInvocationList())
                                handler.BeginInvoke(this, new EventArgPhone(phone), null, null);
                        break;
                    case "Onhook":
                        phone.HookOn();
                        Log.Instance.WriteNew(LogMesssageType.CallerID1, SerialNumber, phone.ToString());
                        if (OnHookOn != null)
                            foreach (EventHandler<EventArgPhone> handler in OnHookOn.GetInvocationList())
                                handler.BeginInvoke(this, new EventArgPhone(phone), null, null);
                        break;
                    default:
                        {
                            // Any text that is not a hook keyword is stored on the line as the
                            // received number before OnCallerIDRecive is raised.
                            phone.PhoneRecive(Number);
                            if (OnCallerIDRecive != null)
                                foreach (EventHandler<EventArgPhone> handler in OnCallerIDRecive.GetInvocationList())
                                    handler.BeginInvoke(this, new EventArgPhone(phone), null, null);
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged and never rethrown, so no exception propagates back into
                // the COM event.
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// On failure this logs the error, leaves isConnected false and rethrows. The adapter's
        /// check loop catches that and tries again on its next pass.
        /// </summary>
        public void Connect()
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.CallerID1, "Connect device ", fDeviceNumber);
                DllCls.Selected_Device = fDeviceNumber;
                DllCls.EnableOcx = true;
                isConnected = true;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                isConnected = false;
                throw ex;
            }
        }

        Thread ThreadReadBuffer;
        /// <summary>
        /// Clears isConnected before disabling the control, so a running adapter check loop would
        /// try to connect this device again.
        /// </summary>
        public void DisConnect()
        {
            Log.Instance.WriteNew(LogMesssageType.CallerID1, SerialNumber, "Disconnected");
            isConnected = false;
            if (ThreadReadBuffer != null)
                if (ThreadReadBuffer.IsAlive)
                    ThreadReadBuffer.Abort();
            ThreadReadBuffer = null;
            DllCls.EnableOcx = false;
        }
        #region EXCEPTION CALLBACK
        #endregion
        #region OVERRIDE
        /// <summary>
        /// Serialises the device to UTF-8 JSON with DataContractJsonSerializer. If serialisation
        /// fails, the wrapped error is logged and a fixed message is returned instead of throwing.
        /// </summary>
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer Dcj = new DataContractJsonSerializer(this.GetType());

                using (MemoryStream MeStream = new MemoryStream())
                {
                    Dcj.WriteObject(MeStream, this);

                    return Encoding.UTF8.GetString(MeStream.ToArray());

                }
            }
            catch (Exception ex)
            {
                var ExTmp = new Exception("Can not serialise object " + this.GetType().Name + "!", ex);

                Log.Instance.WriteNew(ExTmp);

                return "Can not serialise object " + this.GetType().Name + "!";

            }

        }

        /// <summary>
        /// Returns only the device type name, which the constructor always sets to Danjeh1.
        /// </summary>
        public string ToStringMinimal()
        {
            return Type.ToString();
        }
        #endregion

        public event EventHandler<EventArgPhone> OnRing;

        public event EventHandler<EventArgPhone> OnCallerIDRecive;
        public event EventHandler<EventArgPhone> OnLineDisconnected;

        public event EventHandler<EventArgDevice> OnDeviceDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceConnected;

        public event EventHandler<EventArgPhone> OnHookOff;

        public event EventHandler<EventArgPhone> OnHookOn;

        public event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;

        /// <summary>
        /// Simulation is not available for this device, so both fake methods throw
        /// NotSupportedException.
        /// </summary>
        public void FakeRing(int line, int ring)
        {
            throw new NotSupportedException();
        }

        public void FakeCallerID(int line, string call, string date)
        {
            throw new NotSupportedException();
        }
    }
}
