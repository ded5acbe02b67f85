/*
 * Wraps one numbered caller-ID unit driven through CallerID_ActiveX_class and turns its text
 * messages into phone-line events. Connect selects the unit by number, enables caller ID and
 * starts a background thread that polls Read_Buffer. That thread parses each message into a line
 * number and a code, updates the matching IPhoneLine in Lines (creating lines on demand) and
 * raises events. DisConnect sets the Exit flag that ends the polling loop and disables caller ID.
 * Phone events go out through RaiseAsync, so their handlers run on pool threads rather than the
 * reader thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DIS_CallerID_DLL;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;

namespace Calbevan.Feature.CallerID.Danjeh
{
#pragma warning disable 108
    [Serializable]
    public class CallerID1Device : NativeWindow, ICallerIDDevice
#pragma warning restore 108
    {
        private readonly enDeviceMode SuportedMode;

        /// <summary>
        /// 1-based unit number given by the adapter; passed to Select_Device on Connect and
        /// embedded in SerialNumber.
        /// </summary>
        private readonly byte fDeviceNumber;


        private readonly string section = "DanjehDevice";

        private Thread ThreadReadBuffer;


        #region ICallerIDDevice Members

        public string SerialNumber
        {
            // Appends the unit number to a fixed prefix, so unit 3 gives "DIS003" and unit 12
            // gives "DIS0012".
            get { return "DIS00" + fDeviceNumber; }
        }

        public enDeviceType Type { get; private set; }

        #endregion

        /// <summary>
        /// True after Connect completes without error, false after DisConnect or a failed Connect;
        /// the adapter retries Connect on any unit where this is false.
        /// </summary>
        public bool isConnected { get; private set; }

        public event EventHandler<EventArgPhone> OnRing;
        public event EventHandler<EventArgPhone> OnCallerIDRecive;
        public event EventHandler<EventArgPhone> OnLineDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceConnected;

        public event EventHandler<EventArgPhone> OnHookOff;
        public event EventHandler<EventArgPhone> OnHookOn;
        public event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;

        /// <summary>
        /// Stop flag for the polling loop, set by DisConnect and cleared by Connect. It is checked
        /// only after each drain-and-sleep cycle, so the thread can keep running for about a second
        /// after DisConnect.
        /// </summary>
        private bool Exit { get; set; }

        /// <summary>
        /// Lines of this unit, grown by the reader thread whenever a message names a line number
        /// above the current count.
        /// </summary>
        public List<IPhoneLine> Lines { get; private set; }

        public void FakeRing(int line, int ring)
        {
            throw new NotSupportedException();
        }

        public void FakeCallerID(int line, string call, string date)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each device creates its own driver object and selects its unit on it before enabling
        /// caller ID.
        /// </summary>
        private CallerID_ActiveX_class DllCls;

        public CallerID1Device(byte deviceNumber)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, "CallerID1Device", "Device Create");
            fDeviceNumber = deviceNumber;
            Lines = new List<IPhoneLine>();
            SuportedMode = enDeviceMode.CALLERIDONLY;
            Type = enDeviceType.Danjeh1;
            DllCls = new CallerID_ActiveX_class();
        }

        public void Connect()
        {
            try
            {
                Exit = false;
                Log.Instance.WriteNew(LogMesssageType.INFORMATION, "Connect device", fDeviceNumber);
                // Select_Device takes its argument by ref, and a readonly field can be passed by
                // ref only inside a constructor, so a local copy is passed.
                byte deviceNumber = fDeviceNumber;
                DllCls.Select_Device(ref deviceNumber);

                Log.Instance.WriteNew(LogMesssageType.INFORMATION, "Enable device Result ",
                                                                   DllCls.Enable_CallerID());

                // Keeps one reader thread per instance; DisConnect clears this reference so that a
                // later Connect starts a fresh thread. The thread is background so it does not
                // keep the process alive.
                if (ThreadReadBuffer == null)
                {
                    Log.Instance.WriteNew(LogMesssageType.INFORMATION, "Create ThreadReadBuffer");
                    ThreadReadBuffer = new Thread(ThreadReadBuffer_Tick)
                    {
                        IsBackground = true
                    };
                    ThreadReadBuffer.Start();
                }

                isConnected = true;
            }
            catch (Exception ex)
            {
                // On any failure the device is marked disconnected and the exception goes back to
                // the caller; the adapter logs it and retries on its next pass.
                Log.Instance.WriteNew(ex);
                isConnected = false;
                throw ex;
            }
        }

        public void DisConnect()
        {
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, SerialNumber, "Disconnected");
            isConnected = false;
            Exit = true;
            // Dropping the reference lets the next Connect create a new thread; the old thread
            // ends by itself once it sees Exit.
            ThreadReadBuffer = null;
            DllCls.Disable_CallerID();
        }

        public bool IsMyLine(int lineNumber)
        {
            // Matches on the public line number, which the reader thread gives each line as its
            // 1-based index.
            return Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber);
        }

        public string ToStringMinimal()
        {
            return Type.ToString();
        }

        /// <summary>
        ///     نمایش اطلاعات
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            try
            {
                // Serialises this instance to JSON using its runtime type. On any failure the
                // error is logged and a fixed message is returned instead of throwing.
                var js = new DataContractJsonSerializer(GetType());
                var ms = new MemoryStream();
                js.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                string errMsg = "Can not serialise object " + GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(errMsg, ex));
                return errMsg;
            }
        }

        private void ThreadReadBuffer_Tick()
        {
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, SerialNumber, " backWorker is run");
            do
            {
                string readBuffer;
                // Drains every queued message before sleeping; a null or empty read means nothing
                // is queued. Because the loop only runs on non-empty text, readBuffer[0] below is
                // always in range.
                while (!string.IsNullOrEmpty(readBuffer = DllCls.Read_Buffer()))
                {
                    try
                    {
                        Log.Instance.WriteNew(LogMesssageType.INFORMATION, SerialNumber, readBuffer);

                        // The "Connect" notice raises OnDeviceConnected synchronously on this
                        // thread, unlike the phone events, which are raised asynchronously.
                        if (readBuffer == "Connect")
                        {
                            if (OnDeviceConnected != null)
                                OnDeviceConnected(this, new EventArgDevice(this));
                        }

                        if (readBuffer[0] != 'L')
                            throw new Exception("CallerID Message didnt correct (" + readBuffer + ")");

                        // Only one character is read, so line numbers are single digits.
                        var line = Convert.ToInt16(readBuffer[1].ToString());

                        for (int i = Lines.Count; i < line; i++)
                        {
                            Lines.Add(new ClsPhoneLine(i+1, i+1));
                        }
                        var CurrentLine = Lines.Single(plTmp => plTmp.TelPublicLineNumber == line);

                        // Takes the text between the line digit and the first '@'; for
                        // "L1CID:0912@" this is "CID:0912".
                        var InpCode = readBuffer.Substring(2, readBuffer.IndexOf('@') - 2);
                        if (InpCode.IndexOf(':') > -1)
                        {
                            // For "CID:0912", tmp is ["CID","0912"]; any further ':' pieces are
                            // ignored.
                            var tmp = InpCode.Split(':');

                            switch (tmp[0])
                            {
                                case "CID":
                                    CurrentLine.PhoneRecive(tmp[1]);
                                    Log.Instance.WriteNew(LogMesssageType.INFORMATION, SerialNumber,
                                                          CurrentLine.ToString());
                                    if (OnCallerIDRecive != null)
                                        RaiseAsync(OnCallerIDRecive, new EventArgPhone(CurrentLine));
                                    break;
                                case "Ring":
                                    // The count after "Ring:" must parse as Int16, otherwise the
                                    // message is logged as an error.
                                    CurrentLine.SetRings(Convert.ToInt16(tmp[1]));
                                    Log.Instance.WriteNew(LogMesssageType.INFORMATION, SerialNumber,
                                                          CurrentLine.ToString());
                                    if (OnRing != null)
                                        RaiseAsync(OnRing, new EventArgPhone(CurrentLine));
                                    break;
                                default:
                                    throw new Exception("Unknown message (" + InpCode + ")");
                            }
                        }
                        else
                        {
                            // Codes without ':' other than Offhook and Onhook are dropped without
                            // a log entry, whereas unknown codes with ':' are logged as errors.
                            switch (InpCode)
                            {
                                case "Offhook":
                                    CurrentLine.HookOff();
                                    Log.Instance.WriteNew(LogMesssageType.INFORMATION, SerialNumber,
                                                          CurrentLine.ToString());
                                    if (OnHookOff != null)
                                        RaiseAsync(OnHookOff, new EventArgPhone(CurrentLine));
                                    break;
                                case "Onhook":
                                    CurrentLine.HookOn();
                                    Log.Instance.WriteNew(LogMesssageType.INFORMATION, SerialNumber,
                                                          CurrentLine.ToString());
                                    if (OnHookOn != null)
                                        RaiseAsync(OnHookOn, new EventArgPhone(CurrentLine));
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }
                }
                // Waits one second whenever the queue is empty; Exit is checked only at this
                // point.
                Thread.Sleep(1000);
            } while (!Exit);
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, SerialNumber, " backWorker is Thread Finish");
        }

        private void DIS_Event()
        {
        }

        /// <summary>
        /// Starts each subscriber separately with BeginInvoke, so a slow handler blocks neither the
        /// reader thread nor the other handlers. All subscribers receive the same EventArgPhone
        /// instance, and their results are not collected.
        /// </summary>
        private void RaiseAsync(EventHandler<EventArgPhone> handler, EventArgPhone e)
        {
            if (handler == null) return;
            foreach (EventHandler<EventArgPhone> h in handler.GetInvocationList())
                h.BeginInvoke(this, e, null, null);
        }
    }
}
