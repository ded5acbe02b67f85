/*
 * Models one caller-ID device known by serial: it keeps its phone lines and turns colon-split
 * fields from HardwareAdapter into line state changes and events. ProcessMessage reads three or
 * more fields as a line event (ring, caller ID, hook on or off, line disconnect) and fewer as a
 * device event (connect with a line count, or disconnect). The line Rise methods update the line
 * returned by GetLine, the device ones set isConnected, and each logs and raises its event on a
 * thread-pool task. Lines are created on demand up to the highest number seen, numbered from one.
 */
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Feature.CallerID.ObveLin;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Calbevan.Feature.CallerID.ObveLin
{
    [Serializable()]
    public class HardwareDevice : ICallerIDDevice
    {
        readonly string section = "HardwareDevice";
        readonly enDeviceMode SuportedMode;

        public HardwareDevice(enDeviceMode mode, string SerialNumber)
        {
            Lines = new List<IPhoneLine>();
            SuportedMode = mode;
            Type = enDeviceType.ObveLin;
            this.SerialNumber = SerialNumber;
            Log.Instance.WriteNew(LogMesssageType.Information, SerialNumber, " Created");
        }
        /// <summary>
        /// Serialises the runtime type to JSON; on any failure the error is logged and a plain
        /// message is returned instead, so callers always get a string.
        /// </summary>
        public override string ToString()
        {
            try
            {

                DataContractJsonSerializer seriali = new DataContractJsonSerializer(this.GetType());
                MemoryStream str = new MemoryStream();
                seriali.WriteObject(str, this);
                return Encoding.UTF8.GetString(str.ToArray());
            }
            catch (Exception ex)
            {
                string error = "Can not serialise object " + GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(error, ex));
                return error;
            }
        }

        public void FakeRing(int line, int ring)
        {
        }

        public void FakeCallerID(int line, string call, string date)
        {
        }


        #region Events
        public event EventHandler<EventArgPhone> OnRing;
        public event EventHandler<EventArgPhone> OnCallerIDRecive;
        public event EventHandler<EventArgPhone> OnLineDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceConnected;
        public event EventHandler<EventArgPhone> OnHookOff;
        public event EventHandler<EventArgPhone> OnHookOn;
        public event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;
        #endregion

        #region Process
        /// <summary>
        /// For fields {"07","L2","Ring=3"}: there are three fields, so line = 2 from "L2" minus its
        /// first character, val = {"Ring=3"}, no plain keyword matches, and the default branch
        /// splits it into {"Ring","3"} and raises a ring count of 3.
        /// </summary>
        internal void ProcessMessage(string[] baseSplit)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "ProcessMessage()", string.Join("=>", baseSplit));

            if (baseSplit.Length > 2)
            {
                // Drops one leading character; text that is not a number after that throws
                // FormatException, which reaches the adapter's catch.
                int line = Convert.ToInt32(baseSplit[1].Substring(1));
                // Ensures lines up to this number exist before any branch, even when the keyword
                // raises nothing.
                var ll = GetLine(line);
                // Only the first comma- or period-separated token is matched, so "HookOn,1" still
                // counts as HookOn.
                var val = baseSplit[2].Split(new char[] { ',', '.' }, StringSplitOptions.RemoveEmptyEntries);
                switch (val[0])
                {
                    case "MissedCall":
                        break;
                    case "LineDisconnect":
                        OnLineDisconnectedRise(line);
                        break;
                    case "HookOn":
                        OnHookOnRise(line);
                        break;
                    case "HookOff":
                        OnHookOffRise(line);
                        break;
                    default:
                        // Keyword=value form. An unknown keyword is ignored, and a keyword with no
                        // value such as "Ring=" leaves one part, so reading val2[1] throws.
                        var val2 = val[0].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        switch (val2[0])
                        {
                            case "Ring":
                                OnRingRise(line, Convert.ToInt32(val2[1]));
                                break;
                            case "CallerID":
                                // The time comes from the local clock when the record is parsed,
                                // not from the device; "/" in this format becomes the current
                                // culture's date separator.
                                OnCallerIDReciveRise(line, val2[1], DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                                break;
                        }
                        break;
                }
            }
            else
            {
                // Fewer than three fields means a device-level record whose second field holds the
                // keyword; with only one field this index throws.
                var val = baseSplit[1].Split(new char[] { ',', '.' }, StringSplitOptions.RemoveEmptyEntries);
                switch (val[0])
                {
                    case "DeviceConnect":
                        // The line count is the text after "=" in the third token, so a token
                        // "n=4" yields 4; ToInt16 throws OverflowException above 32767.
                        int LineCount = (int)Convert.ToInt16(val[2].Split(new char[] { '=' })[1]);

                        // Starts at the current count, so a repeated DeviceConnect only adds
                        // missing lines and never removes any; each new line gets the same local
                        // and public number, counting from one.
                        for (int line = Lines.Count; line < LineCount; line++)
                        {
                            this.Lines.Add(new ClsPhoneLine(line + 1, line + 1));
                        }
                        OnDeviceConnectedRise();
                        break;
                    case "DeviceDisconnect":
                        OnDeviceDisconnectedRise();
                        break;
                }
            }

        }

        public virtual void OnRingRise(int line, int rings)
        {
            IPhoneLine ll = GetLine(line);
            ll.SetRings(rings);
            EventArgPhone args = new EventArgPhone(ll);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, string.Format("Rings {0}", rings));
            // Handlers run on a thread-pool task, so the polling thread does not wait for them,
            // and events from different records may reach handlers out of order.
            System.Threading.Tasks.Task.Run(() => OnRing?.Invoke(this, args));
        }

        public virtual void OnCallerIDReciveRise(int line, string number, string datetime)
        {
            IPhoneLine ll = GetLine(line);
            ll.PhoneRecive(number);
            ll.SetDate(datetime);
            EventArgPhone args = new EventArgPhone(ll);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Call " + number + " Datetime " + datetime);
            System.Threading.Tasks.Task.Run(() => OnCallerIDRecive?.Invoke(this, args));
        }

        public virtual void OnLineDisconnectedRise(int line)
        {
            IPhoneLine ll = GetLine(line);
            ll.Disconnect();
            EventArgPhone args = new EventArgPhone(ll);

            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Line Disconnect ");
            System.Threading.Tasks.Task.Run(() => OnLineDisconnected?.Invoke(this, args));
        }

        public virtual void OnDeviceDisconnectedRise()
        {
            // Set before the event is scheduled so handlers already see the new state.
            isConnected = false;
            EventArgDevice args = new EventArgDevice(this);

            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, "Device Disconnect ");
            System.Threading.Tasks.Task.Run(() => OnDeviceDisconnected?.Invoke(this, args));
        }

        public virtual void OnDeviceConnectedRise()
        {
            isConnected = true;
            EventArgDevice args = new EventArgDevice(this);

            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, "Line Connect ");
            System.Threading.Tasks.Task.Run(() => OnDeviceConnected?.Invoke(this, args));
        }

        public virtual void OnHookOffRise(int line)
        {
            IPhoneLine ll = GetLine(line);
            ll.HookOff();
            EventArgPhone args = new EventArgPhone(ll);

            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Line Hook Off ");
            System.Threading.Tasks.Task.Run(() => OnHookOff?.Invoke(this, args));
        }

        public virtual void OnHookOnRise(int line)
        {
            IPhoneLine ll = GetLine(line);
            ll.HookOn();
            EventArgPhone args = new EventArgPhone(ll);

            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Line Hook On ");
            System.Threading.Tasks.Task.Run(() => OnHookOn?.Invoke(this, args));
        }

        public virtual void OnKeyPressedRise(int line, string key)
        {
            IPhoneLine ll = GetLine(line);
            // A key press also marks the line off-hook before the event is raised.
            ll.HookOff();
            EventArgPhoneKeyPress args = new EventArgPhoneKeyPress(ll, key);
            Log.Instance.WriteNew(LogMesssageType.Information, this.SerialNumber, line, "Key Pressed " + key + " ");
            System.Threading.Tasks.Task.Run(() => OnKeyPressed?.Invoke(this, args));
        }
        #endregion

        #region Properties
        public string SerialNumber { get; private set; }
        public enDeviceType Type { get; private set; }
        public bool isConnected { get; private set; }
        public List<IPhoneLine> Lines { get; private set; }
        #endregion

        #region Methods

        private IPhoneLine GetLine(int inline)
        {
            lock (Lines)
            {
                int count = Lines.Count;
                while (count < inline)
                {
                    count++;
                    Lines.Add(new ClsPhoneLine(count, count));
                }
                return Lines.Find(item => item.TelLocalLineNumber == inline);
            }
        }

        public bool IsMyLine(int lineNumber)
        {
            // Matches the public number, whereas GetLine matches the local one; lines created in
            // this class keep both equal.
            return Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber);
        }

        public void Connect()
        {

        }
        public string ToStringMinimal()
        {
            return this.Type.ToString();
        }

        public void DisConnect()
        {

        }
        #endregion
    }
}
