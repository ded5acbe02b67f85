/*
 * Wraps a caller ID adapter and turns the activity of its devices into named events for a single
 * OnEvent subscriber list. The constructor attaches to the adapter's device added and removed
 * notifications and then connects it. Each added device gets handlers for ring, hook on and off,
 * connect, disconnect and caller ID. Every handler packs its data into a message argument and
 * hands it to SendEvent with a key list holding the device serial number. Received caller IDs are
 * also written to a ListCalls buffer that GetCalls later replays, and request methods such as
 * GetSerialNumber and GetMethods answer through OnEvent rather than by returning a value.
 */
using Calbevan.Communication.IPC;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.Base;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Calbevan.Communication.Defines;
using System.Reflection;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Feature.Exceptions;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define.Storage;
using Calbevan.Tray.Common;
using MethodInfo = System.Reflection.MethodInfo;

namespace Calbevan.Feature.CallerID.Base
{
    public class CallerIDEngine: System.Windows.Forms.NativeWindow, IDeviceEngine, IFeatureBase, IFeatureCallerID
    {
        /// <summary>
        /// Captures the thread that built the engine; the shown code only logs its managed thread
        /// id.
        /// </summary>
        Thread MainCulture;
        public ICallerIDAdapter Adapter;
        /// <summary>
        /// Stays null until the first device is added and is then shared by every device.
        /// </summary>
        ListCalls Calls;
        readonly string section = "DeviceEngine";

        /// <summary>
        /// Leaves Adapter unset, while CheckDeviceExist, GetDevices and DestroyHandle dereference
        /// it.
        /// </summary>
        public CallerIDEngine() { }

        /// <summary>
        /// Raised only from SendEvent, with the key list used to route the event and the wrapped
        /// message argument.
        /// </summary>
        public event EventHandler<EventArgsOnEvent> OnEvent;

        public CallerIDEngine(ICallerIDAdapter CallerIDAdapter)
        {
          
   
            Adapter = CallerIDAdapter;
            MainCulture = Thread.CurrentThread;
            Log.Instance.WriteNew(LogMesssageType.Information, "CallerIDEngine", "Create CallerID Object");
   
       
            // Handlers are attached before Connect, so any device the adapter reports while
            // connecting already reaches Instance_OnDeviceAdded.
            Adapter.OnDeviceAdded += Instance_OnDeviceAdded;
            Adapter.OnDeviceRemoved += Instance_OnDeviceRemoved;
            Adapter.Connect();
            Log.Instance.WriteNew(LogMesssageType.Information, "CallerIDEngine", "Done", "MainThreadID", MainCulture.ManagedThreadId);
        }
        
        private void Instance_OnDeviceRemoved(object sender, EventArgDevice e)
        {
            // The device's own event handlers stay attached after it leaves the collection.
            Adapter.Devices.Remove(e.Device);
        }


        private void Instance_OnDeviceAdded(object sender, EventArgDevice e)
        {
            // Only the first added device's Type is used to create the buffer, and later devices
            // write into the same buffer.
            Calls = Calls ?? new ListCalls(CalbevanTrayPaths.Instance.DbCallerIDBuffer, e.Device.Type);
            // If the same device is reported twice, each handler is attached again and its events
            // are raised twice.
            e.Device.OnCallerIDRecive += Device_OnCallerIDRecive;
            e.Device.OnDeviceConnected += Device_OnDeviceConnected;
            e.Device.OnDeviceDisconnected += Device_OnDeviceDisconnected;
            e.Device.OnHookOff += Device_OnHookOff;
            e.Device.OnHookOn += Device_OnHookOn;
            e.Device.OnRing += Device_OnRing;
        }

