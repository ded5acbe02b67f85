/*
 * Connects a scale hardware adapter to the feature host's event channel. The constructor
 * subscribes to the adapter's weight, connect and disconnect callbacks. Each callback updates the
 * MAC-keyed ClientList and the IsConnected flag where relevant, then builds a named EnEvent
 * message for the device's MAC and hands it to SendEvent, which logs it and raises OnEvent.
 * Requests arrive the other way as interface methods taking a DeviceBaseInfo. Those that reach the
 * hardware pass the string form of its first unique parameter to the adapter, while the product
 * and factor requests only log. OnMethodBegin lets the host check that the addressed scale is in
 * ClientList before a request runs.
 */
namespace Calbevan.Feature.Scale.Zendalor
{
    using Calbevan.Feature.Base;
    using Calbevan.Feature.Base.Scale;
    using Calbevan.Feature.Base.Scale.Hardware;
    using Calbevan.Feature.Exceptions;
    using Calbevan.Feature.Scale.Define.Storage;
    using Calbevan.Feature.Scale.Zendalor.Requires;
    using Calbevan.Loger;
    using System;
    using System.Net;
    using System.Reflection;
    using MethodInfo = System.Reflection.MethodInfo;
    using System.Threading;
    using System.Windows.Forms;
    using Calbevan.Communication.IPC;
    using Calbevan.Tray.Common.Classes;
    
    /// <summary>
    /// Derives from NativeWindow and implements three feature interfaces. ClientList and
    /// IsConnected are readable from outside but change only through the adapter callbacks.
    /// </summary>
    public class DeviceEngine : NativeWindow, IDeviceEngine, Calbevan.Feature.Base.IFeatureBase,
                                Calbevan.Feature.Base.IFeatureScaleDevice
    {
        /// <summary>
        /// Owns the adapter: it is both the source of device callbacks and the target of every
        /// hardware command below.
        /// </summary>
        Requires.Adapter Adapter;
        /// <summary>
        /// Captures the constructing thread; in this class it is only read for the log entry at the
        /// end of the constructor.
        /// </summary>
        Thread MainCulture;
        ListFactores FactorStorage;
        public event EventHandler<EventArgsOnEvent> OnEvent;

        /// <summary>
        /// Key is the device MAC string and value is its port as text. Entries are added or
        /// refreshed on connect, removed on disconnect, and looked up by CheckScaleExist.
        /// </summary>
        public System.Collections.Generic.Dictionary<object, string> ClientList { get; private set; }
        /// <summary>
        /// A single flag for the whole engine, set by the most recent connect or disconnect of any
        /// device, not tracked per device.
        /// </summary>
        public bool IsConnected { get; private set; }
        readonly string section = "DeviceEngine";

        public DeviceEngine()
        {
            MainCulture = Thread.CurrentThread;

            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Create Device Object");

            ClientList = new System.Collections.Generic.Dictionary<object, string>();
            Adapter = new Requires.Adapter();
            // These subscriptions are made once, so every callback for the engine's lifetime runs
            // through the three handlers below.
            Adapter.OnGetWeight += new OnGetWeightDelegate(Adapter_OnGetWeight);
            Adapter.OnDeviceConnected += new OnDisconnectDeviceDelegate(Device_OnConnectDeviceClient);
            Adapter.OnDeviceDisconnect += new OnConnectDeviceDelegate(Device_OnDisconnectDeviceClient);

            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Done",
                                            "MainThreadID", MainCulture.ManagedThreadId);
        }
        /// <summary>
        /// Wraps the reported weight with the device MAC and sends it as ONGETWEIGHT. Any exception
        /// is logged and swallowed, so it never propagates back into the adapter that raised the
        /// callback.
        /// </summary>
        void Adapter_OnGetWeight(IScaleDevice device, double weight)
        {
            try
            {
                MessageArgumentEventItem<MessageArgumentNetworkScaleWeight> e = new MessageArgumentEventItem<MessageArgumentNetworkScaleWeight>()
                {
                    Name = EnEvent.ONGETWEIGHT.ToString(),
                    Item = new MessageArgumentNetworkScaleWeight() { MacAddress = device.Detail.Mac, Weight = weight }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), e);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        void Device_OnDisconnectDeviceClient(IScaleDevice device)
        {
            try
            {
                IsConnected = false;
                // Dictionary.Remove returns false for a MAC that was never added, so a disconnect
                // for an unknown device still sends ONDISCONNECTED.
                ClientList.Remove(device.Detail.Mac);
                MessageArgumentEventItem<MessageArgumentNetworkScaleInfo> e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.ONDISCONNECTED.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo() { MacAddress = device.Detail.Mac }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), e);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        void Device_OnConnectDeviceClient(IScaleDevice device)
        {
            try
            {
                IsConnected = true;

                // Upsert rather than a plain Add, because Add throws on a duplicate key. A device
                // that reconnects only has its port refreshed.
                if (ClientList.ContainsKey(device.Detail.Mac))
                {
                    ClientList[device.Detail.Mac] = device.Detail.Port.ToString();
                }
                else
                {
                    ClientList.Add(device.Detail.Mac, device.Detail.Port.ToString());
                }

                MessageArgumentEventItem<MessageArgumentNetworkScaleInfo> e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.ONCONNECTED.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo() { MacAddress = device.Detail.Mac }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), e);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }


