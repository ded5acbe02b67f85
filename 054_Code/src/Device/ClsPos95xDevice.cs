/*
 * Represents a passive device whose state is pushed in from outside through the virtual On...Rise
 * methods instead of being polled. Each method finds or creates the phone line, updates its state,
 * logs, and raises the matching event on a thread-pool task with arguments built beforehand.
 * Connect and DisConnect do nothing; the connection flag changes only in the constructor and the
 * two device Rise methods. getLine looks lines up by TelLocalLineNumber while IsMyLine matches
 * TelPublicLineNumber, and the two Fake methods throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace SrvIdCaller
{
    public class ClsPos95xDevice : ICallerIDDevice, ICallerIDPassive
    {
        enCategory LogCategory = enCategory.Device;

        private enDeviceMode SuportedMode;
        public void FakeRing(int ring)
        {
            throw new NotImplementedException();
        }

        public void FakeCallerID(int line, string call, string date)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Virtual, so a subclass can replace how a ring report is applied and raised.
        /// </summary>
        public virtual void OnRingRise(int line, int rings) 
        {
            IPhoneLine thisLine = getLine(line);
            thisLine.SetRings(rings);
            EventArgPhone PhoneArgs = new EventArgPhone(thisLine);
            Program.addLog(this.SerialNumber + line, EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            // The handler runs later on the thread pool and sees the line object as it is then,
            // not as it was at the time of the ring.
            System.Threading.Tasks.Task.Run(() => OnRing?.Invoke(this, PhoneArgs));
        }

        public virtual void OnCallerIDReciveRise(int line, string number, string datetime) 
        {
            IPhoneLine thisLine = getLine(line);
            thisLine.PhoneRecive(number);
            // The number is stored before the date, so both are on the line before the event task
            // is queued.
            thisLine.SetDate(datetime);
            EventArgPhone PhoneArgs = new EventArgPhone(thisLine);
            Program.addLog(this.SerialNumber + line, EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            System.Threading.Tasks.Task.Run(() => OnCallerIDRecive?.Invoke(this, PhoneArgs));
        }

        public virtual void OnLineDisconnectedRise(int line) 
        {
            IPhoneLine thisLine = getLine(line);
            thisLine.Disconnect();
            EventArgPhone PhoneArgs = new EventArgPhone(thisLine);
            Program.addLog(this.SerialNumber + line, EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            System.Threading.Tasks.Task.Run(() => OnLineDisconnected?.Invoke(this, PhoneArgs));
        }

        public virtual void OnDeviceDisconnectedRise() 
        {
            // Set before the event is queued so handlers that read isConnected already see the new
            // state.
            isConnected =false;
            EventArgDevice PhoneArgs = new EventArgDevice(this);
            Program.addLog(this.SerialNumber + " Disconnect", EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            System.Threading.Tasks.Task.Run(() => OnDeviceDisconnected?.Invoke(this, PhoneArgs));
        }

        public virtual void OnDeviceConnectedRise() 
        {
            isConnected = true;
            EventArgDevice PhoneArgs = new EventArgDevice(this);
            Program.addLog(this.SerialNumber + " Connected", EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            System.Threading.Tasks.Task.Run(() => OnDeviceConnected?.Invoke(this, PhoneArgs));
        }

        public virtual void OnHookOffRise(int line) 
        {
            IPhoneLine thisLine = getLine(line);
            thisLine.HookOff();
            EventArgPhone PhoneArgs = new EventArgPhone(thisLine);
            Program.addLog(this.SerialNumber + line, EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            System.Threading.Tasks.Task.Run(() => OnHookOff?.Invoke(this, PhoneArgs));
        }
        public virtual void OnHookOnRise(int line) 
        {
            IPhoneLine thisLine = getLine(line);
            thisLine.HookOn();
            EventArgPhone PhoneArgs = new EventArgPhone(thisLine);
            Program.addLog(this.SerialNumber + line, EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            System.Threading.Tasks.Task.Run(() => OnHookOn?.Invoke(this, PhoneArgs));
        }

        public virtual void OnKeyPressedRise(int line, string key) 
        {
            IPhoneLine thisLine = getLine(line);
            // A key press also puts the line in hook-off state, but no OnHookOff event is raised
            // for it.
            thisLine.HookOff();
            EventArgPhoneKeyPress PhoneArgs = new EventArgPhoneKeyPress(thisLine, key);
            Program.addLog(this.SerialNumber + line, EventLogEntryType.Information, enLogEventID.LogDeviceEvent, LogCategory);
            System.Threading.Tasks.Task.Run(() => OnKeyPressed?.Invoke(this, PhoneArgs));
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
        public string SerialNumber { get;private set; }



        public enDeviceType Type { get; private set; }


        public List<IPhoneLine> Lines { get; private set; }

        /// <summary>
        /// Pads Lines so at least inline entries exist, then finds the one whose local number
        /// equals inline. With two lines from the constructor, getLine(3) adds a line numbered 3,3
        /// and returns it. Find returns null when nothing matches, for example for inline 0, and
        /// the calling Rise method then throws when it touches the line.
        /// </summary>
        IPhoneLine getLine(int inline)
        {
            for (int i = Lines.Count; i < inline; i++)
                Lines.Add(new ClsPhoneLine(i + 1, i + 1));

            return Lines.Find(item => item.TelLocalLineNumber == inline);
        }

        public bool IsMyLine(int lineNumber)
        {
            return Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber);
        }

        public void Connect()
        {
                
        }

        public string ToStringMinimal()
        {
            return Type.ToString();
        }

        public void DisConnect()
        {
        }

        public bool isConnected { get;private set; } = false;


        /// <summary>
        /// Each value in deviceLines becomes a line whose second number is its 1-based position:
        /// [5, 7] gives lines (5, 1) and (7, 2). Duplicate values give duplicate lines with
        /// different positions.
        /// </summary>
        public ClsPos95xDevice(enDeviceMode mode,string SerialNumber, List<int> deviceLines, bool deviceConnected)
        {
            Lines = new List<IPhoneLine>();
            foreach (int l in deviceLines)
            {
                Lines.Add(new ClsPhoneLine(l, Lines.Count + 1));
            }
            this.SerialNumber = SerialNumber;
            SuportedMode = mode;
            Type = enDeviceType.WinPos95X;
            isConnected = deviceConnected;
            Program.addLog(SerialNumber + " Created", EventLogEntryType.Information, enLogEventID.LogDeviceCreate, LogCategory);
        }

        public override string ToString()
        {
            // Gives the device type, the serial number passed to the constructor and the mode,
            // separated by spaces.
            return string.Format("{0} {1} {2}", Type, SerialNumber, SuportedMode);
        }





        #endregion
    }

}