        private void Device_OnRing(object sender, EventArgPhone e)
        {
            try
            {
                // A sender that is not an ICallerIDDevice throws InvalidCastException, which the
                // catch below logs.
                ICallerIDDevice device = (ICallerIDDevice)sender;
                MessageArgumentEventItem<MessageArgumentCallerIDResiveRing> raw = new MessageArgumentEventItem<MessageArgumentCallerIDResiveRing>
                {
                    Name = EnEvent.OnRingResive.ToString(),
                    Item = new MessageArgumentCallerIDResiveRing
                    {
                        SerialNumber = device.SerialNumber,
                        DeviceLine = e.Line.TelLocalLineNumber,
                        Rings = e.Line.TelRing
                    }
                };

                // The key list holds only the serial number, so receivers can match the device but
                // not the line.
                SendEvent(GetUnigueArray(device), raw);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private void Device_OnHookOn(object sender, EventArgPhone e)
        {
            try
            {
                ICallerIDDevice device = (ICallerIDDevice)sender;
                MessageArgumentEventItem<MessageArgumentCallerIDLine> raw = new MessageArgumentEventItem<MessageArgumentCallerIDLine>
                {
                    Name = EnEvent.OnLineHookOn.ToString(),
                    Item = new MessageArgumentCallerIDLine
                    {
                        SerialNumber = device.SerialNumber,
                        DeviceLine = e.Line.TelLocalLineNumber
                    }
                };
                SendEvent(GetUnigueArray(device), raw);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private void Device_OnHookOff(object sender, EventArgPhone e)
        {
            try
            {
                ICallerIDDevice device = (ICallerIDDevice)sender;
                MessageArgumentEventItem<MessageArgumentCallerIDLine> raw = new MessageArgumentEventItem<MessageArgumentCallerIDLine>
                {
                    Name = EnEvent.OnLineHookOff.ToString(),
                    Item = new MessageArgumentCallerIDLine
                    {
                        SerialNumber = device.SerialNumber,
                        DeviceLine = e.Line.TelLocalLineNumber
                    }
                };
                SendEvent(GetUnigueArray(device), raw);

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private void Device_OnDeviceDisconnected(object sender, EventArgDevice e)
        {
            
            try
            {
                // Uses e.Device rather than the sender to get the serial number.
                MessageArgumentEventItem<MessageArgumentCallerIDInfo> raw = new MessageArgumentEventItem<MessageArgumentCallerIDInfo>
                {
                    Name = EnEvent.OnDeviceDisconnect.ToString(),
                    Item = new MessageArgumentCallerIDInfo
                    {
                        SerialNumber = e.Device.SerialNumber
                    }
                };
                SendEvent(GetUnigueArray(e.Device), raw);
                
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private void Device_OnDeviceConnected(object sender, EventArgDevice e)
        {
            try
            {
                MessageArgumentEventItem<MessageArgumentCallerIDInfo> raw = new MessageArgumentEventItem<MessageArgumentCallerIDInfo>
                {
                    Name = EnEvent.OnDeviceConnect.ToString(),
                    Item = new MessageArgumentCallerIDInfo
                    {
                        SerialNumber = e.Device.SerialNumber
                    }
                };
                SendEvent(GetUnigueArray(e.Device), raw);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }



        /// <summary>
        /// Builds the routing key for an event. For example, serial "A1" with a line numbered 2
        /// gives ["A1", 2], and a null device gives an empty list even when a line is passed. Every
        /// shown caller omits the line.
        /// </summary>
        private List<object> GetUnigueArray(ICallerIDDevice device, IPhoneLine line = null)
        {
           List<Object> UniqueArray = new List<Object>();
            if (device != null)
            {
                UniqueArray.Add(device.SerialNumber);
                if (line != null)
                {
                    UniqueArray.Add(line.TelLocalLineNumber);
                }
            }
            return UniqueArray;
        }
        private void Device_OnCallerIDRecive(object sender, EventArgPhone e)
        {
            try
            {
                ICallerIDDevice device = (ICallerIDDevice)sender;
                // A single timestamp is used for both the event and the stored record, so a replay
                // from GetCalls shows the same Date.
                DateTime date = DateTime.Now;
                MessageArgumentEventItem<MessageArgumentCallerIDResivePhoneNumber> raw = new MessageArgumentEventItem<MessageArgumentCallerIDResivePhoneNumber>
                {
                    Name = EnEvent.OnCallResive.ToString(),
                    Item = new MessageArgumentCallerIDResivePhoneNumber
                    {
                        SerialNumber = device.SerialNumber,
                        DeviceLine = e.Line.TelLocalLineNumber,
                        PhoneNumber = e.Line.TelFullPhone,
                        CityCode = e.Line.TelCityCode,
                        Date = date
                    }

                };
                SendEvent(GetUnigueArray(device), raw);
                // DeviceLine is stored as a string, and GetCalls turns it back into an int with
                // Convert.ToInt32.
                Calls?.UpsetCall(new CallerIDCallBase { SerialNumber = device.SerialNumber, DeviceLine = e.Line.TelLocalLineNumber.ToString(), PhoneNumber = e.Line.TelFullPhone, CityCode = e.Line.TelCityCode, Date = date });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Logs the keys and argument, wraps the argument in a MessageParameterItem and raises
        /// OnEvent. An exception from a subscriber is logged instead of reaching the device
        /// handler. Subscribers after the failing one in the invocation list are not called.
        /// </summary>
        private void SendEvent(List<Object> UniqueArray, MessageArgument Argument)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SendEvent", string.Join(",", UniqueArray), Argument);
            MessageParameterItem<MessageArgument> raw = new MessageParameterItem<MessageArgument>()
            {
                Item = Argument,
            };
            try
            {
                OnEvent?.Invoke(this, new EventArgsOnEvent(UniqueArray, raw));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            
        }
        #region DeviceEngine Methods
        private void CheckDeviceExist(DeviceBaseInfo owner)
        {
            // Each device matches when owner.IsMine accepts a one-element list holding its serial
            // number. If none matches, the method throws with the owner's parameters in the
            // message. A null owner throws NullReferenceException.
            if (Adapter.Devices.FirstOrDefault(device => owner.IsMine(new List<Object>() { device.SerialNumber })) == null)
                throw new ExceptionDeviceDidntExist("Device with this information didnt exist " + string.Join(",", owner.UniqueDeviceParameters));
        }
        #endregion

        #region IDevice Method

        public void OnMethodBegin(object owner)
        {
            // The as cast gives null for a non-DeviceBaseInfo owner, which then fails inside
            // CheckDeviceExist.
            CheckDeviceExist(owner as DeviceBaseInfo);
        }
        public void OnMethodEnd(object owner)
        {
        }
        #endregion


        #region IDeviceEngine
        /// <summary>
        /// Echoes e.Item back as an OnTest event keyed by the owner's parameters, without checking
        /// that the device exists.
        /// </summary>
        public void Test(object owner, MessageParameterItem<string> e)
        {
            DeviceBaseInfo deviceownet = owner as DeviceBaseInfo;
            MessageArgumentEventItem<string> raw = new MessageArgumentEventItem<string>
            {
                Name = EnEvent.OnTest.ToString(),
                Item = e.Item
            };
            SendEvent(deviceownet.UniqueDeviceParameters, raw);
            
            
        }

        public void GetMethods(object owner)
        {
            DeviceBaseInfo deviceownet = owner as DeviceBaseInfo;
            // Reflection on an interface type returns the methods declared on IFeatureCallerID
            // itself, not those of interfaces it inherits.
            MethodInfo[] methodsInfo = typeof(IFeatureCallerID).GetMethods();

            MessageArgumentEventItems<Feature.Base.MethodInfo> raw = new MessageArgumentEventItems<Feature.Base.MethodInfo>
            {
                Name = EnEvent.OnGetMethods.ToString(),
                Items = new List<Feature.Base.MethodInfo>()
            };

            foreach(MethodInfo item in methodsInfo)
            {
                raw.Items.Add(new Feature.Base.MethodInfo(item));
            }
            
            SendEvent(deviceownet.UniqueDeviceParameters, raw);
        }

        /// <summary>
        /// The owner argument is not used, and every adapter device is listed.
        /// </summary>
        public List<string> GetDevices(DeviceBaseInfo owner)
        {
            List<string> lstdevice = new List<string>();
            foreach(ICallerIDDevice device in Adapter.Devices)
            {
                // A device whose SerialNumber throws is logged and left out, so the list can be
                // shorter than Adapter.Devices.
                try
                {
                    lstdevice.Add(device.SerialNumber);
                }
                catch(Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
                
            }

            return lstdevice;
        }

        public void GetSerialNumber(DeviceBaseInfo owner)
        {
            CheckDeviceExist(owner);
            MessageArgumentEventItem<MessageArgumentCallerIDInfo> raw = new MessageArgumentEventItem<MessageArgumentCallerIDInfo>
            {
                Name = EnEvent.OnGetSerialNumber.ToString(),
                Item = new MessageArgumentCallerIDInfo
                {
                    SerialNumber = Adapter.Devices.First(device => owner.IsMine(new List<Object>() { device.SerialNumber })).SerialNumber
                }
            };

            SendEvent(owner.UniqueDeviceParameters, raw);
        }

        /// <summary>
        /// Does nothing, because the adapter is connected in the constructor.
        /// </summary>
        public void Connect(object owner)
        {
        }

        /// <summary>
        /// Sends the calls stored for the owner's device since time (DateTime ticks) as OnCallResive events.
        /// </summary>
        public void GetCalls(DeviceBaseInfo owner, MessageParameterItem<object> e)
        {
            // With no device added yet there is no buffer, so no event is raised.
            if (Calls == null)
                return;
            // The first owner parameter is taken as the serial number, and an empty list throws
            // ArgumentOutOfRangeException. e.Item is read as DateTime ticks, so an item of 0
            // yields DateTime.MinValue. Each stored call is sent as a separate OnCallResive event
            // with the same shape as a live one.
            foreach (CallerIDCallBase call in Calls.Getcalls(owner.UniqueDeviceParameters[0].ToString(), new DateTime(Convert.ToInt64(e.Item))))
                SendEvent(owner.UniqueDeviceParameters, new MessageArgumentEventItem<MessageArgumentCallerIDResivePhoneNumber>
                {
                    Name = EnEvent.OnCallResive.ToString(),
                    Item = new MessageArgumentCallerIDResivePhoneNumber { SerialNumber = call.SerialNumber, DeviceLine = Convert.ToInt32(call.DeviceLine), PhoneNumber = call.PhoneNumber, CityCode = call.CityCode, Date = call.Date }
                });
        }

        #endregion

       
        /// <summary>
        /// ReleaseHandle detaches the window handle without destroying it, and then the adapter is
        /// disconnected.
        /// </summary>
        public override void DestroyHandle()
        {
            base.ReleaseHandle();
            Adapter.Disconnect();
        }

        
    }
}
