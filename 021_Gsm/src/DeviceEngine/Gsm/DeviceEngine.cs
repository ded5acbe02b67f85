/*
 * Bridges GSM devices to the IPC layer in both directions. Incoming device events (connect,
 * disconnect, message, delivery report, USSD reply) arrive from the Adapter. Each is mapped from
 * the device's Mac string to a Guid through GetUniqueID, packed into a MessageArgumentEventItem
 * whose Name is an EnEvent value, and raised through OnEvent, addressed by that Guid. Outgoing
 * requests arrive as public methods whose owner is a DeviceBaseInfo: the first unique parameter is
 * parsed as a Guid, mapped back to a DeviceID and forwarded to the matching Adapter call.
 * ClientList and IsConnected are the state both directions share, and only the connect and
 * disconnect handlers change them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using Calbevan.Feature.Communication.Gsm.Requires;
using Calbevan.Feature.Base.Communication;

namespace Calbevan.Feature.Communication.Gsm
{
    /// <summary>
    /// Holds one Adapter for its whole lifetime, so every device opened through Connect lives in
    /// that Adapter's Devices list and reports back through the handlers attached in the
    /// constructor.
    /// </summary>
    public class DeviceEngine : System.Windows.Forms.NativeWindow, IDeviceEngine ,IFeatureBase , IFeatureCommunicationDevice
    {
        /// <summary>
        /// Maps each connected device's Guid to its Mac string. An entry is added or overwritten on
        /// connect and removed on disconnect, and CheckDeviceExist consults it to decide whether a
        /// requested device is known.
        /// </summary>
        public Dictionary<Guid, string> ClientList {  get; private set; } = new Dictionary<Guid, string>();
        public event EventHandler<EventArgsOnEvent> OnEvent;
        private readonly string section = "DeviceEngine";
        private Adapter Adapter;
        /// <summary>
        /// A single flag for the whole engine, not one per device: it holds the result of the
        /// latest connect or disconnect event from any device, so with two devices open, one
        /// disconnect makes it false even while the other stays connected.
        /// </summary>
        public bool IsConnected {  get; private set; }

        public DeviceEngine()
        {
            Log.Instance.WriteNew(LogMesssageType.Details, section, "Create Gsm Object");
            Adapter = new Adapter();
            // Handlers are attached here, before any Connect call can reach OpenDevice, so events
            // raised while a device is first being opened already have a subscriber.
            Adapter.OnDeviceConnected += Adapter_OnConnectDevice;
            Adapter.OnDeviceDisconnect += Adapter_OnDisconnectDevice;
            Adapter.OnDeviceInfo += Adapter_OnDeviceInfo;
            Adapter.OnGetDelivery += Adapter_OnGetDelivery;
            Adapter.OnGetMessage += Adapter_OnGetMessage;
            Adapter.OnGetUSSDResponse += Adapter_OnGetUSSDResponse;
          
            Log.Instance.WriteNew(LogMesssageType.Details, section, "Done", "MainThreadID");
        }

        /// <summary>
        /// Every device handler below follows the same steps: map device.Detail.Mac to a record via
        /// GetUniqueID, build an event item named after its EnEvent value, and send it to a
        /// one-element address list holding that Guid. Any exception, including one from the
        /// lookup, is logged and swallowed, so it never propagates back into the Adapter code that
        /// raised the event.
        /// </summary>
        private void Adapter_OnGetUSSDResponse(Base.Communication.Hardware.IDevice device, string Message, string Status)
        {
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(device.Detail.Mac);
                var param = new MessageArgumentEventItem<MessageArgumentCommunicationUSSDMessage>()
                {
                    Name = EnEvent.OnGetUSSDResponse.ToString(),
                    Item = new MessageArgumentCommunicationUSSDMessage
                    {
                        UniqueID = record.UniqueID,
                        Message = Message,
                        Status = Status
                    }
                };
                SendEvent(GetUnigueArray(record.UniqueID.ToString()), param);
            }
            catch (Exception ex) { Calbevan.Loger.Log.Instance.WriteNew(ex); }
        }

        /// <summary>
        /// The adapter's ReferenceNumber is sent under the name MemoryNumber, the same name
        /// ReadMessageFromMemory and RemoveMessageFromMemory take as input; SequenceNumber and
        /// TotalParts are passed through unchanged.
        /// </summary>
        private void Adapter_OnGetMessage(Base.Communication.Hardware.IDevice device, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts)
        {
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(device.Detail.Mac);
                var param = new MessageArgumentEventItem<MessageArgumentCommunicationMessage>
                {
                    Name = EnEvent.OnGetMessage.ToString(),
                    Item = new MessageArgumentCommunicationMessage
                    {
                        UniqueID = record.UniqueID,
                        PhoneNumber = Phone,
                        MemoryNumber = ReferenceNumber,
                        SequenceNumber = SequenceNumber,
                        Message = TextMessage,
                        Timestamp = TimeStamp,
                        TotalParts = TotalParts
                    }
                };
                SendEvent(GetUnigueArray(record.UniqueID.ToString()), param);
            }
            catch (Exception ex) { Calbevan.Loger.Log.Instance.WriteNew(ex); }
        }

        /// <summary>
        /// Delivery reports carry both the send time and the delivery time; ReferenceNumber again
        /// becomes MemoryNumber, and Status is passed through as the device reported it.
        /// </summary>
        private void Adapter_OnGetDelivery(Base.Communication.Hardware.IDevice device, string Phone, int ReferenceNumber, DateTime SendTimeStamp, DateTime DeliveryTimestamp, bool Status)
        {
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(device.Detail.Mac);
                var param = new MessageArgumentEventItem<MessageArgumentCommunicationDeliveryMessage>
                {
                    Name = EnEvent.OnGetDelivery.ToString(),
                    Item = new MessageArgumentCommunicationDeliveryMessage
                    {
                        UniqueID = record.UniqueID,
                        MemoryNumber = ReferenceNumber,
                        PhoneNumber = Phone,
                        SendDateTime = SendTimeStamp,
                        DeliveryDateTime = DeliveryTimestamp,
                        Status = Status,
                    }
                };

                SendEvent(GetUnigueArray(record.UniqueID.ToString()), param);
            }
            catch (Exception ex) { Calbevan.Loger.Log.Instance.WriteNew(ex); }
        }

        private void Adapter_OnDeviceInfo(Base.Communication.Hardware.IDevice device)
        {

        }

        private void Adapter_OnDisconnectDevice(Base.Communication.Hardware.IDevice device)
        {
            try
            { 
                // Cleared before the lookup, so even if GetUniqueID throws, the flag already reads
                // false.
                IsConnected = false;
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(device.Detail.Mac);
                // Dictionary.Remove returns false instead of throwing when the Guid is absent, so
                // a disconnect for a device that never got an entry raises no error here.
                ClientList.Remove(record.UniqueID);

                var param = new MessageArgumentEventItem<MessageArgumentCommunicationInfo>
                {
                    Name = EnEvent.OnCommunicationDisconnect.ToString(),
                    Item = new MessageArgumentCommunicationInfo
                    {
                        UniqueID = record.UniqueID
                    }
                };

                // The disconnect event carries only the Guid, since the Mac has just been removed
                // from ClientList.
                SendEvent(GetUnigueArray(record.UniqueID.ToString()), param);
            }
            catch (Exception ex) { Calbevan.Loger.Log.Instance.WriteNew(ex); }
        }

       
        private void Adapter_OnConnectDevice(Base.Communication.Hardware.IDevice device)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Details, "Adapter_OnConnectDevice()", device);
                // Set before the lookup, so if GetUniqueID throws, the flag reads true while
                // ClientList has no entry for this device.
                IsConnected = true;
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(device.Detail.Mac);
                // Overwrites when the Guid is already present, because Dictionary.Add throws on a
                // duplicate key; a device that connects again therefore keeps exactly one entry,
                // holding its latest Mac.
                if (ClientList.ContainsKey(record.UniqueID))
                    ClientList[record.UniqueID] = device.Detail.Mac;
                else
                    ClientList.Add(record.UniqueID, device.Detail.Mac);
                var portRecord = Tray.Common.Classes.Tools.Device.GetUniqueID(device.Detail.Port.ToString());
                var param = new MessageArgumentEventItem<MessageArgumentCommunicationInfo>
                {
                    Name = EnEvent.OnCommunicationConnect.ToString(),
                    Item = new MessageArgumentCommunicationInfo
                    {
                        UniqueID = record.UniqueID
                    }
                };
                SendEvent(GetUnigueArray(record.UniqueID.ToString()), param);
            }
            catch (Exception ex) { Calbevan.Loger.Log.Instance.WriteNew(ex); }
        }
        /// <summary>
        /// Runs before a request. The owner must be a DeviceBaseInfo; otherwise the cast yields
        /// null and CheckDeviceExist fails on its first member access.
        /// </summary>
        public void OnMethodBegin(object owner)
        {
            CheckDeviceExist(owner as DeviceBaseInfo);
        }

        /// <summary>
        /// Returns at once when no unique parameters are given, or when the first one, parsed as a
        /// Guid, is a key in ClientList. Guid.Parse throws FormatException if the first entry is
        /// not a Guid.
        /// </summary>
        private void CheckDeviceExist(DeviceBaseInfo owner)
        {
            if (owner.UniqueDeviceParameters.Count == 0) return;
            else if (ClientList.ContainsKey( Guid.Parse(owner.UniqueDeviceParameters[0].ToString())))
            {
                return;
            }
            // For an unknown device the exception is only built and written to the log; it is not
            // thrown, so the request goes on. The message shows the requested ID and the text of
            // every device in Adapter.Devices.
            var exception = new ExceptionDeviceDidntExist(string.Format("Device with ID '{0}' didnt exist! Cleints = ({2})", owner.UniqueDeviceParameters[0], owner.UniqueDeviceParameters[1], string.Join(",", Adapter.Devices)));
            Calbevan.Loger.Log.Instance.WriteNew(exception);
        }

        public void OnMethodEnd(object owner)
        {
        }

        /// <summary>
        /// Echoes the caller's text back as an OnTest event, addressed with the caller's own
        /// UniqueDeviceParameters list rather than a single Guid.
        /// </summary>
        public void Test(object owner, MessageParameterItem<string> e)
        {
            var info = owner as DeviceBaseInfo;
            var param = new MessageArgumentEventItem<string>()
            {
                Name = EnEvent.OnTest.ToString(),
                Item = e.Item
            };
            SendEvent(info.UniqueDeviceParameters, param);
        }

        public void GetMethods(object owner)
        {
            var info = owner as DeviceBaseInfo;

            // Reflects over the interface type rather than this class, so the list holds the
            // methods declared on IFeatureCommunicationDevice and not the engine's other public
            // members.
            var methodes = typeof(IFeatureCommunicationDevice).GetMethods();
            var param = new MessageArgumentEventItems<Base.MethodInfo>()
            {
                Name = EnEvent.OnGetMethods.ToString(),
                Items = new List<Base.MethodInfo>()
            };
            foreach (var item in methodes)
            {
                // Each reflected method is wrapped in a Base.MethodInfo, and the whole list then
                // goes out in a single OnGetMethods event.
                param.Items.Add(new Base.MethodInfo(item));
            }
            SendEvent(info.UniqueDeviceParameters, param);
        }


        /// <summary>
        /// Expects at least three unique parameters: index 2 is the key later matched against
        /// Detail.Mac, and index 1 must parse as an integer for a new Device. Nothing is added to
        /// ClientList here; that happens in Adapter_OnConnectDevice when the device raises its
        /// connect event. A failed open is logged by the Adapter and rethrown to the caller.
        /// </summary>
        public void Connect(object owner)
        {
            var param = owner as DeviceBaseInfo;
            Adapter.OpenDevice(param.UniqueDeviceParameters[2].ToString(), param.UniqueDeviceParameters[1].ToString());
        }

        /// <summary>
        /// Builds the address list for OnEvent, leaving out null arguments. The handlers in this
        /// class pass only a Guid string, so they always get a one-element list.
        /// </summary>
        private List<object> GetUnigueArray(string guid, string portName = null)
        {
            var list = new List<object>();
            if (guid != null)
                list.Add(guid);
            if (portName != null)
                list.Add(portName);
            return list;
        }

        private void SendEvent(List<object> UniqueArray, MessageArgument Argument)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "SendEvent", string.Join(",", UniqueArray), Argument);
            var p = new MessageParameterItem<MessageArgument>()
            {
                Item = Argument
            };
            // Subscriber exceptions are caught and logged, so a failing listener cannot break the
            // device handlers, Test or GetMethods, which all raise their events through here.
            try { OnEvent?.Invoke(this, new EventArgsOnEvent(UniqueArray, p)); } catch (Exception ex) { Calbevan.Loger.Log.Instance.WriteNew(ex); }
        }


        /// <summary>
        /// Each request method below maps the first unique parameter (a Guid) to a record via
        /// GetUniqueID and passes record.DeviceID to the Adapter. The Adapter looks for a device
        /// whose Mac equals that ID, ignoring case, and raises ExceptionDeviceDidntExist if none
        /// does. Exceptions are logged here and then rethrown to the caller.
        /// </summary>
        public string SendUSSD(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMessage> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "SetProducts()", "Request Done");
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(Guid.Parse(owner.UniqueDeviceParameters[0].ToString()));
                // The caller's ResponseTimeout is always passed, so the Adapter's 10000 default
                // never applies on this path.
                return Adapter.SendUSSD(record.DeviceID, e.Item.Message, e.Item.ResponseTimeout);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        public string SendMessage(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMessage> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "SetProducts()", "Request Done");
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(Guid.Parse(owner.UniqueDeviceParameters[0].ToString()));
                // Only PhoneNumber and Message are read from the item; its other fields play no
                // part in sending.
                return Adapter.SendMessage(record.DeviceID, e.Item.PhoneNumber, e.Item.Message);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        public string SendMultimediaMessage(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMessage> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "SetProducts()", "Request Done");
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(Guid.Parse(owner.UniqueDeviceParameters[0].ToString()));
                // Same lookup as SendMessage, but the request goes to the device's multimedia
                // send, and the device's returned string is passed back unchanged.
                return Adapter.SendMultiMediaMessage(record.DeviceID, e.Item.PhoneNumber, e.Item.Message);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        public IEnumerable<object> ReadMessageFromMemory(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "SetProducts()", "Request Done");
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(Guid.Parse(owner.UniqueDeviceParameters[0].ToString()));
                // e.Item.MemoryNumber is the same kind of value that Adapter_OnGetMessage sends
                // out as MemoryNumber.
                return Adapter.ReadMessageFromMemory(record.DeviceID, e.Item.MemoryNumber);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        public string GetMobileCenter(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentDynamicalMethodInfoItems<string>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "GetMobileCenter()", "Request Done");
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(Guid.Parse(owner.UniqueDeviceParameters[0].ToString()));
                return Adapter.GetMobileCenter(record.DeviceID);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Unlike the methods around it, this one has no try/catch, so a bad Guid or an unknown
        /// device propagates without being logged here. The result is the device's own IsConnected
        /// value, not the engine-wide IsConnected flag.
        /// </summary>
        public bool IsDeviceReady(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "IsDeviceReady()", "Request Done");
            var record = Tray.Common.Classes.Tools.Device.GetUniqueID(Guid.Parse(owner.UniqueDeviceParameters[0].ToString()));
            return Adapter.IsDeviceReady(record.DeviceID);
        }
        public bool RemoveMessageFromMemory(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "RemoveMessageFromMemory()", "Request Done");
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(Guid.Parse(owner.UniqueDeviceParameters[0].ToString()));
                // Returns the device's own success flag for the removal.
                return Adapter.RemoveMessage(record.DeviceID, e.Item.MemoryNumber);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        public object GetCommunicationInfo(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentDynamicalMethodInfoItems<string>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Details, "GetCommunicationInfo()", "Request Done");
            try
            {
                var record = Tray.Common.Classes.Tools.Device.GetUniqueID(Guid.Parse(owner.UniqueDeviceParameters[0].ToString()));
                // The requested keys in e.Item.Items are copied to an array and handed to the
                // device; whatever object it returns goes back to the caller as is.
                return Adapter.GetCommunicationInfo(record.DeviceID, e.Item.Items.ToArray());
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
    }
}
