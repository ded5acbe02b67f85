/*
 * Represents one caller ID device reported by the HID recorder, identified by its port string, as
 * a list of phone lines created on demand. Each public Rise method finds or creates the line by
 * its local number, updates its state, and logs the serial followed by the line number. It then
 * raises the matching event through Task.Run, so handlers run on the thread pool and are not
 * ordered relative to other raised events. OnNewCallRise only resets a line and raises nothing;
 * the adapter calls it before the other updates of a new call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace SrvIdCaller.Classes
{
    public class ClsTHidRecDevice : ICallerIDDevice, ICallerIDPassive
    {
        enCategory LogCategory = enCategory.CallerId;
        /// <summary>
        /// Stored by the constructor and read only by ToString.
        /// </summary>
        enDeviceMode SuportedMode;

        #region Dummy Function
        public void FakeRing(int ring)
        {
            throw new NotImplementedException();
        }

        public void FakeCallerID(int line, string call, string date)
        {
            throw new NotImplementedException();
        }

        public event EventHandler<EventArgPhone> OnRing;
        public event EventHandler<EventArgPhone> OnCallerIDRecive;
        public event EventHandler<EventArgPhone> OnLineDisconnected;

        public event EventHandler<EventArgDevice> OnDeviceDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceConnected;

        public event EventHandler<EventArgPhone> OnHookOff;
        public event EventHandler<EventArgPhone> OnHookOn;
        public event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;

        public void OnRingRise(int line, int rings)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.SetRings(rings);

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            // When no handler is attached, nothing is invoked. A handler exception stays inside
            // the task and is not seen by the caller.
            System.Threading.Tasks.Task.Run(() => OnRing?.Invoke(this, arg));
        }
        /// <summary>
        /// Sets the number and then the date before the args are built, so handlers read both
        /// values.
        /// </summary>
        public void OnCallerIDReciveRise(int line, string number, string datetime)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.PhoneRecive(number);
            phoneline.SetDate(datetime);

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnCallerIDRecive?.Invoke(this, arg));
        }
        public void OnLineDisconnectedRise(int line)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.Disconnect();

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnLineDisconnected?.Invoke(this, arg));
        }
        /// <summary>
        /// isConnected is cleared before the event is queued, so handlers reading it see false.
        /// </summary>
        public void OnDeviceDisconnectedRise()
        {
            ICallerIDDevice dev = this;
            this.isConnected = false;
            EventArgDevice arg = new EventArgDevice(dev);
            Program.addLog(SerialNumber + " Disconnect", EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnDeviceDisconnected?.Invoke(this, arg));
        }
        /// <summary>
        /// isConnected is set before the event is queued, so handlers reading it see true.
        /// </summary>
        public void OnDeviceConnectedRise()
        {
            this.isConnected = true;

            EventArgDevice arg = new EventArgDevice(this);
            Program.addLog(SerialNumber + " Connected", EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnDeviceConnected?.Invoke(this, arg));
        }
        public void OnHookOffRise(int line)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.HookOff();

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnHookOff?.Invoke(this, arg));
        }
        public void OnHookOnRise(int line)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.HookOn();

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnHookOn?.Invoke(this, arg));
        }
        /// <summary>
        /// Marks the line off-hook before raising the key event, so a key always arrives on an
        /// off-hook line.
        /// </summary>
        public void OnKeyPressedRise(int line, string key)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.HookOff();

            EventArgPhoneKeyPress arg = new EventArgPhoneKeyPress(phoneline, key);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnKeyPressed?.Invoke(this, arg));
        }
        #endregion



        public string SerialNumber { get; private set; }
        public enDeviceType Type { get; private set; }
        public List<IPhoneLine> Lines { get; private set; }
        /// <summary>
        /// Changes only in OnDeviceConnectedRise and OnDeviceDisconnectedRise.
        /// </summary>
        public bool isConnected { get; private set; } = false;

        /// <summary>
        /// Compares the public line number, which is a different field from the local number used
        /// by getLine.
        /// </summary>
        public bool IsMyLine(int lineNumber)
        {
            return Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber);
        }

        /// <summary>
        /// Creates the line if needed and calls Reset, so fields from the previous call do not
        /// reach handlers of the new one.
        /// </summary>
        internal void OnNewCallRise(int inline)
        {
            IPhoneLine ph = getLine(inline);
            ph.Reset();
        }
        /// <summary>
        /// Grows Lines until Count reaches inline, adding ClsPhoneLine(i + 1, i + 1) for each
        /// missing index, then finds the line by TelLocalLineNumber. With an empty list and inline
        /// 2, it adds (1,1) and (2,2). When inline is 0 or less, nothing is added; Find returns
        /// null unless some line carries that number, and the callers use the result without
        /// checking.
        /// </summary>
        private IPhoneLine getLine(int inline)
        {
            for (int i = Lines.Count; i < inline; i++)
                Lines.Add(new ClsPhoneLine(i + 1, i + 1));

            return Lines.Find(item => item.TelLocalLineNumber == inline);
        }

        /// <summary>
        /// Type is fixed to SSCFSK_WIN regardless of mode.
        /// </summary>
        public ClsTHidRecDevice(enDeviceMode mode, string inSerialNumber)
        {
            Lines = new List<IPhoneLine>();
            SuportedMode = mode;
            Type = enDeviceType.SSCFSK_WIN;
            SerialNumber = inSerialNumber;
            Program.addLog(SerialNumber + " Created", EventLogEntryType.Information, enLogEventID.CreateObject, LogCategory);
        }


        public void Connect()
        {
        }

        /// <summary>
        /// Gives only the type name, for example "SSCFSK_WIN".
        /// </summary>
        public string ToStringMinimal()
        {
            return Type.ToString();
        }

        /// <summary>
        /// Joins the type, serial and mode with spaces, for example "SSCFSK_WIN A7 CIDMd".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Type, SerialNumber, SuportedMode);
        }

        public void DisConnect()
        {
        }
    }
}
