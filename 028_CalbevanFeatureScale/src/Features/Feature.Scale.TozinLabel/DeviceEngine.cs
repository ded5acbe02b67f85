/*
 * Connects the IPC feature layer to a networked scale through an Adapter, in both directions.
 * Request methods take a DeviceBaseInfo owner and pass the first entry of its
 * UniqueDeviceParameters, as a string, to the Adapter as the scale address. Replies arrive
 * separately as Adapter events: each Calmenia_ handler wraps the payload with the device Mac in a
 * named MessageArgumentEventItem and raises OnEvent through SendEvent, aimed at a target list
 * built from that Mac. ClientList is the shared state: the connect handler adds or updates a
 * device, the disconnect handler removes it, and OnMethodBegin refuses requests for scales not
 * listed there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Calbevan.Communication;
using Calbevan.Common;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Exceptions;
using Calbevan.Feature.Scale;
using Calbevan.Feature.Scale.TozinLabel.Requires;
using Calbevan.Loger;
using Calbevan.Tray.Common.Classes;
using MethodInfo = Calbevan.Feature.Base.MethodInfo;

namespace Calbevan.Feature.Scale.TozinLabel
{
    /// <summary>
    /// Request methods return before the scale answers, except IsDeviceReady; any data from the
    /// scale comes back as an OnEvent raised by a handler below.
    /// </summary>
    public class DeviceEngine : NativeWindow, IDeviceEngine
    {
        /// <summary>
        /// Keys are device Mac strings and values are the port as text. Both are written only by
        /// the connect and disconnect handlers.
        /// </summary>
        public Dictionary<object, string> ClientList { get; private set; }
        private readonly string section = "DeviceEngine";
        /// <summary>
        /// Single Adapter per engine; every request method and every subscribed handler goes
        /// through this instance.
        /// </summary>
        private Adapter Adapter;
        /// <summary>
        /// Raised by SendEvent with the target list and the wrapped message; listeners decide where
        /// the message is delivered.
        /// </summary>
        public event EventHandler<EventArgsOnEvent> OnEvent;
        /// <summary>
        /// Holds the thread that constructed the engine; in the shown code it is only used to log
        /// that thread's id.
        /// </summary>
        Thread MainCulture;
        /// <summary>
        /// ClientList is created before any Adapter event is subscribed, so a handler that runs
        /// early still finds the dictionary in place.
        /// </summary>
        public DeviceEngine()
        {
            MainCulture = Thread.CurrentThread;
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Create calmenia Object");
            this.ClientList = new Dictionary<object, string>();
            this.Adapter = new Adapter();
            // Each subscription routes one kind of Adapter callback to a handler that converts it
            // into an OnEvent message; a callback without a subscribed handler here produces no
            // message.
            this.Adapter.OnClearAllMemory += Calmenia_OnClearAllMemory;
            this.Adapter.OnClearMemoryByNumber += Calmenia_OnClearMemoryByNumber;
            this.Adapter.OnDeviceConnected += Calmenia_OnConnectCalmeniaClient;
            this.Adapter.OnDeliveredProductToDevice += Calmenia_OnDeliveredProductToDeviceClient;
            this.Adapter.OnDeviceDisconnect += Calmenia_OnDisconnectCalmeniaClient;
            this.Adapter.OnGetBlankMemoryNumber += Calmenia_OnGetBlankMemoryNumber;
            this.Adapter.OnGetDateTime += Calmenia_OnGetDateTime;
            this.Adapter.OnGetFactorFromScale += Calmenia_OnGetFactorFromScale;
            this.Adapter.OnGetOneProductFromScale += Calmenia_OnGetOneProductFromScale;
            this.Adapter.OnGetProductFromScale += Calmenia_OnGetProductFromScale;
            this.Adapter.OnDeviceInfo += Calmenia_OnDeviceInfo;
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Done","MainThreadID",MainCulture.ManagedThreadId);

        }
        #region "Events Of calmenia"

        /// <summary>
        /// Forwards a batch of products read from the scale as an OnGetProducts event. Like every
        /// handler here, it catches and logs any exception, so a bad payload never propagates back
        /// into the Adapter.
        /// </summary>
        void Calmenia_OnGetProductFromScale(IScaleDevice device, List<IScaleProduct> productList)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItems<IScaleProduct>>()
                {
                    Name = EnEvent.OnGetProducts.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItems<IScaleProduct>()
                    {
                        MacAddress = device.Detail.Mac,
                        Items = productList
                    }
                };
                // Handlers pass only the Mac, so the target list always has exactly one element.
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);

            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// Forwards a single product read from the scale as an OnGetProduct event, tagged with the
        /// device Mac.
        /// </summary>
        void Calmenia_OnGetOneProductFromScale(IScaleDevice device, IScaleProduct product)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<IScaleProduct>>()
                {
                    Name = EnEvent.OnGetProduct.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleInfoItem<IScaleProduct>
                        {
                            MacAddress = device.Detail.Mac,
                            Item = product
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// The factor is cast to ScaleFactorBase for the message; if the Adapter supplies some
        /// other IScaleFactor, the InvalidCastException is caught and logged and no event is sent.
        /// </summary>
        void Calmenia_OnGetFactorFromScale(IScaleDevice device, IScaleFactor factor)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>>()
                {
                    Name = EnEvent.OnGetFactor.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>
                        {
                            MacAddress = device.Detail.Mac,
                            Item = (ScaleFactorBase)factor
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// Sends the device's own Detail object as the payload of OnGetScaleInfo, with the Mac
        /// repeated at the message level.
        /// </summary>
        void Calmenia_OnDeviceInfo(IScaleDevice device)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>>()
                {
                    Name = EnEvent.OnGetScaleInfo.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleInfoItem<IScaleDetail>
                        {
                            MacAddress = device.Detail.Mac,
                            Item = device.Detail
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// The scale's date-time text is converted by ScaleDateTime.GetDateTime before sending; if
        /// that conversion throws, the error is logged and no OnGetDateTime event goes out.
        /// </summary>
        void Calmenia_OnGetDateTime(IScaleDevice device, string dateTime)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleDateTime>()
                {
                    Name = EnEvent.OnGetDateTime.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleDateTime
                        {
                            MacAddress = device.Detail.Mac,
                            DateTime = ScaleDateTime.GetDateTime(dateTime)
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// The memory number arrives as text and is parsed to int: "12" becomes 12, while an empty,
        /// null or non-numeric string throws, is logged, and no event is sent.
        /// </summary>
        void Calmenia_OnGetBlankMemoryNumber(IScaleDevice device, string blankMemoryNumber)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleMemoryNumber>()
                {
                    Name = EnEvent.OnGetBlankMemoryNumber.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleMemoryNumber
                        {
                            MacAddress = device.Detail.Mac,
                            MemoryNumber = int.Parse(blankMemoryNumber)
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// Removing the Mac first means that later requests for this scale fail CheckScaleExist
        /// until it connects again.
        /// </summary>
        void Calmenia_OnDisconnectCalmeniaClient(IScaleDevice device)
        {
            try
            {
                // Dictionary.Remove returns false for a missing key instead of throwing, so a
                // repeated disconnect still sends the event.
                ClientList.Remove(device.Detail.Mac);
              

                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.OnScaleDisconnect.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleInfo
                        {
                            MacAddress = device.Detail.Mac,
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// The product is cast to ScaleProductBase for the message; a different IScaleProduct
        /// implementation throws here and is only logged.
        /// </summary>
        void Calmenia_OnDeliveredProductToDeviceClient(IScaleDevice device, IScaleProduct product)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>>()
                {
                    Name = EnEvent.OnDeliveredProductToScale.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleInfoItem<ScaleProductBase>
                        {
                            MacAddress = device.Detail.Mac,
                            Item = (ScaleProductBase)product
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }



        /// <summary>
        /// Records the device's IP and Mac, stores its port in ClientList and announces
        /// OnScaleConnect; the same path serves a first connect and a reconnect.
        /// </summary>
        void Calmenia_OnConnectCalmeniaClient(IScaleDevice device)
        {
            try
            {
                // The IP-to-Mac registration is wrapped separately and its failures are ignored,
                // so a problem there cannot stop the device from being added to ClientList.
                try
                {
                    Common.NetworkTools.IPs.Instance.CreateUniqueRecordAndSet(device.Detail.IP.ToString(), device.Detail.Mac);
                }
                catch
                {
                }
                // Add would throw on an existing key, so a reconnecting device only has its port
                // value updated.
                if (ClientList.ContainsKey(device.Detail.Mac))
                {
                    ClientList[device.Detail.Mac] = device.Detail.Port.ToString();
                }
                else
                {
                    ClientList.Add(device.Detail.Mac, device.Detail.Port.ToString());
                }
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.OnScaleConnect.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleInfo
                        {
                            MacAddress = device.Detail.Mac
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// Parses the cleared memory number the same way as the blank-memory handler; a non-numeric
        /// value is logged and produces no event.
        /// </summary>
        void Calmenia_OnClearMemoryByNumber(IScaleDevice device, string memoryNumber)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleMemoryNumber>()
                {
                    Name = EnEvent.OnClearMemoryByNumber.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleMemoryNumber
                        {
                            MacAddress = device.Detail.Mac,
                            MemoryNumber = int.Parse(memoryNumber)
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// Carries only the Mac, because clearing all memory has no further payload.
        /// </summary>
        void Calmenia_OnClearAllMemory(IScaleDevice device)
        {
            try
            {
                var e = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.OnClearAllMemory.ToString(),
                    Item =
                        new MessageArgumentNetworkScaleInfo
                        {
                            MacAddress = device.Detail.Mac,
                        }
                };
                var unigueArray = GetUnigueArray(device.Detail.Mac);
                SendEvent(unigueArray, e);
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }
        #endregion

        /// <summary>
        /// Builds the OnEvent target list from whichever arguments are non-null, in order: (mac)
        /// gives [mac], (null, name) gives [name], and (null, null) gives an empty list.
        /// </summary>
        List<object> GetUnigueArray(string iP, string scaleName = null)
        {
            List<object> UniqueArray = new List<object>();
            if (iP != null)
            {
                UniqueArray.Add(iP);
            }
            if (scaleName != null)
            {
                UniqueArray.Add(scaleName);
            }
            return UniqueArray;
        }

        /// <summary>
        /// The target list and the argument are logged before dispatch, so each outgoing event
        /// leaves a log entry even when nobody is subscribed.
        /// </summary>
        void SendEvent(List<object> UniqueArray, MessageArgument Argument)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SendEvent", string.Join(",", UniqueArray), Argument);
            var p = new MessageParameterItem<MessageArgument>();
            p.Item = Argument;
            try
            {
                // The null-conditional call skips dispatch when OnEvent has no subscribers; an
                // exception thrown by a subscriber is logged here and not passed back to the
                // handler.
                OnEvent?.Invoke(this, new EventArgsOnEvent(UniqueArray, p));
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }
        IPAddress GetIPFromString(string scaleIp)
        {
            try
            {
                string[] ip = scaleIp.Split('.');
                var address =
                    new IPAddress(new byte[]
				{
                    Convert.ToByte(ip[0]),
                    Convert.ToByte(ip[1]),
                    Convert.ToByte(ip[2]),
                    Convert.ToByte(ip[3])
				});
                return address;
            }
            catch
            {
                throw new ExceptionIPAddressFormatDidntCorrect();
            }
        }

        /// <summary>
        /// An owner with no unique parameters passes unchecked; otherwise the first parameter's
        /// text must be a key of ClientList.
        /// </summary>
        void CheckScaleExist(DeviceBaseInfo owner)
        {
            if (owner.UniqueDeviceParameters.Count == 0)
            {
                return;
            }
            if (this.ClientList.ContainsKey(owner.UniqueDeviceParameters[0].ToString()))
            {
                return;
            }
            // The message lists every key currently in ClientList to show which devices are
            // connected at the moment of failure.
            throw new ExceptionDeviceDidntExist(string.Format("Scale with IP '{0}' and name '{1}' didnt exist! devices = ({2})",
                owner.UniqueDeviceParameters[0],
                owner.UniqueDeviceParameters[1], string.Join(",", ClientList.Keys)));
        }

        /// <summary>
        /// The owner is cast with as, so the check is applied to the same DeviceBaseInfo that the
        /// request methods later read.
        /// </summary>
        public void OnMethodBegin(object owner)
        {
            CheckScaleExist(owner as DeviceBaseInfo);
        }

        public void OnMethodEnd(object owner)
        {
        }

        /// <summary>
        /// Echoes the request's string back as an OnTest event, targeted at the owner's own unique
        /// parameters instead of a list built from a Mac.
        /// </summary>
        public void Test(object owner, MessageParameterItem<string> e)
        {
            var o = owner as DeviceBaseInfo;
            var a = new MessageArgumentEventItem<string>()
            {
                Name = EnEvent.OnTest.ToString(),
                Item = e.Item
            };
            SendEvent(o.UniqueDeviceParameters, a);
        }

        /// <summary>
        /// Reports the callable feature surface: reflection on the IFeatureScaleDevice interface
        /// yields its public methods, each wrapped in the feature's own MethodInfo type from the
        /// alias at the top.
        /// </summary>
        public void GetMethods(object owner)
        {
            var o = owner as DeviceBaseInfo;
            // GetMethods on an interface type returns only members declared on that interface, not
            // those of interfaces it extends.
            System.Reflection.MethodInfo[] methodInfos = typeof(IFeatureScaleDevice).GetMethods();
            var a = new MessageArgumentEventItems<MethodInfo>()
            {
                Name = EnEvent.OnGetMethods.ToString(),
                Items = new List<MethodInfo>()
            };
            foreach (System.Reflection.MethodInfo item in methodInfos)
            {
                a.Items.Add(new MethodInfo(item));
            }
            SendEvent(o.UniqueDeviceParameters, a);
        }

        /// <summary>
        /// Clears the whole product memory of the scale addressed by the first unique parameter;
        /// the Adapter reports completion through its clear-all event, if at all.
        /// </summary>
        public void ClearProducts(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "ClearProducts()", "Request Done");
            this.Adapter.ClearAllProductFromMemory(owner.UniqueDeviceParameters[0].ToString());
        }

        /// <summary>
        /// The memory number is sent to the Adapter as text, so memory 5 travels as "5".
        /// </summary>
        public void GetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProduct()",e.ToString(), "Request Done");
            this.Adapter.GetProductByMemoryNumber(
                owner.UniqueDeviceParameters[0].ToString(),
                e.Item.MemoryNumber.ToString());
        }

        /// <summary>
        /// Requests a slice of products starting at MemoryNumber with Count entries, both passed as
        /// text.
        /// </summary>
        public void GetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProducts()", e.ToString(), "Request Done");
            this.Adapter.GetProductListFromScale(owner.UniqueDeviceParameters[0].ToString(),
                e.Item.MemoryNumber.ToString(),
                e.Item.Count.ToString());
        }

        /// <summary>
        /// Asks the Adapter to clear a single memory slot on the scale, identified by the request's
        /// memory number.
        /// </summary>
        public void RemoveProductByMemoryNumber(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "RemoveProductByMemoryNumber()",e.ToString(), "Request Done");
            this.Adapter.ClearProductFromScaleByMemoryNumber(
                owner.UniqueDeviceParameters[0].ToString(),
                e.Item.MemoryNumber.ToString());
        }

        /// <summary>
        /// Wraps the single product in a one-element list so it uses the same Adapter call as
        /// SetProducts.
        /// </summary>
        public void SetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetProduct()", e.ToString(), "Request Done");
            this.Adapter.SendProductListToScale(owner.UniqueDeviceParameters[0].ToString(),(new IScaleProduct[] { e.Item.Item }).ToList());
        }

        /// <summary>
        /// Copies the items into a List&lt;IScaleProduct&gt; because a list of ScaleProductBase
        /// cannot be passed where a list of the interface type is expected.
        /// </summary>
        public void SetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetProducts()", e.ToString(), "Request Done");
            var products = new List<IScaleProduct>();

            // A null item list throws during the copy and is rethrown as
            // ExceptionArgumentDidntRight, so nothing is sent to the scale.
            try
            {
                foreach (var item in e.Item.Items)
                {
                    products.Add(item);
                }
            }
            catch (Exception exception)
            {
                throw new ExceptionArgumentDidntRight("Argumnets didnt send in right mode !", exception);
            }
            
            this.Adapter.SendProductListToScale(owner.UniqueDeviceParameters[0].ToString(), products);
        }

        /// <summary>
        /// Looks up one factor by memory number on the scale addressed by the first unique
        /// parameter.
        /// </summary>
        public void GetFactor(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFactor()",e.ToString(), "Request Done");
            string scaleIP = owner.UniqueDeviceParameters[0].ToString();
            this.Adapter.GetFactor(scaleIP, e.Item.MemoryNumber.ToString());
        }

        /// <summary>
        /// Uses the Adapter's GetFactor overload that also takes the date from the request.
        /// </summary>
        public void GetFactorByDate(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFactorByDate()",e.ToString(), "Request Done");
            string scaleIP = owner.UniqueDeviceParameters[0].ToString();
            this.Adapter.GetFactor(scaleIP, e.Item.MemoryNumber.ToString(), e.Item.Date);
        }

        /// <summary>
        /// Seconds are not sent; only year, month, day, hour and minute reach the scale.
        /// </summary>
        public void SetDateTime(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetDateTime()",e.ToString(), "Request Done");
            // Each part is converted with int.ToString and so is not zero-padded: month 3 goes out
            // as "3" and minute 7 as "7".
            this.Adapter.SetRealTimeClock(
                owner.UniqueDeviceParameters[0].ToString(),
                e.Item.DateTime.Year.ToString(),
                e.Item.DateTime.Month.ToString(),
                e.Item.DateTime.Day.ToString(),
                e.Item.DateTime.Hour.ToString(),
                e.Item.DateTime.Minute.ToString());
        }

        /// <summary>
        /// Requests the most recent factor stored on the scale.
        /// </summary>
        public void GetLastFactor(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetLastFactor()", "Request Done");
            this.Adapter.GetLastFactor(owner.UniqueDeviceParameters[0].ToString());
        }

        /// <summary>
        /// Requests the factors the scale still marks as unread.
        /// </summary>
        public void GetUnReadFactors(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetUnReadFactors()", "Request Done");
            this.Adapter.GetUnReadFactorsFromScale(owner.UniqueDeviceParameters[0].ToString());
        }

        /// <summary>
        /// The search starts from the fixed value "0" given as the Adapter's second argument.
        /// </summary>
        public void GetFirstBlankMemoryNumber(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFirstBlankMemoryNumber()", "Request Done");
            this.Adapter.FindFirstBlankMemoryNumber(owner.UniqueDeviceParameters[0].ToString(), "0");
        }

        /// <summary>
        /// The scale's reply comes back through the date-time handler, which parses the returned
        /// text.
        /// </summary>
        public void GetDateTime(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetDateTime()", "Request Done");
            this.Adapter.GetDateTime(owner.UniqueDeviceParameters[0].ToString());
        }

        /// <summary>
        /// The reply arrives as an OnGetScaleInfo event carrying the device Detail.
        /// </summary>
        public void GetScaleInfo(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetScaleInfo()", "Request Done");
            this.Adapter.GetScaleInfo(owner.UniqueDeviceParameters[0].ToString());
        }

        /// <summary>
        /// Builds ScaleArguments from the owner's unique parameters and connects to its DeviceID.
        /// ClientList is not touched here; only the connect handler adds the device.
        /// </summary>
        public void Connect(object owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Connect()", "Request Done");
            ScaleArguments s =
                new ScaleArguments((owner as DeviceBaseInfo).UniqueDeviceParameters);
            // The port is fixed at 33581 for every connection made by this engine.
            this.Adapter.ConnectToScale(s.DeviceID, 33581);
        }

        /// <summary>
        /// Passes the detail object from the request unchanged to the Adapter together with the
        /// scale address.
        /// </summary>
        public void SetConfigs(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetConfigs()", e.ToString(), "Request Done");
            var IP = owner.UniqueDeviceParameters[0].ToString();
            this.Adapter.SetConfig(IP, e.Item.Item);
        }

        /// <summary>
        /// Zeroing is not available through this engine; callers always receive
        /// NotSupportedException.
        /// </summary>
        public void SetZero(DeviceBaseInfo owner)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Calibration likewise always throws NotSupportedException.
        /// </summary>
        public void SetCalibration(DeviceBaseInfo owner)
        {
            throw new NotSupportedException();
        }

        public void GetScaleWeight(DeviceBaseInfo owner)
        {
        }

        /// <summary>
        /// Sends a tare command to the scale addressed by the first unique parameter.
        /// </summary>
        public void SetTare(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetTare()", "Request Done");
            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
            this.Adapter.SetTare(scaleIp);
        }

        /// <summary>
        /// Unlike the other requests, this returns the Adapter's answer directly instead of waiting
        /// for an event.
        /// </summary>
        public bool IsDeviceReady(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetTare()", "Request Done");
            string scaleIp = owner.UniqueDeviceParameters[0].ToString();
            return this.Adapter.IsDeviceReady(scaleIp);
        }
    }
}