        /// <summary>
        /// Builds the addressing list that subscribers receive, skipping null parts. One MAC gives
        /// a one-element list, MAC plus name gives two, and two nulls give an empty list.
        /// </summary>
        System.Collections.Generic.List<object> GetUnigueArray(string iP, string scaleName = null)
        {
            System.Collections.Generic.List<object> ret = new System.Collections.Generic.List<object>();
            if (iP != null)
                ret.Add(iP);
            if (scaleName != null)
                ret.Add(scaleName);

            return ret;

        }
        /// <summary>
        /// The argument is wrapped in a MessageParameterItem before raising. With no subscribers
        /// nothing is raised, though the log entry is still written.
        /// </summary>
        void SendEvent(System.Collections.Generic.List<object> UniqueArray, MessageArgument Argument)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SendEvent", string.Join(",", UniqueArray), Argument);
            MessageParameterItem<MessageArgument> MessageParameterItem = new MessageParameterItem<MessageArgument>()
            {
                Item = Argument
            };

            try
            {
                // Exceptions thrown by subscribers are caught and logged here, so a failing
                // listener cannot break the adapter callback or request that called SendEvent.
                if (OnEvent != null)
                    OnEvent(this, new EventArgsOnEvent(UniqueArray, MessageParameterItem));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        System.Net.IPAddress GetIPFromString(string scaleIp)
        {
            try
            {
                var bytes = scaleIp.Split('.');
                System.Net.IPAddress result = new System.Net.IPAddress(new byte[] { System.Convert.ToByte(bytes[0]), System.Convert.ToByte(bytes[1]), System.Convert.ToByte(bytes[2]), System.Convert.ToByte(bytes[3]) });
                return result;
            }
            catch
            {
                throw new ExceptionIPAddressFormatDidntCorrect();
            }
        }
        /// <summary>
        /// An empty parameter list passes without a check. Otherwise the string form of the first
        /// parameter must be a ClientList key, which is a MAC, or ExceptionDeviceDidntExist is
        /// thrown using the first two parameters in its message.
        /// </summary>
        void CheckScaleExist(DeviceBaseInfo owner)
        {

            if (owner.UniqueDeviceParameters.Count == 0)
                return;

            if (ClientList.ContainsKey(owner.UniqueDeviceParameters[0].ToString()))
                return;

            throw new ExceptionDeviceDidntExist(string.Format("Scale with IP '{0}' and name '{1}' didnt exist!"
                                                        , owner.UniqueDeviceParameters[0], owner.UniqueDeviceParameters[1]));

        }

        #region Device Standard

        /// <summary>
        /// Precondition hook run before a request. Because of the `as` cast, an owner that is not a
        /// DeviceBaseInfo reaches CheckScaleExist as null.
        /// </summary>
        public void OnMethodBegin(object owner)
        {
            CheckScaleExist(owner as DeviceBaseInfo);
        }
        public void OnMethodEnd(object owner)
        {
        }

        #endregion

        /// <summary>
        /// Echoes the caller's payload back as a TEST event, addressed with the owner's own unique
        /// parameters instead of a MAC list.
        /// </summary>
        public void Test(object owner, MessageParameterItem<string> e)
        {
            DeviceBaseInfo device = owner as DeviceBaseInfo;

            MessageArgumentEventItem<string> Arguments = new MessageArgumentEventItem<string>()
            {
                Name = EnEvent.TEST.ToString(),
                Item = e.Item
            };

            SendEvent(device.UniqueDeviceParameters, Arguments);

        }
        /// <summary>
        /// Reflection on an interface type returns only the methods declared on IFeatureScaleDevice
        /// itself, not those of interfaces it extends. The alias keeps System.Reflection.MethodInfo
        /// apart from the feature-base MethodInfo that each result is wrapped in.
        /// </summary>
        public void GetMethods(object owner)
        {
            DeviceBaseInfo device = owner as DeviceBaseInfo;
            MethodInfo[] methods = typeof(IFeatureScaleDevice).GetMethods();

            MessageArgumentEventItems<global::Calbevan.Feature.Base.MethodInfo> temp = new MessageArgumentEventItems<global::Calbevan.Feature.Base.MethodInfo>()
            {
                Name = EnEvent.ONGETMETHODS.ToString(),
                Items = new System.Collections.Generic.List<global::Calbevan.Feature.Base.MethodInfo>()
            };

            foreach (MethodInfo item in methods)
            {
                temp.Items.Add(new global::Calbevan.Feature.Base.MethodInfo(item));
            }

            SendEvent(device.UniqueDeviceParameters, temp);
        }
        /// <summary>
        /// This method and the get, remove and set product requests that follow only write a log
        /// entry. They send nothing to the adapter and raise no event.
        /// </summary>
        public void ClearProducts(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "ClearProducts()", "Request Done");
        }

