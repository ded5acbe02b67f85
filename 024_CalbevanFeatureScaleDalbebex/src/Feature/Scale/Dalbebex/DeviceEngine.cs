/*
 * Bridges clients and a network scale adapter, both ways. Requests come in with a DeviceBaseInfo
 * owner whose first unique parameter picks the scale. That parameter is passed to the Adapter, and
 * each failure is logged and rethrown to the caller. Replies arrive as Adapter events, which the
 * constructor wires to the Adapter_* handlers. Each handler wraps the device MAC and the data in a
 * named MessageArgumentEventItem and hands it to SendEvent. SendEvent raises OnEvent for
 * subscribers. OnMethodBegin is meant to run before a request and checks that the addressed scale
 * is among the Adapter's known devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

using Calbevan.Communication.IPC;
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale.Hardware;


using Calbevan.Feature.Scale.Dalbebex.Requires;
using Calbevan.Feature.Base.Scale;
using Calbevan.Tray.Common.Classes;


namespace Calbevan.Feature.Scale.Dalbebex
{
    /// <summary>
    /// Holds a single Adapter for its whole lifetime, so every scale it talks to shares that one
    /// device list and event stream.
    /// </summary>
    public class DeviceEngine : NativeWindow, IDeviceEngine, IFeatureBase, IFeatureScaleDevice
    {
        public int DalbeBexRxPort { get; private set; }

        /// <summary>
        /// Created once in the constructor and never replaced. All outgoing requests go through it,
        /// and all incoming replies reach this class only through the handlers subscribed to its
        /// events.
        /// </summary>
        private Adapter Adapter;

        #region Event
        /// <summary>
        /// Raised only by SendEvent. Its arguments carry a key list (normally the device MAC) and
        /// the message, so subscribers can route a reply to the scale it came from.
        /// </summary>
        public event EventHandler<EventArgsOnEvent> OnEvent;
        #endregion
        #region Contructor
        /// <summary>
        /// Subscribes the handlers before anything else can use the Adapter, so no reply raised
        /// after construction is missed. The connect and disconnect handlers are attached by the
        /// delegate types written here, so check them against the Adapter's event signatures when
        /// changing either one.
        /// </summary>
        public DeviceEngine()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Create dalbebex Object");
            Adapter = new Adapter();
            Adapter.OnClearAllMemory += new OnClearAllMemoryClientDelegate(Adapter_OnClearAllMemory);
            Adapter.OnClearMemoryByNumber += new OnClearMemoryByNumberClientDelegate(Adapter_OnClearMemoryByNumber);
            Adapter.OnDeliveredProductToDevice += new OnDeliveredProductToDeviceDelegate(Adapter_OnDeliveredProductToDevice);
            Adapter.OnDeviceConnected += new OnDisconnectDeviceDelegate(Adapter_OnConnectDevice);
            Adapter.OnDeviceDisconnect += new OnConnectDeviceDelegate(Adapter_OnDisconnectDevice);
            Adapter.OnDeviceInfo += new OnDeviceInfoDelegate(Adapter_OnDeviceInfo);
            Adapter.OnGetBlankMemoryNumber += new OnGetBlankMemoryNumberClientDelegate(Adapter_OnGetBlankMemoryNumber);
            Adapter.OnGetDateTime += new OnGetDateTimeDeviceDelegate(Adapter_OnGetDateTime);            
            Adapter.OnGetFactorFromScale += new OnGetFactorFromScaleDelegate(Adapter_OnGetFactorFromScale);
            Adapter.OnGetOneProductFromScale += new OnGetOneProductFromScaleDelegate(Adapter_OnGetOneProductFromScale);
            Adapter.OnGetProductFromScale += new OnGetProductFromScaleDelegate(Adapter_OnGetProductFromScale);
            Adapter.OnGetWeight += new OnGetWeightDelegate(Adapter_OnGetWeight);

            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Done", "MainThreadID");


        }

     
        #endregion


        #region Response



        /// <summary>
        /// Forwards a weight reading as an OnGetWeight event keyed by the device MAC. As in every
        /// handler below, an exception is logged and swallowed, so one bad reply never reaches the
        /// Adapter.
        /// </summary>
        void Adapter_OnGetWeight(IScaleDevice device, double weight)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleWeight>()
                {
                    Name = EnEvent.OnGetWeight.ToString(),
                    Item = new MessageArgumentNetworkScaleWeight()
                    {
                        MacAddress = device.Detail.Mac,
                        Weight = weight
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        void Adapter_OnDeviceInfo(IScaleDevice device)
        {
        }
        /// <summary>
        /// Forwards the whole product list as received, without copying it, under the OnGetProduct
        /// event name.
        /// </summary>
        void Adapter_OnGetProductFromScale(IScaleDevice device, List<IScaleProduct> productList)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItems<IScaleProduct>>()
                {
                    Name = EnEvent.OnGetProduct.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItems<IScaleProduct>()
                    {
                        MacAddress = device.Detail.Mac,
                        Items = productList
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Uses the same OnGetProduct name as the list handler, but the payload holds one item
        /// instead of a list. The cast to ScaleProduct throws if the Adapter supplies another
        /// IScaleProduct type; that is caught and logged, and no event is sent.
        /// </summary>
        void Adapter_OnGetOneProductFromScale(IScaleDevice device, IScaleProduct product)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleProduct>>()
                {
                    Name = EnEvent.OnGetProduct.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleProduct>()
                    {
                        MacAddress = device.Detail.Mac,
                        Item = (ScaleProduct)product
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Rebuilds the factor as a plain ScaleFactorBase with fresh FactorItemBase items, so the
        /// event payload holds only the base types and not the Adapter's own IScaleFactor instance.
        /// </summary>
        void Adapter_OnGetFactorFromScale(IScaleDevice device, IScaleFactor factor)
        {
            try
            {
                ScaleFactorBase factor_new =
                    new ScaleFactorBase()
                    {
                        Cashier = factor.Cashier,
                        Date = factor.Date,
                        MemoryNumber = factor.MemoryNumber,
                        Number = factor.Number,
                        Off = factor.Off,
                        ProductCount = factor.ProductCount,
                        ScaleMac = factor.ScaleMac,
                        ScaleName = factor.ScaleName,
                        SumAll = factor.SumAll,
                        SumTotal = factor.SumTotal,
                        Tax = factor.Tax,
                        Time = factor.Time
                    };
                factor_new.Items = new List<FactorItemBase>();
                    // The typed foreach casts each element to FactorItemBase. An item of another
                    // type, or a null Items list, throws here, the exception is logged below, and
                    // no factor event goes out.
                    foreach (FactorItemBase item in factor.Items)
                    {
                        factor_new.Items.Add(
                            new FactorItemBase() { 
                                MemoryNumber = item.MemoryNumber,
                                Price = item.Price,
                                ProductCode = item.ProductCode,
                                UnitPrice = item.UnitPrice,
                                WeightOrCount = item.WeightOrCount
                            });
                    }

                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>>()
                {
                    Name = EnEvent.OnGetFactor.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>()
                    {
                        MacAddress = device.Detail.Mac,
                        Item = factor_new
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// The device reports its clock as a string. ScaleDateTime.GetDateTime converts it, and if
        /// parsing fails the exception is logged and no OnGetDateTime event is sent.
        /// </summary>
        void Adapter_OnGetDateTime(IScaleDevice device, string dateTime)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleDateTime>()
                {
                    Name = EnEvent.OnGetDateTime.ToString(),
                    Item = new MessageArgumentNetworkScaleDateTime()
                    {
                        MacAddress = device.Detail.Mac,
                        DateTime = ScaleDateTime.GetDateTime(dateTime)
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// The memory number arrives as text and is parsed with int.Parse. For example "12" becomes
        /// 12, while an empty or non-numeric string throws FormatException, which is logged, and
        /// the event is dropped.
        /// </summary>
        void Adapter_OnGetBlankMemoryNumber(IScaleDevice device, string blankMemoryNumber)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleMemoryNumber>()
                {
                    Name = EnEvent.OnGetBlankMemoryNumber.ToString(),
                    Item = new MessageArgumentNetworkScaleMemoryNumber()
                    {
                        MacAddress = device.Detail.Mac,
                        MemoryNumber = int.Parse(blankMemoryNumber)
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        void Adapter_OnDisconnectDevice(IScaleDevice device)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.OnDisconnectDevice.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo()
                    {
                        MacAddress = device.Detail.Mac
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Wraps the delivered product in a new ScaleProduct tagged with EnAction.M and reports it
        /// under OnSetProduct, the name clients see as confirmation of a product send.
        /// </summary>
        void Adapter_OnDeliveredProductToDevice(IScaleDevice device, IScaleProduct product)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleProduct>>()
                {
                    Name = EnEvent.OnSetProduct.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleProduct>()
                    {
                        MacAddress = device.Detail.Mac,
                        Item = new ScaleProduct(product, EnAction.M)
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Records the device's IP against its MAC before announcing the connection.
        /// </summary>
        void Adapter_OnConnectDevice(IScaleDevice device)
        {
            try
            {
                // This inner catch discards any failure of the IP registration so the
                // OnConnectDevice event is still sent.
                try
                {
                    Calbevan.Common.NetworkTools.IPs.Instance.CreateUniqueRecordAndSet(device.Detail.IP.ToString(), device.Detail.Mac);
                }catch {}

                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.OnConnectDevice.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo()
                    {                        
                        MacAddress = device.Detail.Mac
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Parses the memory number the same way as the blank-memory handler: a non-numeric string
        /// drops the event after logging.
        /// </summary>
        void Adapter_OnClearMemoryByNumber(IScaleDevice device, string memoryNumber)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleMemoryNumber>()
                {
                    Name = EnEvent.OnClearMemoryByNumber.ToString(),
                    Item = new MessageArgumentNetworkScaleMemoryNumber()
                    {
                        MacAddress = device.Detail.Mac,
                        MemoryNumber = int.Parse(memoryNumber)
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        void Adapter_OnClearAllMemory(IScaleDevice device)
        {
            try
            {
                // The MAC is read once and used for both the routing key and the payload.
                var mac = device.Detail.Mac;
                SendEvent(GetUnigueArray(mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.OnClearAllMemory.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo()
                    {
                        MacAddress = mac,
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        #endregion




        /// <summary>
        /// Builds ScaleArguments from the owner's unique parameters and opens the device by its
        /// DeviceID and ScaleNumber. Owner is converted with "as", so an owner that is not a
        /// DeviceBaseInfo becomes null and the call fails with NullReferenceException before the
        /// Adapter is reached.
        /// </summary>
        public void Connect(object owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, string.Format("Connect({0})", owner), "start");
            var Arguments = new Calbevan.Tray.Common.Classes.ScaleArguments((owner as DeviceBaseInfo).UniqueDeviceParameters);
            Adapter.OpenDevice(Arguments.DeviceID, Arguments.ScaleNumber);
            Log.Instance.WriteNew(LogMesssageType.Information,
                string.Format("Connect({0})", owner), "done");
        }

        #region Request
        /// <summary>
        /// پاک کردن همه محصولات
        /// </summary>
        public void ClearProducts(DeviceBaseInfo owner)
        {
            // The log text names GetFirstBlankMemoryNumber although this method clears products.
            // Search by the message, not the method name.
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFirstBlankMemoryNumber()", "Request Done");
            try 
            {
                // As in every request below, the first unique parameter is converted to text and
                // used as the device address. CheckScaleExist compares this same value to the
                // Adapter devices' Mac, so the two must agree.
                string iP = owner.UniqueDeviceParameters[0].ToString();
                this.Adapter.ClearAllProductFromMemory(iP);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                // Rethrowing after logging lets the calling dispatcher report the failure, unlike
                // the event handlers, which swallow errors.
                throw ex;
            }
        }
        /// <summary>
        /// دریافت فاکتور
        /// </summary>
        public void GetFactor(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            try
            {                
                Log.Instance.WriteNew(LogMesssageType.Information, "GetFactor()", e.ToString(), "Request Done");
                string iP = owner.UniqueDeviceParameters[0].ToString();
                // The memory number is passed as its decimal text, for example 7 as "7". Any reply
                // comes back through Adapter_OnGetFactorFromScale, not through a return value.
                this.Adapter.GetFactor(iP, e.Item.MemoryNumber.ToString());
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// دریافت فاکتور تاریخ
        /// </summary>
        public void GetFactorByDate(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, "GetFactorByDate()", e.ToString(), "Request Done");

                string iP = owner.UniqueDeviceParameters[0].ToString();

                // Same as GetFactor, but also passes the requested date to the Adapter overload
                // that takes one.
                this.Adapter.GetFactor(iP, e.Item.MemoryNumber.ToString(), e.Item.Date);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// آخرین فاکتور را میگیرد
        /// </summary>
        public void GetLastFactor(DeviceBaseInfo owner)
        {
        }
        /// <summary>
        /// متد کمکی برای بستن پارامتر
        /// </summary>
        /// <param name="iP"></param>
        /// <returns></returns>
        private List<Object> GetUnigueArray(string iP, string scaleName = null)
        {
            List<Object> res = new List<object>();
            if (iP != null)
                res.Add(iP);
            if (scaleName != null)
                res.Add(scaleName);
            return res;
        }




        /// <summary>
        /// ارسال رخداد به سمت کلاینتها
        /// </summary>
        /// <param name="UniqueArray"></param>
        /// <param name="Argument"></param>
        private void SendEvent(List<Object> UniqueArray ,MessageArgument Argument)
        {
            // Logs the joined key before dispatch, so the log shows each outgoing event even when
            // no one is subscribed.
            Log.Instance.WriteNew(LogMesssageType.Information,
                "SendEvent",
                string.Join(",", UniqueArray),
                Argument);
            MessageParameterItem<MessageArgument> evnt = new MessageParameterItem<MessageArgument>()
            {
                Item = Argument                
            };
            try
            {
                // A null check guards against no subscriber, and the catch keeps a subscriber's
                // exception from reaching the Adapter handler or request that triggered the event.
                if(OnEvent!=null)
                OnEvent(this, new EventArgsOnEvent(UniqueArray, evnt));
            }
            catch(Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }            
        }

        /// <summary>
        /// Logs both the exception and a separate "Request Failed" entry before rethrowing, so this
        /// request leaves a start line and a failure line in the log.
        /// </summary>
        public void RemoveProductByMemoryNumber(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "RemoveProductByMemoryNumber()", "Request Start", e.ToString());
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();
                this.Adapter.ClearProductFromScaleByMemoryNumber(iP, e.Item.MemoryNumber.ToString());
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                Log.Instance.WriteNew(LogMesssageType.Information, "RemoveProductByMemoryNumber()", "Request Failed");
                throw ex;
            }
        }
        public void SetConfigs(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetConfigs()", "Request Done");
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();
                // Passes the IScaleDetail from the message through unchanged; how the Adapter
                // applies it is not decided here.
                this.Adapter.SetConfig(iP, e.Item.Item);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        public void SetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetProducts()", "Request Done");
            try
            {
                // The items are copied into a new List<IScaleProduct> because a
                // List<ScaleProductBase> cannot be passed where List<IScaleProduct> is expected.
                // C# generic lists are invariant.
                List<IScaleProduct> c = new List<IScaleProduct>();
                string iP = owner.UniqueDeviceParameters[0].ToString();
                foreach (var item in e.Item.Items)
                    c.Add(item);

                this.Adapter.SendProductListToScale(owner.UniqueDeviceParameters[0].ToString(), c);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// تنظیم یک محصول
        /// </summary>
        public void SetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetProduct()", "Request Done");
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();

                // Sends a one-element list through the same Adapter call as SetProducts, so single
                // and bulk product writes behave alike on the device side.
                this.Adapter.SendProductListToScale(iP, new List<IScaleProduct>() { (ScaleProductBase)e.Item.Item });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// تنظیم زمان
        /// </summary>
        public void SetDateTime(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetDateTime()", "Request Done");
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();
                // Each date part is sent as plain decimal text with no zero padding, so month 3
                // becomes "3" and minute 7 becomes "7". Seconds are not sent.
                this.Adapter.SetRealTimeClock(
                    iP,
                    e.Item.DateTime.Year.ToString(),
                    e.Item.DateTime.Month.ToString(),
                    e.Item.DateTime.Day.ToString(),
                    e.Item.DateTime.Hour.ToString(),
                    e.Item.DateTime.Minute.ToString()
                    );
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// دریافت اطلاعات
        /// </summary>
        public void GetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProducts()", "Request Done");
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, "GetProducts()", "Request Done");
                // Requests the product range with fixed bounds "0" and "900" as text. The products
                // come back later through Adapter_OnGetProductFromScale.
                this.Adapter.GetProductListFromScale(owner.UniqueDeviceParameters[0].ToString(), "0", "900");
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        public void GetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProduct()", "Request Done");
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, "GetProduct()", "Request Done");
                // The single product comes back through Adapter_OnGetOneProductFromScale, keyed by
                // the device MAC.
                this.Adapter.GetProductByMemoryNumber(owner.UniqueDeviceParameters[0].ToString(), e.Item.MemoryNumber.ToString());
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// دریافت فاکتور های خوانده نشده
        /// </summary>
        public void GetUnReadFactors(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetUnReadFactors()", "Request Done");
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, "GetUnReadFactors()", "Request Done");
                // Factors that are read come back one per Adapter_OnGetFactorFromScale call.
                this.Adapter.GetUnReadFactorsFromScale(owner.UniqueDeviceParameters[0].ToString());
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// گرفتن شماره خالی که بتوان محصولی ریخت
        /// </summary>
        public void GetFirstBlankMemoryNumber(DeviceBaseInfo owner)
        {
            // Every call throws NotSupportedException, so callers must expect it. Blank memory
            // numbers reach clients only when the Adapter raises OnGetBlankMemoryNumber.
            throw new NotSupportedException();
        }
        /// <summary>
        /// گرفتن باتاریخ دستگاه
        /// </summary>
        public void GetDateTime(DeviceBaseInfo owner)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information,
                    "GetUnReadFactors()", 
                    "Request Done");

                // The method itself returns nothing. A clock value reaches clients only if the
                // Adapter raises OnGetDateTime, which Adapter_OnGetDateTime forwards.
                this.Adapter.GetDateTime(owner.UniqueDeviceParameters[0].ToString());

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// اطلاعات کلی ترازو
        /// </summary>
        public void GetScaleInfo(DeviceBaseInfo owner)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information,
                    "GetUnReadFactors()", 
                    "Request Done");

                // Like GetDateTime, this only issues the request and returns nothing to the
                // caller.
                this.Adapter.GetScaleInfo(owner.UniqueDeviceParameters[0].ToString());

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// گرفتن وزن از ترازو
        /// </summary>
        public void GetScaleWeight(DeviceBaseInfo owner)
        {
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();
                // The weight is not returned here; a reading reaches clients through
                // Adapter_OnGetWeight as an OnGetWeight event.
                Adapter.GetScaleWeight(iP);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        public void SetZero(DeviceBaseInfo owner)
        {
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();
                Adapter.SetZero(iP);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        public void SetCalibration(DeviceBaseInfo owner)
        {
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();
                Adapter.SetCalibration(iP);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        public void SetTare(DeviceBaseInfo owner)
        {
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();
                Adapter.SetTare(iP);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        public bool IsDeviceReady(DeviceBaseInfo owner)
        {
            try
            {
                string iP = owner.UniqueDeviceParameters[0].ToString();
                // The only request in this class that returns a value, passed back directly from
                // the Adapter.
                return Adapter.IsDeviceReady(iP);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Decides whether the addressed scale is currently known to the Adapter. A null owner
        /// throws at once, with null in place of the IP and name. An owner with no unique
        /// parameters passes without any check. Otherwise the first parameter must equal some
        /// device's Mac, ignoring case under the current culture, or ExceptionDeviceDidntExist is
        /// thrown. The error message lists the known devices by their ToString.
        /// </summary>
        internal void CheckScaleExist(DeviceBaseInfo owner)
        {
            if (owner == null)
            {
                throw new ExceptionDeviceDidntExist(string.Format("Scale with IP '{0}' and name '{1}' didnt exist! Cleints = ({2})",
                    null,
                    null,
                    string.Join(",", Adapter.Devices)));
            }

            if (owner.UniqueDeviceParameters.Count == 0) return;

            // Find returns null when no device matches, so a non-null result means the scale is
            // connected and the method returns without error.
            if (Adapter.Devices.Find(item =>
                item.Detail.Mac.Equals(
                    owner.UniqueDeviceParameters[0].ToString(),
                    StringComparison.CurrentCultureIgnoreCase)) != null)           
                        return;                    
            // The message uses the second unique parameter as the scale name, so this path reads
            // two parameters from the owner.
            throw new ExceptionDeviceDidntExist(string.Format("Scale with IP '{0}' and name '{1}' didnt exist! Cleints = ({2})",
                owner.UniqueDeviceParameters[0],
                owner.UniqueDeviceParameters[1],
                string.Join(",", Adapter.Devices)));

        }

        /// <summary>
        /// Runs the existence check before a request. Owner is converted with "as", so an owner of
        /// another type arrives as null and is rejected with ExceptionDeviceDidntExist.
        /// </summary>
        public void OnMethodBegin(object owner)
        {
            CheckScaleExist(owner as DeviceBaseInfo);
        }

        public void OnMethodEnd(object owner)
        {        
        }

        /// <summary>
        /// Echoes the request's string straight back as an OnTest event. It uses the owner's full
        /// unique-parameter list as the routing key instead of a MAC-only key from GetUnigueArray.
        /// </summary>
        public void Test(object owner, Communication.IPC.MessageParameterItem<string> e)
        {

            #region Send Event
            DeviceBaseInfo owner_new = owner as DeviceBaseInfo;
            MessageArgumentEventItem<string> result = new MessageArgumentEventItem<string>()
            {
                Name = Base.Scale.EnEvent.OnTest.ToString(),
                Item = e.Item
            };
            SendEvent(owner_new.UniqueDeviceParameters, result);
            #endregion 
            
        }

        /// <summary>
        /// Reports the engine's callable operations as an OnGetMethods event. It is routed by the
        /// owner's full unique-parameter list, like Test.
        /// </summary>
        public void GetMethods(object owner)
        {
            #region Send Event
            DeviceBaseInfo owner_new = owner as DeviceBaseInfo;
            // Type.GetMethods on an interface returns only the methods declared on that interface,
            // not those of interfaces it extends, so the list covers IFeatureScaleDevice's own
            // members.
            var methodInfo = typeof(IFeatureScaleDevice).GetMethods();
            // The fully qualified Calbevan.Feature.Base.MethodInfo is needed because
            // System.Reflection is imported and also defines MethodInfo.
            var item = new MessageArgumentEventItems<Calbevan.Feature.Base.MethodInfo>()
            {
                Name = Base.Scale.EnEvent.OnGetMethods.ToString(),
                Items = new List<Calbevan.Feature.Base.MethodInfo>()
            };
            foreach (var methodItem in methodInfo)
            {
                // Each reflected method is wrapped in the project's MethodInfo type, which is
                // built from a reflection MethodInfo, before being added to the event's item list.
                item.Items.Add(new Calbevan.Feature.Base.MethodInfo(methodItem));
            }
            SendEvent(owner_new.UniqueDeviceParameters, item);
            #endregion 
        }       
    }
}
