/*
 * Models one caller-ID unit and its phone lines, which are created on demand. Each Rise method
 * updates the target line and raises the matching event off the caller's thread: ring events use
 * the thread pool and the others use a new thread. Errors are logged rather than returned, so the
 * HID callback is never blocked or broken by a subscriber, but event order across lines is not
 * guaranteed. ToString gives a JSON form of the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Feature.Base.CallerID;
using ICallerIDDevice = Calbevan.Feature.CallerID.Define.ICallerIDDevice;
using System.Threading;
using Calbevan.Loger;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;

namespace Calbevan.Feature.CallerID.TLine
{

    [Serializable]
    public class CallerIDDevice : ICallerIDDevice
    {
        private readonly string section = "CallerIDDevice";


        private enDeviceMode SuportedMode;



        /// <summary>
        /// FakeRing and FakeCallerID go through the same Rise paths as hardware data, so
        /// subscribers cannot tell them apart.
        /// </summary>
        public void FakeRing(int line, int ring)
        {
            this.OnRingRise(line, ring);
        }
        public void FakeCallerID(int line, string call, string date)
        {
            OnCallerIDReciveRise(line, call, date);
        }


        /// <summary>
        /// getLine creates missing lines, so a ring on a line not seen before still raises OnRing.
        /// An exception from a subscriber is logged on the pool thread.
        /// </summary>
        public virtual void OnRingRise(int line, int rings)
        {
            ThreadPool.QueueUserWorkItem(o => {
                try
                {
                    IPhoneLine objPhoneEngine = getLine(line);
                    objPhoneEngine.SetRings(rings);
                    EventArgPhone e = new EventArgPhone(objPhoneEngine);
                    if (OnRing != null)
                        OnRing(this, e);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            });
        }
        /// <summary>
        /// The number and date are stored on the line before the event is raised, so subscribers
        /// read them from the line in EventArgPhone.
        /// </summary>
        public virtual void OnCallerIDReciveRise(int line, string number, string datetime)
        {
            new Thread(() =>
            {
                try
                {
                    IPhoneLine objPhoneEngine = getLine(line);
                    objPhoneEngine.PhoneRecive(number);
                    objPhoneEngine.SetDate(datetime);
                    EventArgPhone e = new EventArgPhone(objPhoneEngine);
                    Log.Instance.WriteNew(LogMesssageType.Information, "Call Resive", SerialNumber, line);
                    OnCallerIDRecive.Invoke(this, e);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }).Start();
        }
        public virtual void OnLineDisconnectedRise(int line)
        {
            new Thread(() => {
                try
                {
                    IPhoneLine objPhoneEngine = getLine(line);
                    objPhoneEngine.Disconnect();
                    EventArgPhone e = new EventArgPhone(objPhoneEngine);
                    if (OnLineDisconnected != null)
                        OnLineDisconnected(this, e);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }).Start();
        }
        /// <summary>
        /// isConnected changes on the new thread, so it can still read true right after this method
        /// returns.
        /// </summary>
        public virtual void OnDeviceDisconnectedRise()
        {
            new Thread(() =>
            {
                try
                {
                    isConnected = false;
                    EventArgDevice e = new EventArgDevice(this);
                    Log.Instance.WriteNew(LogMesssageType.Information, "OnDeviceDisconnectedRise", SerialNumber, " Disconnect");
                    if (OnDeviceDisconnected != null)
                        OnDeviceDisconnected(this, e);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }).Start();
        }
        public virtual void OnDeviceConnectedRise()
        {
            new Thread(() =>
            {
                try
                {
                    isConnected = true;
                    EventArgDevice e = new EventArgDevice(this);
                    Log.Instance.WriteNew(LogMesssageType.Information, "OnDeviceConnectedRise", SerialNumber + " Connected");
                    if (OnDeviceConnected != null)
                        OnDeviceConnected(this, e);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }).Start();
        }
        public virtual void OnHookOffRise(int line)
        {
            new Thread(() => {
                try
                {
                    IPhoneLine objPhoneEngine = getLine(line);
                    objPhoneEngine.HookOff();
                    EventArgPhone e = new EventArgPhone(objPhoneEngine);
                    Log.Instance.WriteNew(LogMesssageType.Information, "OnHookOffRise", SerialNumber + line.ToString());
                    if (OnHookOff != null)
                        OnHookOff(this, e);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }).Start();
        }
        public virtual void OnHookOnRise(int line)
        {
            new Thread(() =>
            {
                try
                {
                    IPhoneLine objPhoneEngine = getLine(line);
                    objPhoneEngine.HookOn();
                    EventArgPhone e = new EventArgPhone(objPhoneEngine);
                    Log.Instance.WriteNew(LogMesssageType.Information, "OnHookOnRise", SerialNumber + line.ToString());
                    if (OnHookOn != null)
                        OnHookOn(this, e);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }).Start();
        }

        /// <summary>
        /// The line is marked off-hook before the key event, since a key press implies an off-hook
        /// line.
        /// </summary>
        public virtual void OnKeyPressedRise(int line, string key)
        {
            new Thread(() => {
                try
                {
                    IPhoneLine objPhoneEngine = getLine(line);
                    objPhoneEngine.HookOff();
                    EventArgPhoneKeyPress e = new EventArgPhoneKeyPress(objPhoneEngine, key);
                    Log.Instance.WriteNew(LogMesssageType.Information, "OnKeyPressedRise", SerialNumber + line.ToString());
                    if (OnKeyPressed != null)
                        OnKeyPressed(this, e);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }).Start();
        }

        public event EventHandler<EventArgPhone> OnRing;
        public event EventHandler<EventArgPhone> OnCallerIDRecive;
        public event EventHandler<EventArgPhone> OnLineDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceConnected;
        public event EventHandler<EventArgPhone> OnHookOff;
        public event EventHandler<EventArgPhone> OnHookOn;
        public event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;

        public string SerialNumber { get; private set; }
        public int DeviceID { get; private set; }
        public enDeviceType Type { get; private set; }
        public bool isConnected { get; private set; }
        public List<IPhoneLine> Lines { get; private set; }


        /// <summary>
        /// Compares the public line number, while getLine matches the local one. Lines created by
        /// getLine get the same value for both.
        /// </summary>
        public bool IsMyLine(int lineNumber)
        {
            return this.Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber);
        }

        /// <summary>
        /// Resets the line's state for a new call without raising any event.
        /// </summary>
        internal void OnNewCallRise(int inline)
        {
            new Thread(() =>
            {
                try
                {
                    getLine(inline).Reset();
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }).Start();
        }
        private IPhoneLine getLine(int inline)
        {
            lock (Lines)
            {
                for (int i = Lines.Count; i < inline; i++)
                    Lines.Add(new ClsPhoneLine(i + 1, i + 1));
                return Lines.FirstOrDefault(item => item.TelLocalLineNumber == inline);
            }
        }


        /// <summary>
        /// DeviceID keeps the raw number, and SerialNumber prefixes it, so 7 becomes "THID7".
        /// </summary>
        public CallerIDDevice(enDeviceMode mode, int inSerialNumber)
        {
            this.Lines = new List<IPhoneLine>();
            SuportedMode = mode;
            Type = enDeviceType.TildaHID;
            SerialNumber = "THID" + inSerialNumber;
            this.DeviceID = inSerialNumber;
        }


        public void Connect()
        {

        }

        public string ToStringMinimal()
        {
            return Type.ToString();
        }

        /// <summary>
        /// Connect and DisConnect do nothing; isConnected changes only through
        /// OnDeviceConnectedRise and OnDeviceDisconnectedRise.
        /// </summary>
        public void DisConnect()
        {

        }
        /// <summary>
        /// Serializes the runtime type to UTF-8 JSON. On failure it logs and returns an error
        /// message instead of throwing, so callers that log a device never fail here.
        /// </summary>
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                var msg = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(msg, ex));
                return msg;
            }
        }
    }
}
