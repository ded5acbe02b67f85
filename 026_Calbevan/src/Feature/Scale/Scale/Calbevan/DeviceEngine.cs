/*
 * Bridges incoming scale requests and a scale adapter, and sends the adapter's replies back out as
 * events. Each public request method takes a `DeviceBaseInfo`, uses `UniqueDeviceParameters[0]` as
 * a string device key and forwards the call to the single `Adapter`. Replies arrive later through
 * the adapter's events. The handlers wrap each reply in a `MessageArgumentEventItem` named after
 * an `EnEvent` value, target it at the device's MAC and raise `OnEvent` through `SendEvent`.
 * `ClientList` maps each connected MAC to its port text. The connect and disconnect handlers keep
 * it current, and `OnMethodBegin` checks it before a request runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Exceptions;
using Calbevan.Feature.Scale.Calbevan.Requires;
using Calbevan.Loger;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Classes;

namespace Calbevan.Feature.Scale.Calbevan
{
    /// <summary>
    /// Implements the scale feature interfaces by pairing fire-and-forget request methods with
    /// adapter event handlers, which are the only source of `OnEvent` messages apart from `Test`
    /// and `GetMethods`.
    /// </summary>
    public class DeviceEngine : NativeWindow, IDeviceEngine, IFeatureBase, IFeatureScaleDevice
    {
        /// <summary>
        /// Raised by `SendEvent` with the list of target keys and the wrapped message. The handlers
        /// below pass a one-element list holding the device MAC.
        /// </summary>
        public event EventHandler<EventArgsOnEvent> OnEvent;

        /// <summary>
        /// Keys are MAC strings stored as `object`, and values are the port's `ToString()` text.
        /// `CheckScaleExist` looks keys up with the string from `UniqueDeviceParameters[0]`, so the
        /// request key must match the MAC reported at connect.
        /// </summary>
        public Dictionary<object, string> ClientList { get; private set; }
        readonly string section = "DeviceEngine";

        /// <summary>
        /// Created once in the constructor and shared by every request method. `SetProduct` also
        /// uses it as a lock object.
        /// </summary>
        Requires.Adapter Adapter;

        /// <summary>
        /// Holds the thread that ran the constructor; its managed id is written to the debug log
        /// when construction finishes.
        /// </summary>
        Thread MainCulture;

        public DeviceEngine()
        {
            MainCulture = Thread.CurrentThread;
            Log.Instance.WriteNew(LogMesssageType.Debug, "InitScale", "Create calmenia Object");
            ClientList = new Dictionary<object, string>();

            // Handlers are attached right after the adapter is created and before any request can
            // reach it, so replies to the first request are not lost.
            Adapter = new Adapter();
            Adapter.OnClearAllMemory += Calmenia_OnClearAllMemory;
            Adapter.OnClearMemoryByNumber += Calmenia_OnClearMemoryByNumber;
            Adapter.OnDeviceConnected += Calmenia_OnConnectCalmeniaClient;
            Adapter.OnDeliveredProductToDevice += Calmenia_OnDeliveredProductToDeviceClient;
            Adapter.OnDeviceDisconnect += Calmenia_OnDisconnectCalmeniaClient;
            Adapter.OnGetBlankMemoryNumber += Calmenia_OnGetBlankMemoryNumber;
            Adapter.OnGetDateTime += Calmenia_OnGetDateTime;
            Adapter.OnGetFactorFromScale += Calmenia_OnGetFactorFromScale;
            Adapter.OnGetOneProductFromScale += Calmenia_OnGetOneProductFromScale;
            Adapter.OnGetProductFromScale += Calmenia_OnGetProductFromScale;
            Adapter.OnGetWeight += Adapter_OnGetWeight;

            Log.Instance.WriteNew(LogMesssageType.Debug, "InitScale", "Done", "MainThreadID", MainCulture.ManagedThreadId);
        }

        /// <summary>
        /// Relays a weight reading from a device as a `GetWeight` event carrying the MAC and the
        /// value unchanged.
        /// </summary>
        private void Adapter_OnGetWeight(Feature.Base.Scale.Hardware.IScaleDevice device, double weight)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleWeight>
                {
                    Name = EnEvent.GetWeight.ToString(),
                    Item = new MessageArgumentNetworkScaleWeight
                    {
                        MacAddress = device.Detail.Mac,
                        Weight = weight
                    }
                };

                // With only a MAC supplied, `GetUnigueArray` yields a one-element list, so the
                // event targets just that device.
                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Relays a product list read from a device as a `GetProducts` event. The list instance is
        /// placed in the message as received.
        /// </summary>
        private void Calmenia_OnGetProductFromScale(IScaleDevice device, List<IScaleProduct> productList)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItems<IScaleProduct>>
                {
                    Name  = EnEvent.GetProducts.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItems<IScaleProduct>
                    {
                        MacAddress = device.Detail.Mac,
                        Items = productList
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Relays a single product read by memory number as a `GetProduct` event.
        /// </summary>
        private void Calmenia_OnGetOneProductFromScale(IScaleDevice device, IScaleProduct product)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<IScaleProduct>>
                {
                    Name  = EnEvent.GetProduct.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<IScaleProduct>
                    {
                        MacAddress = device.Detail.Mac,
                        Item = product
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Relays a factor read from a device as a `GetFactor` event.
        /// </summary>
        private void Calmenia_OnGetFactorFromScale(IScaleDevice device, IScaleFactor factor)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>>
                {
                    Name = EnEvent.GetFactor.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>
                    {
                        MacAddress = device.Detail.Mac,
                        Item = (ScaleFactorBase)factor,
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Turns the device's date-time text into a typed value before it is sent as a
        /// `GetDateTime` event.
        /// </summary>
        private void Calmenia_OnGetDateTime(IScaleDevice device, string dateTime)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleDateTime>
                {
                    Name = EnEvent.GetDateTime.ToString(),
                    Item = new MessageArgumentNetworkScaleDateTime
                    {
                        MacAddress = device.Detail.Mac,
                        DateTime = ScaleDateTime.GetDateTime(dateTime)
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Reports the first empty memory slot, answering `GetFirstBlankMemoryNumber`.
        /// </summary>
        private void Calmenia_OnGetBlankMemoryNumber(IScaleDevice device, string blankMemoryNumber)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleMemoryNumber>
                {
                    Name = EnEvent.GetFirstBlankMemoryNumber.ToString(),
                    Item = new MessageArgumentNetworkScaleMemoryNumber
                    {
                        MacAddress = device.Detail.Mac,
                        MemoryNumber = int.Parse(blankMemoryNumber)
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Drops the device from `ClientList` and announces `Disconnect`. After this,
        /// `CheckScaleExist` rejects requests for that MAC until it connects again.
        /// </summary>
        private void Calmenia_OnDisconnectCalmeniaClient(IScaleDevice device)
        {
            try
            {
                // `Dictionary.Remove` returns false for an unknown key instead of throwing, so the
                // `Disconnect` event is still sent for a device that was never listed.
                ClientList.Remove(device.Detail.Mac);
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>
                {
                    Name = EnEvent.Disconnect.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo
                    {
                        MacAddress = device.Detail.Mac
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Confirms that a product was written to a device, sent as a `SetProduct` event. The cast
        /// to `ScaleProductBase` fails the same way as the factor cast above.
        /// </summary>
        private void Calmenia_OnDeliveredProductToDeviceClient(IScaleDevice device, IScaleProduct product)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>>
                {
                    Name = EnEvent.SetProduct.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleProductBase>
                    {
                        MacAddress = device.Detail.Mac,
                        Item = (ScaleProductBase)product
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Registers or refreshes a device in `ClientList` and announces `Connect`. This is the
        /// only place entries are added, so requests for a device succeed only after this has run
        /// for its MAC.
        /// </summary>
        private void Calmenia_OnConnectCalmeniaClient(IScaleDevice device)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Trace, "Calmenia_OnConnectCalmeniaClient", device.Detail);

                // The MAC is the dictionary key, so an empty or null value is rejected before
                // `ClientList` is touched. The exception is caught below, and no `Connect` event
                // goes out.
                if (string.IsNullOrEmpty(device.Detail.Mac))
                {
                    throw new Exception("UniqueID(mac) is null or empty value=" + device.Detail.Mac);
                }
                // A repeated connect for the same MAC only replaces the stored port. Calling `Add`
                // again would throw on the duplicate key.
                if (ClientList.ContainsKey(device.Detail.Mac))
                {
                    ClientList[device.Detail.Mac] = device.Detail.Port.ToString();
                }
                else
                {
                    ClientList.Add(device.Detail.Mac, device.Detail.Port.ToString());
                }

                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>
                {
                    Name = EnEvent.Connect.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo
                    {
                        MacAddress = device.Detail.Mac
                    }
                };

                Log.Instance.WriteNew(LogMesssageType.Trace, "Calmenia_OnConnectCalmeniaClient", "argument", arg);
                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Confirms that one memory slot was cleared. The slot text is parsed with `int.Parse` and
        /// follows the same failure rules as the blank-slot handler.
        /// </summary>
        private void Calmenia_OnClearMemoryByNumber(IScaleDevice device, string memoryNumber)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleMemoryNumber>
                {
                    Name = EnEvent.ClearProductByMemoryNumber.ToString(),
                    Item = new MessageArgumentNetworkScaleMemoryNumber
                    {
                        MacAddress = device.Detail.Mac,
                        MemoryNumber = int.Parse(memoryNumber)
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Confirms that all product memory on the device was cleared.
        /// </summary>
        private void Calmenia_OnClearAllMemory(IScaleDevice device)
        {
            try
            {
                var arg = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>
                {
                    Name = EnEvent.ClearProducts.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo
                    {
                        MacAddress = device.Detail.Mac
                    }
                };

                SendEvent(GetUnigueArray(device.Detail.Mac), arg);
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Builds the target key list for an event in the order key, then name, skipping nulls. For
        /// example, `("AB", null)` gives `["AB"]`, `("AB", "S1")` gives `["AB", "S1"]`, and two
        /// nulls give an empty list. Every caller in this class passes a MAC as the first argument.
        /// </summary>
        List<object> GetUnigueArray(string iP, string scaleName = null)
        {
            List<object> uniqueArray = new List<object>();
            if (iP != null)
            {
                uniqueArray.Add(iP);
            }
            if (scaleName != null)
            {
                uniqueArray.Add(scaleName);
            }
            return uniqueArray;
        }

        /// <summary>
        /// Logs the targets and argument, wraps the argument in a `MessageParameterItem`, and
        /// raises `OnEvent`. Exceptions thrown by subscribers are logged here rather than passed
        /// back into the adapter handler that called this.
        /// </summary>
        void SendEvent(List<object> UniqueArray, MessageArgument Argument)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "SendEvent", String.Join(",", UniqueArray), Argument);

            var message = new MessageParameterItem<MessageArgument>();
            message.Item = (MessageArgument)Argument;

            try
            {
                // The null-conditional invoke makes this a no-op while nothing is subscribed, so
                // replies arriving before anyone subscribes are dropped silently.
                OnEvent?.Invoke(this, new EventArgsOnEvent(UniqueArray, message));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }


        /// <summary>
        /// Builds an `IPAddress` from the first four dot-separated parts, each converted with
        /// `Convert.ToByte`. Any parts after the fourth are ignored.
        /// </summary>
        System.Net.IPAddress GetIPFromString(string scaleIp)
        {
            try
            {
                string[] bytes = scaleIp.Split(new char[] { '.' });

                return new System.Net.IPAddress(new byte[]
                {
                    Convert.ToByte(bytes[0]),
                    Convert.ToByte(bytes[1]),
                    Convert.ToByte(bytes[2]),
                    Convert.ToByte(bytes[3])
                });

            }
            catch
            {
                // Fewer than four parts, non-numeric text, or a part above 255 (such as "300")
                // throws inside the try. Every such failure surfaces as this one exception type,
                // and the inner exception is discarded.
                throw new ExceptionIPAddressFormatDidntCorrect();
            }

        }

        /// <summary>
        /// Passes silently when the owner has no parameters. Otherwise it requires the first
        /// parameter's string form to be a key in `ClientList`, and throws
        /// `ExceptionDeviceDidntExist` listing the known MACs when it is not.
        /// </summary>
        void CheckScaleExist(DeviceBaseInfo owner)
        {
            if (owner.UniqueDeviceParameters.Count == 0)
            {
                return;
            }
            if (ClientList.ContainsKey(owner.UniqueDeviceParameters[0].ToString()))
            {
                return;
            }
            else
            {
                // The message reads parameters 0 and 1, and joins all current keys so the log
                // shows which devices were connected at the time.
                throw new ExceptionDeviceDidntExist($"Scale with IP '{owner.UniqueDeviceParameters[0]}' and name '{owner.UniqueDeviceParameters[1]}' didnt exist! devices = ({string.Join(",", ClientList.Keys)})");
            }
        }

        /// <summary>
        /// Runs before a request method, so every request for a device that has not connected (or
        /// has disconnected) fails here before reaching the adapter.
        /// </summary>
        public void OnMethodBegin(object owner)
        {
            var ownerClass = owner as DeviceBaseInfo;
            CheckScaleExist(ownerClass);
        }

        public void OnMethodEnd(object owner)
        {
        }

        /// <summary>
        /// Echoes the caller's string back as a `SetCalmeniaScaleDevice` event. It targets the
        /// owner's whole parameter list rather than a single MAC.
        /// </summary>
        public void Test(object owner, MessageParameterItem<string> e)
        {
            var ownerClass = owner as DeviceBaseInfo;
            var arg = new MessageArgumentEventItem<string>
            {
                Name = EnEvent.SetCalmeniaScaleDevice.ToString(),
                Item = e.Item
            };
            SendEvent(ownerClass.UniqueDeviceParameters, arg);
        }

        /// <summary>
        /// Describes the feature to the caller. It reflects over the public methods of
        /// `IFeatureScaleDevice`, wraps each one in `Base.MethodInfo`, and sends the set as one
        /// `GetCalmeniaScaleDevice` event.
        /// </summary>
        public void GetMethods(object owner)
        {
            var ownerClass = owner as DeviceBaseInfo;
            var methodInfo = typeof(IFeatureScaleDevice).GetMethods();

            var arg = new MessageArgumentEventItems<Base.MethodInfo>
            {
                Name = EnEvent.GetCalmeniaScaleDevice.ToString(),
                Items = new List<Feature.Base.MethodInfo>()
            };

            foreach (var item in methodInfo)
            {
                arg.Items.Add(new Base.MethodInfo(item));
            }

            SendEvent(ownerClass.UniqueDeviceParameters, arg);
            return;
        }

        /// <summary>
        /// Request methods from here down return nothing. The result, if the adapter produces one,
        /// comes back through the matching handler above as an event.
        /// </summary>
        public void ClearProducts(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "ClearProducts()", "Request Done");
            Adapter.ClearAllProductFromMemory(owner.UniqueDeviceParameters[0].ToString());
        }

        public void GetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetProduct()", e.ToString(), "Request Done");
            // The adapter takes text arguments, so the integer memory number is converted with
            // `ToString()`.
            Adapter.GetProductByMemoryNumber(owner.UniqueDeviceParameters[0].ToString(),
                e.Item.MemoryNumber.ToString());
        }

        public void GetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetProducts()", e.ToString(), "Request Done");
            // Asks for `Count` products starting at `MemoryNumber`, both passed as text. The reply
            // arrives as one `GetProducts` event.
            Adapter.GetProductListFromScale(owner.UniqueDeviceParameters[0].ToString(),
                e.Item.MemoryNumber.ToString(),
                e.Item.Count.ToString());
        }

        public void RemoveProductByMemoryNumber(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "RemoveProductByMemoryNumber()", e.ToString(), "Request Done");
            Adapter.ClearProductFromScaleByMemoryNumber(owner.UniqueDeviceParameters[0].ToString(), e.Item.MemoryNumber.ToString());
        }

        public void SetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>> e)
        {
            // Serializes concurrent single-product writes on the shared adapter. The other request
            // methods take no lock, so this does not order them against `SetProduct`.
            lock (Adapter)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "SetProduct()", e.ToString(), "Request Done");
                // A single product is sent as a one-element list through the same adapter call
                // that `SetProducts` uses.
                Adapter.SendProductListToScale(owner.UniqueDeviceParameters[0].ToString(), new List<IScaleProduct> { e.Item.Item });
            }
        }

        public void SetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "SetProducts()", e.ToString(), "Request Done");

            // Copies the incoming `ScaleProductBase` items into an `IScaleProduct` list. A missing
            // `Items` collection throws during enumeration and is re-thrown as
            // `ExceptionArgumentDidntRight` with the original as its inner exception.
            var Items = new List<IScaleProduct>();
            try
            {
                foreach (var item in e.Item.Items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                throw new ExceptionArgumentDidntRight("Argumnets didnt send in right mode !", ex);
            }

            // Sends the whole list in one adapter call, outside the lock used by `SetProduct`.
            Adapter.SendProductListToScale(owner.UniqueDeviceParameters[0].ToString(), Items);
        }

        public void GetFactor(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetFactor()", e.ToString(), "Request Done");
            var device = owner.UniqueDeviceParameters[0].ToString();
            Adapter.GetFactor(device, e.Item.MemoryNumber.ToString());
        }

        /// <summary>
        /// Same as `GetFactor`, but passes the request's `Date` through to the adapter's dated
        /// overload.
        /// </summary>
        public void GetFactorByDate(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetFactorByDate()", e.ToString(), "Request Done");
            var device = owner.UniqueDeviceParameters[0].ToString();
            Adapter.GetFactor(device, e.Item.MemoryNumber.ToString(), e.Item.Date);
        }

        public void SetDateTime(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "SetDateTime()", e.ToString(), "Request Done");
            // The clock is set from year through minute, each as plain integer text without
            // padding; for example, hour 9 is sent as "9". Seconds are not passed.
            Adapter.SetRealTimeClock(owner.UniqueDeviceParameters[0].ToString(), e.Item.DateTime.Year.ToString(), e.Item.DateTime.Month.ToString(), e.Item.DateTime.Day.ToString(), e.Item.DateTime.Hour.ToString(), e.Item.DateTime.Minute.ToString());
        }

        public void GetLastFactor(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetLastFactor()", "Request Done");
            Adapter.GetLastFactor(owner.UniqueDeviceParameters[0].ToString());
        }

        public void GetUnReadFactors(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetUnReadFactors()", "Request Done");
            Adapter.GetUnReadFactorsFromScale(owner.UniqueDeviceParameters[0].ToString());
        }

        public void GetFirstBlankMemoryNumber(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetFirstBlankMemoryNumber()", "Request Done");
            // Passes the fixed text "0" as the second argument. The answer arrives through
            // `Calmenia_OnGetBlankMemoryNumber`.
            Adapter.FindFirstBlankMemoryNumber(owner.UniqueDeviceParameters[0].ToString(), "0");
        }

        public void GetDateTime(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetDateTime()", "Request Done");
            Adapter.GetDateTime(owner.UniqueDeviceParameters[0].ToString());
        }

        public void GetScaleInfo(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetScaleInfo()", "Request Done");
            Adapter.GetScaleInfo(owner.UniqueDeviceParameters[0].ToString());
        }

        /// <summary>
        /// Reads the connection settings from the owner's parameters and opens the connection
        /// through the adapter. A successful connect is reported later by
        /// `Calmenia_OnConnectCalmeniaClient`, which adds the device to `ClientList`.
        /// </summary>
        public void Connect(object owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "Connect()", "Request Done");
            var ownerClass = owner as DeviceBaseInfo;
            ScaleArguments Args = new ScaleArguments(ownerClass.UniqueDeviceParameters);
            Log.Instance.WriteNew(LogMesssageType.Trace, string.Join(",", Args));

            // Defaults used when the matching `ScaleArguments` property throws: scale number 0,
            // USB connection, `BR9600` baud rate, and a price divisor of 10.
            int scaleNumber = 0;
            ConnectionType Port = ConnectionType.USB;
            BaudRate Baudrate = BaudRate.BR9600;

            try
            {
                // A non-numeric scale number is ignored silently and the default of 0 is kept.
                scaleNumber = Convert.ToInt32(Args.ScaleNumber);
            }
            catch (Exception ex)
            {
            }

            try
            {
                Baudrate = Args.Baudrate;
            }
            catch { }

            try
            {
                Port = Args.ConnectionType;
            }
            catch { }
            int priceDiv = 10;
            try
            {
                priceDiv = Args.PriceDiv;
            }
            catch (Exception ex)
            {
                // Only the price divisor failure is logged. The message reads
                // `UniqueDeviceParameters[4]` directly.
                Log.Instance.WriteNew(new Exception($"Connect Patrameters is not correct! parameter[4] PriceDivTo is '{ownerClass.UniqueDeviceParameters[4]}'", ex));
            }

            // The baud rate is sent as the enum's underlying integer in text form, not as its
            // name.
            Adapter.ConnectToScale(Args.DeviceID, Port, scaleNumber, ((int)Baudrate).ToString(), priceDiv);
        }

        /// <summary>
        /// Passes the supplied detail object to the adapter as given, keyed by the device MAC.
        /// </summary>
        public void SetConfigs(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "SetConfigs()", e.ToString(), "Request Done");
            var device = owner.UniqueDeviceParameters[0].ToString();
            Adapter.SetConfig(device, e.Item.Item);
        }

        /// <summary>
        /// Requests a reading; the value arrives later through `Adapter_OnGetWeight` as a
        /// `GetWeight` event.
        /// </summary>
        public void GetScaleWeight(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetScaleWeight()", "Request Done");
            Adapter.GetScaleWeight(owner.UniqueDeviceParameters[0].ToString());
        }

        public void SetTare(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "SetTare()", "Request Done");
            var device = owner.UniqueDeviceParameters[0].ToString();
            Adapter.SetTare(device);
        }

        public void SetZero(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "SetZero()", "Request Done");
            Adapter.SetZero(owner.UniqueDeviceParameters[0].ToString());
        }

        public void SetCalibration(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "SetCalibration()", "Request Done");
            Adapter.SetCalibration(owner.UniqueDeviceParameters[0].ToString());
        }

        /// <summary>
        /// The only request method here that returns a result directly. It gives back the adapter's
        /// answer without waiting for an event.
        /// </summary>
        public bool IsDeviceReady(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "SetTare()", "Request Done");
            var device = owner.UniqueDeviceParameters[0].ToString();
            return Adapter.IsDeviceReady(device);
        }
    }
}
