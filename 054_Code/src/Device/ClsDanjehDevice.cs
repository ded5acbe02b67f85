/*
 * Drives a caller-ID device through a COM-style wrapper class by polling, not by callbacks.
 * Connect selects the device by number, enables caller ID and starts one background thread; that
 * thread drains the device buffer, parses each message into a line number and a command, updates
 * the matching phone line and raises the matching event on a thread-pool task. DisConnect sets the
 * exit flag, aborts the thread and disables caller ID. Lines are created on demand as messages
 * name higher line numbers, and the two Fake methods throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;


namespace SrvIdCaller
{
    public class ClsDanjehDevice : ICallerIDDevice
    {
        /// <summary>
        /// Fixed to CallerID by the constructor and read only by ToString.
        /// </summary>
        private enDeviceMode SuportedMode;
        public void FakeRing(int ring)
        {
            throw new NotImplementedException();
        }

        public void FakeCallerID(int line, string call, string date)
        {
            throw new NotImplementedException();
        }

        #region  Events
        //Ring
        public event EventHandler<EventArgPhone> OnRing;
        public event EventHandler<EventArgPhone> OnCallerIDRecive;
        public event EventHandler<EventArgPhone> OnLineDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceConnected;
        public event EventHandler<EventArgPhone> OnHookOff;
        public event EventHandler<EventArgPhone> OnHookOn;
        public event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;


        #endregion
        #region  Props
        /// <summary>
        /// Built from the device number, so device 3 gives "DIS003" and device 12 gives "DIS0012".
        /// </summary>
        public string SerialNumber { get { return "DIS00" + fDeviceNumber; } }
        public enDeviceType Type { get; private set; }
        public List<IPhoneLine> Lines { get; private set; }



        byte fDeviceNumber = 0;
        enCategory LogCategory = enCategory.DeviceDanjeh;
        #endregion

        private DIS_CallerID_DLL.CallerID_ActiveX_class DllCls;

        public ClsDanjehDevice(byte deviceNumber)
        {
            Program.addLog("Device Create", EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            fDeviceNumber = deviceNumber;
            Lines = new List<IPhoneLine>();
            SuportedMode = enDeviceMode.CallerID;
            Type = enDeviceType.Danjeh1;
            DllCls = new DIS_CallerID_DLL.CallerID_ActiveX_class();
        }

        public void Connect()
        {
            try
            {
                Program.addLog("Connect device" + fDeviceNumber, EventLogEntryType.Information, enLogEventID.LogDeviceConnect, LogCategory);
                byte deviceNumber = fDeviceNumber;
                // Select_Device takes its argument by ref, so a local copy is passed and
                // fDeviceNumber cannot be changed by the call.
                DllCls.Select_Device(ref deviceNumber);
                DllCls.Enable_CallerID();
                // Starts a poller only when none is running; Exit is cleared first so a flag left
                // set by an earlier DisConnect does not end the new loop at once.
                if (ThreadReadBuffer == null)
                {
                    Exit = false;
                    ThreadReadBuffer = new Thread(ThreadReadBuffer_Tick);
                    ThreadReadBuffer.Start();
                }
                isConnected = true;
            }
            catch (Exception ex)
            {
                // Any failure in selecting or enabling leaves the device marked disconnected and
                // passes the exception on to the caller.
                isConnected = false;
                throw ex;
            }

        }
        public bool isConnected { get; private set; } = false;
        public void DisConnect()
        {
            Program.addLog(SerialNumber + "Disconnected", EventLogEntryType.Information, enLogEventID.LogDeviceDisconnect, LogCategory);

            isConnected = false;
            // Exit ends the polling loop at its next check; clearing the thread reference lets a
            // later Connect start a fresh poller.
            Exit = true;
            ThreadReadBuffer?.Abort();
            ThreadReadBuffer = null;
            DllCls.Disable_CallerID();


        }

        Thread ThreadReadBuffer;
        bool Exit = false;
        private void ThreadReadBuffer_Tick()
        {
            Program.addLog(SerialNumber + " backWorker is run", EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            while (!Exit)
            {
                string Buffer_Value;
                // Reads messages back to back until the buffer returns null or empty, then sleeps
                // a second, so a burst is handled at once and a new message waits at most about a
                // second.
                do
                {
                    Buffer_Value = DllCls.Read_Buffer();
                    if (Buffer_Value != null && Buffer_Value != "")
                    {
                        try
                        {
                            Program.addLog(SerialNumber + Buffer_Value, EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
                            // Expected form is 'L', one digit for the line, the message, then '@'.
                            // For "L2CID:12345@", line is 2, Message is "CID:12345" and the CID
                            // case receives "12345". Any other first character is rejected and
                            // logged.
                            switch (Buffer_Value[0])
                            {
                                case 'L':
                                    // Only one character is read, so line numbers run 0 to 9; a
                                    // non-digit throws FormatException and is logged by the catch
                                    // below.
                                    int line = Convert.ToInt16(Buffer_Value[1].ToString());
                                    for (int i = Lines.Count; i < line; i++)
                                    {
                                        Lines.Add(new ClsPhoneLine(i + 1, i + 1));
                                    }


                                    IPhoneLine phoneLine = Lines.Single(plTmp => plTmp.TelPublicLineNumber == line);
                                    // Without an '@' IndexOf returns -1, the Substring length goes
                                    // negative and throws; the catch logs it and the loop moves
                                    // on.
                                    string Message = Buffer_Value.Substring(2, Buffer_Value.IndexOf('@') - 2);
                                    if (Message.IndexOf(':')>-1)
                                    {
                                        string[] Mess = Message.Split(':');
                                        switch (Mess[0])
                                        {
                                            case "CID":
                                                phoneLine.PhoneRecive(Mess[1]);
                                                Program.addLog(SerialNumber + phoneLine.ToString(), EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
                                                // Handlers run on the thread pool so the poller is
                                                // not held up; they read the shared line object
                                                // whenever they run, which can be after later
                                                // messages have changed it, and their order across
                                                // messages is not fixed.
                                                System.Threading.Tasks.Task.Run(() => OnCallerIDRecive?.Invoke(this, new EventArgPhone(phoneLine)));
                                                break;
                                            case "Ring":
                                                phoneLine.SetRings(Convert.ToInt16(Mess[1]));
                                                Program.addLog(SerialNumber + phoneLine.ToString(), EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
                                                System.Threading.Tasks.Task.Run(() => OnRing?.Invoke(this, new EventArgPhone(phoneLine)));
                                                break;
                                            default:
                                                throw new Exception("Unknown message (" + Message + ")");
                                        }
                                    }
                                    else
                                    switch (Message)
                                    {
                                        case "Offhook":
                                            phoneLine.HookOff();
                                            Program.addLog(SerialNumber + phoneLine.ToString(), EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
                                            System.Threading.Tasks.Task.Run(() => OnHookOff?.Invoke(this, new EventArgPhone(phoneLine)));
                                            break;
                                        case "Onhook":
                                            phoneLine.HookOn();
                                                Program.addLog(SerialNumber + phoneLine.ToString(), EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
                                                System.Threading.Tasks.Task.Run(() => OnHookOn?.Invoke(this, new EventArgPhone(phoneLine)));
                                            break;
                                    }
                                    break;
                                default:
                                    throw new Exception("CallerID Message didnt correct (" + Buffer_Value + ")");
                            }
                        }
                        catch (Exception Svae)
                        {
                            Program.addLog(SerialNumber + "-" + Svae.Message, EventLogEntryType.Error, enLogEventID.LogDeviceEvent, LogCategory);
                        }
                        

                    }



                }
                while (Buffer_Value != null && Buffer_Value != "");
                Thread.Sleep(1000);
            }

        }

        public bool IsMyLine(int lineNumber)
        {
            // Matches on the public line number, the same number the polling loop looks lines up
            // by.
            return Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber);
        }

        public string ToStringMinimal()
        {
            return Type.ToString();
        }

        public override string ToString()
        {
            // Gives for example "Danjeh1 DIS003 CallerID".
            return string.Format("{0} {1} {2}", Type, SerialNumber, SuportedMode);
        }

        private void DIS_Event()
        {



        }
    }
}
