/*
 * Serves one client session as a broker between client calls and device features. Each connected
 * device gets a requester from its feature host; requesters are kept in a case-insensitive
 * dictionary keyed by DeviceID, and every access to it locks that dictionary. A client operation
 * finds the device's requester, waiting for its handshake. It then either sends a one-way message,
 * whose results come back later as events, or makes a blocking call and unwraps the reply. Feature
 * events pass through OnDeviceMessage, which reads the event name by the words it contains. It
 * calls the callback channel captured when the device connected, or raises OnGetDelivery for
 * in-process use. Every Init call replaces the database assistant, and Dispose closes all
 * requesters when the session ends.
 */
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Router.TraySide;
using Calbevan.Loger;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Classes;
using Calbevan.Tray.Common.Storage.Records;
using Calbevan.Tray.Defines;
using Calbevan.Tray.Enums;
using Calbevan.Tray.Exceptions;
using Calbevan.Tray.Service.Provider.Features;
using Calbevan.Tray.sms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MethodInfo = Calbevan.Feature.Base.MethodInfo;
using ScaleEvent = Calbevan.Feature.Base.Scale.EnEvent;

namespace Calbevan.Tray.Service.WCF
{
    /// <summary>
    /// The service the WCF host (TrayHostProvider) serves and ClientSms creates in-process. A client connects a device with its
    /// settings (ConnectTo…, Init… from the accounting database); each device is then served by the host of its feature
    /// "&lt;Category&gt;.&lt;DeviceModel&gt;" (FeatureProvider), through a requester with the device's arguments (FeatureTraySide.AddRequester).
    /// Calls go to the feature's DeviceEngine by method name; its events come back as the callbacks of the client that connected the device.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class CalbevanServiceDuplex : IFeatureScaleClient, IFeatureCallerIDClient, IFeatureCommunicationClient, IFeatureGeneralClient, IDisposable
    {
        private readonly string section = "CalbevanServiceDuplex";

        /// <summary> The devices this client connected, by DeviceID </summary>
        private readonly Dictionary<string, ClientRequester> Requesters = new Dictionary<string, ClientRequester>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Replaced by every Init call, so the group and barcode members use the database of the
        /// latest Init in this session. It is null until the first Init.
        /// </summary>
        private CalbevanDbAssistant DbAssistant;

        /// <summary> A delivery report of a message sent through a communication device (for ClientSms, which has no callback channel) </summary>
        public event OnGetDelivery OnGetDelivery;

        #region Devices

        /// <summary>
        /// Looks up the feature host by name and asks its engine for an IPC requester that carries
        /// the device arguments. The requester's messages go to OnDeviceMessage together with the
        /// callback given here, so events reach the client that connected the device.
        /// </summary>
        private ClientRequester Connect(DeviceSettings settings, string featureName, List<object> arguments, object callback)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, section, "Connect", featureName, settings);
            // The returned record is not used. The lookup runs before the feature is fetched, so
            // if it throws, no requester is created.
            Tools.Device.GetUniqueID(settings.DeviceID);
            var feature = FeatureProvider.GetInstance.GetFeature(featureName);
            IIPCPipeLineItem fromTray = null;
            var item = new ClientRequester { feature = feature, settings = settings };
            // The cast expects the engine to return a RequestHandlerItem; any other type throws
            // InvalidCastException before anything is stored.
            item.requester = (RequestHandlerItem)feature.FeatureEngine.AddRequester(ref fromTray, enDataFlowType.ViaIPC, arguments);
            // The handler is subscribed before the entry is stored, so an early message is already
            // routed. The lambda keeps item and callback for the requester's whole lifetime.
            item.requester.OnMessageResive += (sender, e) => OnDeviceMessage(item, callback, e.Message);
            lock (Requesters)
            {
                // Connecting the same DeviceID again, compared ignoring case, disposes the old
                // requester and replaces it. For example, connecting "COM3" and then "com3" leaves
                // only the second.
                if (Requesters.TryGetValue(settings.DeviceID, out var old))
                    old.requester.Dispose();
                Requesters[settings.DeviceID] = item;
            }
            return item;
        }

        private ClientRequester GetRequester(string DeviceID)
        {
            ClientRequester item;
            // A null or empty ID, or one never connected in this session, throws
            // DeviceDidNotExistException. The handshake wait below runs outside the lock, so it
            // does not block other calls.
            lock (Requesters)
                if (string.IsNullOrEmpty(DeviceID) || !Requesters.TryGetValue(DeviceID, out item))
                    throw new DeviceDidNotExistException($"Device '{DeviceID}' did not connect to this service!");

            // the host answers calls once it has the requester's arguments
            for (var wait = 0; !item.requester.HandshakeDone; wait += 50)
            {
                // wait counts the milliseconds slept, and the check comes before each sleep. The
                // exception is thrown when wait reaches 30050, after 601 sleeps of 50 ms, so about
                // 30 seconds plus scheduling delays.
                if (wait > 30000)
                    throw new ServiceOrDeviceDidNotReadyException($"Feature {item.feature.ServiceName} did not ready for device '{DeviceID}'!");
                Thread.Sleep(50);
            }
            return item;
        }

        private ClientRequester GetRequester(Guid UniqueID)
        {
            RecordDeviceID record;
            try
            {
                // The registry's not-found exception is rethrown as UniqueDidNotExistException,
                // with the original as inner exception; other exceptions pass through. The
                // DeviceID found then goes through the handshake wait.
                record = Tools.Device.GetUniqueID(UniqueID);
            }
            catch (RecordDeviceIDDidNotExistOnLocalServiceDatabaseException ex)
            {
                throw new UniqueDidNotExistException($"Unique id '{UniqueID}' did not exist!", ex);
            }
            return GetRequester(record.DeviceID);
        }

        private void Close(string DeviceID)
        {
            // An unknown ID is ignored. Otherwise the requester is disposed under the lock before
            // its entry is removed.
            lock (Requesters)
                if (Requesters.TryGetValue(DeviceID, out var item))
                {
                    item.requester.Dispose();
                    Requesters.Remove(DeviceID);
                }
        }

        /// <summary> Closes every device this client connected, when its session ends </summary>
        public void Dispose()
        {
            List<ClientRequester> items;
            lock (Requesters)
            {
                // The entries are copied and cleared under the lock, then disposed after the lock
                // is released, so the lock is not held during Dispose.
                items = Requesters.Values.ToList();
                Requesters.Clear();
            }
            foreach (var item in items)
                item.requester.Dispose();
        }

        /// <summary> A two-way call: the method's return value </summary>
        private static object Call(ClientRequester item, string method, object argument = null)
        {
            // Blocks until the feature answers. The reply's parameter is unwrapped through three
            // levels, and a missing level gives null. Callers then turn null into false or an
            // empty string through Convert.
            var response = (IIPCMessage<MessageParameterItem<MessageArgumentParameter<object>>>)item.requester.writeMessageToDeviceSync(new IPCMessage<object>(method, 0, argument));
            return response?.Argument?.Item?.Parameter;
        }

        /// <summary> A one-way call: what it gives comes back as events </summary>
        private static void Send(ClientRequester item, string method, object argument = null)
        {
            // Returns without waiting; anything the device produces arrives later through
            // OnDeviceMessage.
            item.requester.writeMessageToDevice(new IPCMessage<object>(method, 0, argument));
        }

        /// <summary> The devices of the accounting database. Without it (none reachable) the client connects its devices by
        /// their settings (ConnectToScale, ConnectToCommunication): the failure is logged and the channel stays open. </summary>
        private static List<T> FromDatabase<T>(Func<IEnumerable<T>> read)
        {
            try
            {
                // ToList forces the whole read inside the try, so errors raised during lazy
                // enumeration are also caught and become an empty list.
                return read().ToList();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                return new List<T>();
            }
        }

        private static MessageParameterItem<T> Item<T>(T item) => new MessageParameterItem<T> { Item = item };

        /// <summary>
        /// Null outside a WCF operation, for example when the service is created in-process.
        /// Connect then stores a null callback, and for that device only delivery reports reach
        /// anyone, through OnGetDelivery.
        /// </summary>
        private static T Callback<T>() where T : class => OperationContext.Current?.GetCallbackChannel<T>();

        private void Check()
        {
            List<ClientRequester> items;
            lock (Requesters)
                items = Requesters.Values.ToList();
            // Fetches each connected device's feature again by service name and returns nothing.
            // If any lookup throws, the exception goes to the caller and the remaining devices are
            // not checked.
            foreach (var item in items)
                FeatureProvider.GetInstance.GetFeature(item.feature.ServiceName);
        }

        #endregion

        #region Device events

        /// <summary> Hands an Event (or an ExceptionResponse) of the device's feature to the client's callback. Features name their
        /// events differently (OnGetWeight, OnGetScaleWeight, ONGETWEIGHT, …), so the name is read by its words. </summary>
        private void OnDeviceMessage(ClientRequester item, object callback, object value)
        {
            try
            {
                // A deserialised message arrives as IPCMessage<object>; any other value is cast to
                // a dictionary. A value of another type throws InvalidCastException, which the
                // catch below logs.
                var message = value as IPCMessage<object> ?? new IPCMessage<object>((Dictionary<string, object>)value); // the tray side's own status events come unserialised
                var argument = Value(message.Argument, "Item") as Dictionary<string, object>;
                string name;
                // An ExceptionResponse becomes the name OnException, and an Event takes the Name
                // it carries. Every other message kind, and any Event without a dictionary Item,
                // is dropped.
                if (message.Message == EnIPCMessageClientAndTray.ExceptionResponse.ToString())
                    name = "OnException";
                else if (message.Message == EnIPCMessageClientAndTray.Event.ToString() && argument != null)
                    name = Convert.ToString(Value(argument, "Name"));
                else
                    return;
                // data is the Items entry when that key exists, even if its value is null;
                // otherwise it is the Item that Value finds. For example, {Name:"OnGetWeight",
                // Item:{Weight:1.25}} gives data {Weight:1.25}.
                var data = argument == null ? null : argument.ContainsKey("Items") ? argument["Items"] : Value(argument, "Item");
                // a value of the scale's EnEvent prints any one of its names (aliases): such an event is read by all the names of its value
                var scaleEvent = callback is IFeatureScaleClientCallback && Enum.IsDefined(typeof(ScaleEvent), name) ? Enum.Parse(typeof(ScaleEvent), name) : null;
                var names = scaleEvent == null ? new[] { name } : Enum.GetNames(typeof(ScaleEvent)).Where(n => Enum.Parse(typeof(ScaleEvent), n).Equals(scaleEvent)).ToArray();
                // Is checks whether a word appears anywhere in any name, ignoring case. Because
                // these are substring tests, the first matching branch wins, and a name that
                // matches no word reaches no callback.
                var Is = (Func<string, bool>)(word => names.Any(n => n.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0));
                var deviceID = item.settings.DeviceID;
                Log.Instance.WriteNew(LogMesssageType.Debug, section, "OnDeviceMessage", deviceID, name);

                if (callback is IFeatureScaleClientCallback scale)
                {
                    // Order matters. "Method" comes before "Weight", "Disconnect" before "Connect"
                    // (which it contains), and "ClearAll" before "ClearMemory". "Deliver" comes
                    // before "Product", so OnDeliveredProductToScale goes to the delivery
                    // callback. The form Value(data, key) ?? data accepts a keyed dictionary or a
                    // bare value: data 12.5 and {Weight:12.5} both give 12.5.
                    if (Is("Exception")) scale.OnScaleException(Convert.ToString(data));
                    else if (Is("Test")) scale.OnScaleTest(Convert.ToString(data));
                    else if (Is("Method")) scale.OnScaleGetMethods(Items(data).Select(m => new MethodInfo((Dictionary<string, object>)m)).ToList());
                    else if (Is("Weight")) scale.OnWeightChange(item.settings.ServiceLocation, deviceID, Convert.ToDouble(Value(data, "Weight") ?? data));
                    else if (Is("Disconnect")) scale.OnScaleDisconnect(deviceID);
                    else if (Is("Connect")) scale.OnScaleConnect(deviceID);
                    else if (Is("ClearAll")) scale.OnClearAllMemory(deviceID);
                    else if (Is("ClearMemory")) scale.OnClearMemoryByNumber(deviceID, Convert.ToInt32(Value(data, "MemoryNumber") ?? data));
                    else if (Is("Blank")) scale.OnGetBlankMemoryNumber(deviceID, Convert.ToInt32(Value(data, "MemoryNumber") ?? data));
                    else if (Is("DateTime")) scale.OnGetDateTime(deviceID, Convert.ToDateTime(Value(data, "DateTime") ?? data));
                    else if (Is("Factor")) scale.OnGetFactor(deviceID, new ScaleFactorBase((Dictionary<string, object>)(Value(data, "Item") ?? data)));
                    else if (Is("Deliver") || Is("Download")) scale.OnDeliveredProductToScale(deviceID, new ScaleProductBase((Dictionary<string, object>)(Value(data, "Item") ?? data)));
                    else if (Is("Product")) scale.OnGetProduct(deviceID, Items(data).Select(p => new ScaleProductBase((Dictionary<string, object>)p)).ToList());
                }
                else if (callback is IFeatureCallerIDClientCallback callerID)
                {
                    var serial = Convert.ToString(Value(data, "SerialNumber"));
                    var line = Convert.ToInt32(Value(data, "DeviceLine") ?? 0);
                    // The call branch comes last and accepts three spellings. Any name containing
                    // Call, Resive or Recive that matched no earlier word is reported as an
                    // incoming call with its PhoneNumber.
                    if (Is("Exception")) callerID.OnCallerIDException(Convert.ToString(data));
                    else if (Is("Test")) callerID.OnCallerIDTest(Convert.ToString(data));
                    else if (Is("Method")) callerID.OnCallerIDGetMethods(Items(data).Select(m => new MethodInfo((Dictionary<string, object>)m)).ToList());
                    else if (Is("Disconnect")) callerID.OnCallerIDDisconnect(deviceID);
                    else if (Is("Connect")) callerID.OnCallerIDConnect(deviceID);
                    else if (Is("Ring")) callerID.OnRingResive(serial, line, Convert.ToInt32(Value(data, "Rings") ?? 0));
                    else if (Is("HookOff") || Is("ResiverOff")) callerID.OnLineHookOff(serial, line);
                    else if (Is("HookOn") || Is("ResiverOn")) callerID.OnLineHookOn(serial, line);
                    else if (Is("SerialNumber")) callerID.OnGetSerialNumber(serial);
                    else if (Is("Devices")) callerID.OnGetDevices(Items(data).Select(Convert.ToString).ToList());
                    else if (Is("Call") || Is("Resive") || Is("Recive")) callerID.OnCallResive(serial, line, Convert.ToString(Value(data, "PhoneNumber")));
                }
                else if (callback is IFeatureCommunicationClientCallback || OnGetDelivery != null)
                {
                    // This branch also runs with no callback channel when an in-process subscriber
                    // listens to OnGetDelivery. In that case every communication?. call is skipped
                    // and only the delivery report is raised.
                    var communication = callback as IFeatureCommunicationClientCallback;
                    // The device is looked up in the registry for every event, before any branch,
                    // so a failure here is logged by the catch for events of any kind.
                    var device = Tools.Device.GetUniqueID(deviceID);
                    // "USSD" is tested before "Delivery" and "Message", so a USSD event whose name
                    // also contains Message goes to the USSD callback.
                    if (Is("Exception")) communication?.OnCommunicationException(Convert.ToString(data));
                    else if (Is("Test")) communication?.OnCommunicationTest(Convert.ToString(data));
                    else if (Is("Method")) communication?.OnCommunicationGetMethods(Items(data).Select(m => new MethodInfo((Dictionary<string, object>)m)).ToList());
                    else if (Is("Disconnect")) communication?.OnCommunicationDisconnect(device);
                    else if (Is("Connect")) communication?.OnCommunicationConnect(device);
                    else if (Is("USSD")) communication?.OnGetUSSDResponse(device, Convert.ToString(Value(data, "Message")), Convert.ToString(Value(data, "Status")));
                    else if (Is("Delivery"))
                    {
                        var phone = Convert.ToString(Value(data, "PhoneNumber"));
                        var reference = Convert.ToInt32(Value(data, "MemoryNumber") ?? 0);
                        var status = Convert.ToBoolean(Value(data, "Status") ?? false);
                        // A missing DeliveryDateTime falls back to the current time. MemoryNumber
                        // becomes the reference that both receivers get.
                        var delivered = Convert.ToDateTime(Value(data, "DeliveryDateTime") ?? DateTime.Now);
                        communication?.OnGetDelivery(device, phone, reference, delivered, status);
                        // The in-process event also carries SendDateTime, which falls back to the
                        // delivery time when absent.
                        OnGetDelivery?.Invoke(device, phone, reference, Convert.ToDateTime(Value(data, "SendDateTime") ?? delivered), delivered, status);
                    }
                    else if (Is("Message"))
                        communication?.OnGetMessage(device, Convert.ToString(Value(data, "PhoneNumber")), Convert.ToInt32(Value(data, "MemoryNumber") ?? 0), Convert.ToInt32(Value(data, "SequenceNumber") ?? 0),
                            Convert.ToString(Value(data, "Message")), Convert.ToDateTime(Value(data, "Timestamp") ?? DateTime.Now), Convert.ToInt32(Value(data, "TotalParts") ?? 1));
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether in decoding or inside a client callback, is logged with the
                // device ID and not rethrown to the requester's event source.
                Log.Instance.WriteNew(ex, item.settings?.DeviceID);
            }
        }

        /// <summary> A member of an event's data: on the data itself, or on the Item it carries </summary>
        private static object Value(object data, string key)
        {
            // Data that is not a dictionary gives null. A key missing at one level is looked for
            // in the nested Item, at any depth: {Item:{Item:{Weight:2}}} gives 2 for "Weight". An
            // outer key wins over a nested one.
            if (!(data is Dictionary<string, object> dictionary))
                return null;
            if (dictionary.TryGetValue(key, out var value))
                return value;
            return dictionary.TryGetValue("Item", out var inner) ? Value(inner, key) : null;
        }

        /// <summary> What an event or a result carries: its list, the one item it holds as a list of one, or a plain value as it is </summary>
        private static IEnumerable<object> Items(object data)
        {
            // {Items:[a,b]} gives a and b, {Item:x} gives x alone, null gives nothing, and a bare
            // string gives one element. Only object[] counts as a list, so any other collection
            // comes back as a single element.
            var items = data is Dictionary<string, object> ? Value(data, "Items") ?? Value(data, "Item") : data;
            return items as object[] ?? (items == null ? new object[0] : new[] { items });
        }

        #endregion

        #region IFeatureGeneralClient

        public Guid GetDeviceUniqueID(string DeviceID, bool CreateOnNew = true)
        {
            return Tools.Device.GetUniqueID(DeviceID, CreateOnNew).UniqueID;
        }

        public RecordDeviceID CreateDeviceUniqueID(string DeviceID)
        {
            return Tools.Device.CreateUniqueID(DeviceID);
        }

        /// <summary>
        /// Always returns true; nothing is checked.
        /// </summary>
        public bool IsGeneralServiceReady()
        {
            return true;
        }

        #endregion

        #region IFeatureScaleClient

        /// <summary>
        /// The feature receives the scale settings as the list that ScaleArguments.ToList produces,
        /// each element typed as object.
        /// </summary>
        private static List<object> ScaleArguments(ScaleSettings settings) =>
            new ScaleArguments { DeviceID = settings.DeviceID, ScaleNumber = settings.ScaleNumber, ConnectionType = settings.ConnectionType, Baudrate = settings.BaudRate, PriceDiv = settings.PriceDiv }
                .ToList().Cast<object>().ToList();

        public void ConnectToScale(string deviceSetting, bool IsNewScale)
        {
            var settings = new ScaleSettings(deviceSetting);
            // Unless IsNewScale is set, a DeviceID already connected is left as it is. With
            // IsNewScale, Connect disposes the old requester and makes a new one.
            lock (Requesters)
                if (!IsNewScale && Requesters.ContainsKey(settings.DeviceID))
                    return;
            // The feature name is "Scale." plus the model; for example, DeviceModel "TozinPos"
            // gives "Scale.TozinPos".
            Connect(settings, "Scale." + settings.DeviceModel, ScaleArguments(settings), Callback<IFeatureScaleClientCallback>());
        }

        public void RefreshSettings(string setting)
        {
            // Passes IsNewScale as true, so the device is always reconnected with the new
            // settings.
            ConnectToScale(setting, true);
        }

        public void InitScale(string connectionString, bool IsNewScale)
        {
            // Each database scale's settings are turned back into text with ToString and parsed
            // again by ConnectToScale. If the read fails, no scale is connected and the session
            // stays open.
            DbAssistant = new CalbevanDbAssistant(connectionString);
            foreach (var settings in FromDatabase(DbAssistant.GetScales))
                ConnectToScale(settings.ToString(), IsNewScale);
        }

        public bool IsScaleReady(string scaleIp)
        {
            // The fake-ready setting short-circuits, so GetRequester is skipped and even an
            // unconnected ID reports true. Otherwise the device is asked after the handshake wait.
            return Settings.Instance.ServiceScale.FakeReadyDevivceReturn || Convert.ToBoolean(Call(GetRequester(scaleIp), "IsDeviceReady"));
        }

        public void ScaleCheck() => Check();
        public void ScaleClose(string DeviceID) => Close(DeviceID);
        /// <summary>
        /// "GetMethods" and "Test" are shared message names. The other members send their own name
        /// through nameof, so renaming one changes the message the device engine receives. Their
        /// results arrive as events.
        /// </summary>
        public void ScaleGetMethods(string DeviceID) => Send(GetRequester(DeviceID), "GetMethods");
        public void ScaleTest(string DeviceID, string parameter) => Send(GetRequester(DeviceID), "Test", Item(parameter));
        public void ClearProducts(string DeviceID) => Send(GetRequester(DeviceID), nameof(ClearProducts));
        public void GetDateTime(string DeviceID) => Send(GetRequester(DeviceID), nameof(GetDateTime));
        public void GetLastFactor(string DeviceID) => Send(GetRequester(DeviceID), nameof(GetLastFactor));
        public void GetUnReadFactors(string DeviceID) => Send(GetRequester(DeviceID), nameof(GetUnReadFactors));
        public void GetFirstBlankMemoryNumber(string DeviceID) => Send(GetRequester(DeviceID), nameof(GetFirstBlankMemoryNumber));
        public void GetScaleWeight(string DeviceID) => Send(GetRequester(DeviceID), nameof(GetScaleWeight));
        public void SetZero(string DeviceID) => Send(GetRequester(DeviceID), nameof(SetZero));
        public void SetTare(string DeviceID) => Send(GetRequester(DeviceID), nameof(SetTare));

        public void RemoveProductByMemoryNumber(string DeviceID, int number) =>
            Send(GetRequester(DeviceID), nameof(RemoveProductByMemoryNumber), Item(new MessageArgumentNetworkScaleMemoryNumber { MacAddress = DeviceID, MemoryNumber = number }));

        public void GetProduct(string DeviceID, int number) =>
            Send(GetRequester(DeviceID), nameof(GetProduct), Item(new MessageArgumentNetworkScaleMemoryNumber { MacAddress = DeviceID, MemoryNumber = number }));

        public void GetFactor(string DeviceID, int number) =>
            Send(GetRequester(DeviceID), nameof(GetFactor), Item(new MessageArgumentNetworkScaleMemoryNumber { MacAddress = DeviceID, MemoryNumber = number }));

        public void GetProducts(string DeviceID, int offset, int limit) =>
            Send(GetRequester(DeviceID), nameof(GetProducts), Item(new MessageArgumentNetworkScaleMemoryNumberSlice { MacAddress = DeviceID, MemoryNumber = offset, Count = limit }));

        public void GetFactorByDate(string DeviceID, int number, string Date) =>
            Send(GetRequester(DeviceID), nameof(GetFactorByDate), Item(new MessageArgumentNetworkScaleMemoryNumberDate { MacAddress = DeviceID, MemoryNumber = number, Date = Date }));

        public void SetDateTime(string DeviceID, string datetime) =>
            Send(GetRequester(DeviceID), nameof(SetDateTime), Item(new MessageArgumentNetworkScaleDateTime { MacAddress = DeviceID, DateTime = Convert.ToDateTime(datetime) }));

        public void SetProduct(string DeviceID, ScaleProductBase product) =>
            Send(GetRequester(DeviceID), nameof(SetProduct), Item(new MessageArgumentNetworkScaleInfoItem<ScaleProductBase> { MacAddress = DeviceID, Item = product }));

        public void SetProducts(string DeviceID, List<ScaleProductBase> scaleProducts)
        {
            // the settings may have the products sent to the scale in parts of this many
            var range = Settings.Instance.ServiceScale.ProductsForSendRange > 0 ? Settings.Instance.ServiceScale.ProductsForSendRange : Math.Max(1, scaleProducts.Count);
            var item = GetRequester(DeviceID);
            for (var i = 0; i < scaleProducts.Count; i += range)
                Send(item, nameof(SetProducts), Item(new MessageArgumentNetworkScaleInfoItems<ScaleProductBase> { MacAddress = DeviceID, Items = scaleProducts.Skip(i).Take(range).ToList() }));
        }

        public void GetFactorByBarcode(string barcode)
        {
            // The barcode is resolved through the latest Init's database into a device, a memory
            // number and a date. The factor itself arrives later as an event.
            var found = DbAssistant.GetBarcodeFromDb(barcode);
            GetFactorByDate(found.DeviceID, found.MemoryFactNumber, found.Date);
        }

        public bool SendProductByScaleGroup(int GroupNo, bool UpdateDatabaseItems)
        {
            var products = DbAssistant.GetProductByScaleGroup(GroupNo);
            // The same product list is used for every scale in the group. Products marked Delete
            // are removed one by one by memory number, and all the others go through SetProducts
            // in batches.
            foreach (var scale in DbAssistant.GetScaleByGroup(GroupNo))
            {
                foreach (var product in products.Where(p => p.action == CalbevanDbAssistant.EnSendAction.Delete))
                    RemoveProductByMemoryNumber(scale.DeviceID, Convert.ToInt32(product.product.MemoryNumber));
                SetProducts(scale.DeviceID, products.Where(p => p.action != CalbevanDbAssistant.EnSendAction.Delete).Select(p => p.product).ToList());
            }
            // The database is updated only after every scale has been sent its products. The
            // method returns true whenever no exception escapes.
            if (UpdateDatabaseItems)
                UpdateDbProductScaleByScaleGroup(GroupNo);
            return true;
        }

        public void UpdateDbProductScaleByScaleGroup(int GroupNo)
        {
            // Writes each product of the group back through the assistant, one call per product.
            foreach (var product in DbAssistant.GetProductByScaleGroup(GroupNo))
                DbAssistant.UpdateDbProduct(GroupNo, product);
        }

        public bool ClearProductByScaleGroup(int GroupNo)
        {
            // If a scale of the group is not connected, GetRequester throws, and the group is not
            // cleared in the database.
            foreach (var scale in DbAssistant.GetScaleByGroup(GroupNo))
                ClearProducts(scale.DeviceID);
            return DbAssistant.ClearItemFromGroup(GroupNo);
        }

        #endregion

        #region IFeatureCallerIDClient

        public void InitCallerID(string connectionString)
        {
            DbAssistant = new CalbevanDbAssistant(connectionString);
            // The callback is taken once, so every device of this database reports to the calling
            // client. There is no already-connected check, so each call reconnects every device.
            var callback = Callback<IFeatureCallerIDClientCallback>();
            foreach (var settings in FromDatabase(DbAssistant.GetCallerIDs))
                Connect(settings, "CallerID." + settings.DeviceModel, new List<object> { settings.DeviceID, settings.ConnectionType.ToString() }, callback);
        }

        public IEnumerable<string> GetDevicesCallerID()
        {
            List<ClientRequester> items;
            lock (Requesters)
                items = Requesters.Values.Where(r => r.feature.ServiceName.StartsWith("CallerID.")).ToList();
            return items.SelectMany(r => Items(Call(GetRequester(r.settings.DeviceID), "GetDevices")).Select(Convert.ToString)).Distinct().ToList();
        }

        public void CallerIDCheck() => Check();
        public void CallerIDClose(string DeviceID) => Close(DeviceID);
        public void CallerIDGetMethods(string DeviceID) => Send(GetRequester(DeviceID), "GetMethods");
        public void CallerIDTest(string DeviceID, string parameter) => Send(GetRequester(DeviceID), "Test", Item(parameter));
        public void GetCalls(string DeviceID, long time) => Send(GetRequester(DeviceID), nameof(GetCalls), Item(time));
        /// <summary>
        /// Sends "GetSerialNumber", not this method's own name.
        /// </summary>
        public void GetSerialNumberCallerID(string DeviceID) => Send(GetRequester(DeviceID), "GetSerialNumber");

        #endregion

        #region IFeatureCommunicationClient

        public void ConnectToCommunication(CommunicationSettings deviceSetting)
        {
            // the feature's arguments: [UniqueID, baud rate, port (the DeviceID)]
            Connect(deviceSetting, "Communication." + deviceSetting.DeviceModel,
                new List<object> { Tools.Device.GetUniqueID(deviceSetting.DeviceID).UniqueID.ToString(), ((int)deviceSetting.BaudRate).ToString(), deviceSetting.DeviceID },
                Callback<IFeatureCommunicationClientCallback>());
        }

        /// <summary> Registers the database with the SMS worker and connects its communication devices </summary>
        public void InitCommunication(string connectionString)
        {
            // The string is registered with the background worker before the devices are
            // connected, so the registration stays even when reading the devices fails.
            BackgroundWorkerEngine.GetInstance.AddConnectionString(connectionString);
            InitCommunicationInternal(connectionString);
        }

        /// <summary> Connects the communication devices of a database; ClientSms calls it in-process </summary>
        public void InitCommunicationInternal(string connectionString)
        {
            DbAssistant = new CalbevanDbAssistant(connectionString);
            foreach (var settings in FromDatabase(DbAssistant.GetCommunications))
                ConnectToCommunication(settings);
        }

        /// <summary>
        /// timeout is 0 unless SendUSSD passes one.
        /// </summary>
        private static MessageParameterItem<MessageArgumentCommunicationMessage> Message(Guid UniqueID, string phone, string message, int timeout = 0) =>
            Item(new MessageArgumentCommunicationMessage { UniqueID = UniqueID, PhoneNumber = phone, Message = message, ResponseTimeout = timeout });

        private static MessageParameterItem<MessageArgumentCommunicationMemoryNumber> Memory(Guid UniqueID, int memoryNumber) =>
            Item(new MessageArgumentCommunicationMemoryNumber { UniqueID = UniqueID, MemoryNumber = memoryNumber });

        public string SendMessage(Guid UniqueID, string phone, string message) =>
            Convert.ToString(Call(GetRequester(UniqueID), nameof(SendMessage), Message(UniqueID, phone, message)));

        /// <summary>
        /// Sends the name "SendMultimediaMessage", spelled differently from this method's name.
        /// </summary>
        public string SendMultiMediaMessage(Guid UniqueID, string phone, string message) =>
            Convert.ToString(Call(GetRequester(UniqueID), "SendMultimediaMessage", Message(UniqueID, phone, message)));

        /// <summary>
        /// A USSD request goes out with an empty phone number.
        /// </summary>
        public string SendUSSD(Guid UniqueID, string message, int timeout) =>
            Convert.ToString(Call(GetRequester(UniqueID), nameof(SendUSSD), Message(UniqueID, "", message, timeout)));

        public IEnumerable<DataMessageItem> ReadMessageFromMemory(Guid UniqueID, int memoryNumber, int timeout) =>
            Items(Call(GetRequester(UniqueID), nameof(ReadMessageFromMemory), Memory(UniqueID, memoryNumber)))
                .Select(m => new System.Web.Script.Serialization.JavaScriptSerializer().ConvertToType<DataMessageItem>(m)).ToList();

        /// <summary>
        /// Asks for memory number -1 with the given timeout.
        /// </summary>
        public IEnumerable<DataMessageItem> GetMessageInbox(Guid UniqueID, int timeout = 10000) => ReadMessageFromMemory(UniqueID, -1, timeout);

        public bool RemoveMessageFromMemory(Guid UniqueID, int memoryNumber, int timeout = 10000) =>
            Convert.ToBoolean(Call(GetRequester(UniqueID), nameof(RemoveMessageFromMemory), Memory(UniqueID, memoryNumber)));

        public bool IsCommunicationReady(Guid UniqueID)
        {
            var item = GetRequester(UniqueID);
            // Unlike IsScaleReady, GetRequester runs before the fake-ready setting is read, so an
            // unknown UniqueID throws even when faking is on. This method also reads
            // Settings.Service, not ServiceScale.
            return Settings.Instance.Service.FakeReadyDevivceReturn || Convert.ToBoolean(Call(item, "IsDeviceReady"));
        }

        public DataCommunicationInfoItem GetCommunicationInfo(Guid UniqueID, params string[] arquments)
        {
            var info = Call(GetRequester(UniqueID), nameof(GetCommunicationInfo), Item(new MessageArgumentDynamicalMethodInfoItems<string> { Items = arquments.ToList() }));
            // The call's reply is mapped onto DataCommunicationInfoItem by matching keys to
            // properties.
            return new System.Web.Script.Serialization.JavaScriptSerializer().ConvertToType<DataCommunicationInfoItem>(info);
        }

        public IEnumerable<object> DynamicalMethod(Guid UniqueID, string Method, params string[] Arguments) =>
            Items(Call(GetRequester(UniqueID), Method, Item(new MessageArgumentDynamicalMethodInfoItems<string> { Items = Arguments.ToList() }))).ToList();

        public void CommunicationCheck() => Check();
        /// <summary>
        /// The UniqueID is looked up directly, so a missing record raises the registry's own
        /// exception, not UniqueDidNotExistException, and closing does not wait for a handshake.
        /// </summary>
        public void CommunicationClose(Guid UniqueID) => Close(Tools.Device.GetUniqueID(UniqueID).DeviceID);
        public void CommunicationGetMethods(Guid UniqueID) => Send(GetRequester(UniqueID), "GetMethods");
        public void CommunicationTest(Guid UniqueID, string parameter) => Send(GetRequester(UniqueID), "Test", Item(parameter));
        public void SelectCommunication(Guid UniqueID, string parameter1) => Send(GetRequester(UniqueID), nameof(SelectCommunication), Item(parameter1));

        #endregion
    }
}
