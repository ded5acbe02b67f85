/*
 * Represents one driver-reported device and its phone lines, turning adapter calls into typed
 * events for subscribers. Each Rise method looks up the line, updates that line object's state,
 * logs, and raises its event only when there are subscribers. Lines are created in the constructor
 * from the parsed line numbers, and GetLine also adds an unknown number on demand, each line
 * getting a 1-based position in Lines. The Fake methods go through the same Rise methods, so
 * simulated and driver events follow one path.
 */
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using Calbevan.Feature.CallerID.Base;
using Calbevan.Feature.Base.CallerID;
using System.Runtime;
using System.Security.Principal;

namespace Calbevan.Feature.CallerID.Pos
{    
    [Serializable]
    public class CallerIDDevice : ICallerIDDevice, ICallerIDDeviceEvents, ICallerIDDeviceSimulatinFunctions, ICallerIDDeviceVariable, ICallerIDPassive
    {
        private readonly enDeviceMode SuportedMode;
        private readonly String section = "Pos95xDevice";

        public virtual void OnRingRise(int line, int rings) 
        {
            // GetLine adds the line if this device did not have it yet, so a ring on a new number
            // still raises an event.
            IPhoneLine telCall = GetLine(line);
            telCall.SetRings(rings);
            EventArgPhone args = new EventArgPhone(telCall);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, String.Format("Rings {0}", rings));
            if (OnRing != null)
                OnRing(this, args);
        }
        public virtual void OnCallerIDReciveRise(int line, String number, String datetime) 
        {
            IPhoneLine telCall = GetLine(line);
            // The number and the already formatted date text are stored on the line before the
            // event, so handlers read them from the line carried in args.
            telCall.PhoneRecive(number);
            telCall.SetDate(datetime);            
            EventArgPhone args = new EventArgPhone(telCall);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Call " + number + " Datetime " + datetime);
            if(OnCallerIDRecive != null)
                OnCallerIDRecive(this, args);
        }

        public virtual void OnLineDisconnectedRise(int line) 
        {
            IPhoneLine telCall = GetLine(line);
            telCall.Disconnect();
            EventArgPhone args = new EventArgPhone(telCall);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Line Disconnect ");
            if (OnLineDisconnected != null)
                OnLineDisconnected(this, args);
        }
        public virtual void OnDeviceDisconnectedRise() 
        {
            // The flag is set before the event is raised; UpdateDevice compares against it to
            // decide whether a reported status is a change.
            isConnected = false;
            EventArgDevice args = new EventArgDevice(this);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, "Device Disconnect ");
            if (OnDeviceDisconnected != null)
                OnDeviceDisconnected(this, args);
        }
        public virtual void OnDeviceConnectedRise() 
        {
            isConnected = true;
            EventArgDevice args = new EventArgDevice(this);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, "Line Connect ");
            if (OnDeviceConnected != null)
                OnDeviceConnected(this, args);
        }
        public virtual void OnHookOffRise(int line) 
        {
            IPhoneLine telLine = GetLine(line);
            telLine.HookOff();
            EventArgPhone args = new EventArgPhone(telLine);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Line Hook Off ");
            if (OnHookOff != null)
                OnHookOff(this, args);
        }
        public virtual void OnHookOnRise(int line) 
        {
            IPhoneLine telLine = GetLine(line);
            telLine.HookOn();
            EventArgPhone args = new EventArgPhone(telLine);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Line Hook On ");
            if (OnHookOn != null)
                OnHookOn(this, args);
        }
        public virtual void OnKeyPressedRise(int line, String key) 
        {
            IPhoneLine telLine = GetLine(line);
            // A key press also marks the line hooked off before the key event is raised.
            telLine.HookOff();
            EventArgPhoneKeyPress args = new EventArgPhoneKeyPress(telLine,key);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Key Pressed " + key + " ");
            if (OnKeyPressed != null)
                OnKeyPressed(this, args);
        }

        #region Event Member
        public event EventHandler<EventArgPhone> OnRing;
        public event EventHandler<EventArgPhone> OnCallerIDRecive;
        public event EventHandler<EventArgPhone> OnLineDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceConnected;
        public event EventHandler<EventArgPhone> OnHookOff;
        public event EventHandler<EventArgPhone> OnHookOn;
        public event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;
        #endregion
        public String SerialNumber { get; private set; }
        public enDeviceType Type { get; private set; }
        public Boolean isConnected { get; private set; }
        public List<IPhoneLine> Lines { get; private set; }

        private IPhoneLine GetLine(Int32 inline)
        {
            // Locking Lines keeps the check-then-add from adding one number twice when two threads
            // race; a new line's position is the list size plus one.
            lock (Lines)
            {
                if (!IsMyLine(inline))
                    Lines.Add(new ClsPhoneLine(inline, Lines.Count + 1));
                return Lines.Find(item => item.TelPublicLineNumber==inline);
            }
        }
        /// <summary>
        /// Matches on the public line number, the same key GetLine and the adapter's line lookup
        /// use.
        /// </summary>
        public Boolean IsMyLine(Int32 lineNumber) { return this.Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber); }

        public CallerIDDevice(enDeviceMode mode, String SerialNumber, List<Int32> deviceLines, Boolean deviceConnected)
        {
            Lines = new List<IPhoneLine>();
            foreach (Int32 item in deviceLines)
            {
                Lines.Add(new ClsPhoneLine(item,Lines.Count+1));
            }
            SuportedMode = mode;
            // Type is the same for every device built here; only the mode varies, choosing
            // receive-only or send-and-receive.
            Type = enDeviceType.POS95X;
            this.SerialNumber = SerialNumber;
            isConnected = deviceConnected;
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, " Created");
        }

        public override string ToString()
        {
            try
            {
                // Serializes this object to JSON; on failure it logs the error and returns a
                // message naming the type instead, so ToString does not throw.
                DataContractJsonSerializer converter = new DataContractJsonSerializer(this.GetType());
                MemoryStream buffer = new MemoryStream();
                converter.WriteObject(buffer, this);
                return Encoding.UTF8.GetString(buffer.ToArray());
            }
            catch (Exception ex)
            {
                String error = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(error, ex));
                return error;
            }
        }

        public String ToStringMinimal() { return Type.ToString(); }

        /// <summary>
        /// Simulated events reuse the Rise methods, so they update line state and log exactly as
        /// driver events do.
        /// </summary>
        public void FakeRing(int line, int ring)
        {
            OnRingRise(line, ring);
        }

        public void FakeCallerID(int line, string call, string date)
        {
            OnCallerIDReciveRise(line, call, date);
        }

        public void Connect()
        { }

        public void DisConnect()
        {          
        }        
    }
}