        public void GetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProduct()", e.ToString(), "Request Done");
        }
        public void GetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProduct()", e.ToString(), "Request Done");
        }
        public void RemoveProductByMemoryNumber(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProduct()", e.ToString(), "Request Done");
        }
        public void SetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetProduct()", e.ToString(), "Request Done");
        }
        /// <summary>
        /// Copies each incoming product into an IScaleProduct list. A failure while reading
        /// e.Item.Items, such as a null item container, is rethrown as ExceptionArgumentDidntRight
        /// with the original as its inner exception.
        /// </summary>
        public void SetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetProducts()", e.ToString(), "Request Done");
            System.Collections.Generic.List<IScaleProduct> Products = new System.Collections.Generic.List<IScaleProduct>();

            try
            {
                foreach (ScaleProductBase item in e.Item.Items)
                {
                    Products.Add(item);
                }
            }
            catch (Exception ex)
            {
                throw new ExceptionArgumentDidntRight("Argumnets didnt send in right mode !", ex);
            }
        }
        /// <summary>
        /// Logs the request and reads the scale address, but makes no adapter call and raises no
        /// event.
        /// </summary>
        public void GetFactor(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFactor()", e.ToString(), "Request Done");

            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
        }

        public void GetFactorByDate(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFactor()", e.ToString(), "Request Done");
        }
        /// <summary>
        /// Each date part is sent as unpadded decimal text, so month 3 becomes "3" rather than
        /// "03". Seconds are not passed to the adapter.
        /// </summary>
        public void SetDateTime(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetDateTime()", e.ToString(), "Request Done");
            string scaleIp = owner.UniqueDeviceParameters[0].ToString();

            Adapter.SetRealTimeClock(scaleIp, e.Item.DateTime.Year.ToString(), e.Item.DateTime.Month.ToString(),
                                                    e.Item.DateTime.Day.ToString(), e.Item.DateTime.Hour.ToString(),
                                                     e.Item.DateTime.Minute.ToString());
        }
        public void GetLastFactor(DeviceBaseInfo owner)

        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetLastFactor()", "Request Done");
        }

        public void GetUnReadFactors(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetUnReadFactors()", "Request Done");
        }

        public void GetFirstBlankMemoryNumber(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFirstBlankMemoryNumber()", "Request Done");
        }

        public void GetDateTime(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetDateTime()", "Request Done");
        }

        /// <summary>
        /// Forwards the request to the adapter by address and returns nothing itself; any answer
        /// has to come through the adapter.
        /// </summary>
        public void GetScaleInfo(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetScaleInfo()", "Request Done");

            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
            Adapter.GetScaleInfo(scaleIp);
        }


        /// <summary>
        /// Uses a direct cast, so a non-DeviceBaseInfo owner throws InvalidCastException rather
        /// than null. Scale number and baud rate are parsed from the unique parameters through
        /// ScaleArguments and converted to int, and a non-numeric value throws.
        /// </summary>
        public void Connect(object owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Connect()", "Request Done");

            ScaleArguments args = new ScaleArguments(((DeviceBaseInfo)owner).UniqueDeviceParameters);
            Adapter.ConnectToScale(Convert.ToInt32(args.ScaleNumber), Convert.ToInt32(args.Baudrate));
        }
        /// <summary>
        /// Hands the inner IScaleDetail (e.Item.Item) to the adapter for the scale addressed by the
        /// first unique parameter.
        /// </summary>
        public void SetConfigs(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetConfigs()", e.ToString(), "Request Done");

            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
            Adapter.SetConfig(scaleIp, e.Item.Item);
        }

        /// <summary>
        /// SetZero, SetCalibration and SetTare share one pattern: log, take the first unique
        /// parameter as the address, and issue one adapter command.
        /// </summary>
        public void SetZero(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetZero()", "Request Done");

            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
            Adapter.SetZero(scaleIp);
        }
        public void SetCalibration(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetCalibration()", "Request Done");

            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
            Adapter.SetCalibration(scaleIp);
        }

        /// <summary>
        /// Left empty, so a weight request produces no reply here. Weights reach subscribers only
        /// through the ONGETWEIGHT callback path.
        /// </summary>
        public void GetScaleWeight(DeviceBaseInfo owner)
        {
        }

        public void SetTare(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetTare()", "Request Done");

            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
            Adapter.SetTare(scaleIp);
        }
        /// <summary>
        /// Unlike the other requests, this one returns the adapter's answer directly to the caller
        /// instead of through an event.
        /// </summary>
        public bool IsDeviceReady(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetTare()", "Request Done");

            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
            return Adapter.IsDeviceReady(scaleIp);
        }

    }


}
