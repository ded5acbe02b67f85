using static Calbevan.Common.NetworkTools;
using Calbevan.Communication.Defines;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Scale.TozinPos.Requires;
using Calbevan.Loger;
using Calbevan.Tray.Common.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;



using Calbevan.Feature.Exceptions;
using Adapter = Calbevan.Feature.Scale.TozinPos.Requires.Adapter;
using ScaleProduct = Calbevan.Feature.Base.ScaleProductBase;
using ScaleFactorBase = Calbevan.Feature.Base.ScaleFactorBase;
using BaseInfo = Calbevan.Feature.Base.DeviceBaseInfo;

namespace Calbevan.Feature.Scale.TozinPos
{
    /// <summary>
 /// کلاس مخصوص اسکیل در پوز نوین بودجهت تحقق ارتباط با تجهیز اسکیل پوز نوین
 /// </summary>
    public class DeviceEngine : NativeWindow, IDeviceEngine, IFeatureBase, IFeatureScaleDevice
    {
        Adapter Adapter;
        System.Threading.Thread MainCulture;

        /// <summary>
        /// رخداد ارسال پیام به کلاینت
        /// </summary>
        public event EventHandler<EventArgsOnEvent> OnEvent;

        /// <summary>
        /// لیست دستگاه های متصل
        /// آدرس مک  کلید
        /// شماره پورت  ارزش
        /// </summary>
        public Dictionary<string, int> ClientList { get;private set; }

        /// <summary>
        /// نمایش وضعیت ارتیاط با سرور
        /// </summary>
        public bool IsConnected { get; private set; }


        /// <summary>
        /// مقداردهی شی آداپتور دستگاه و ثبت رخدادهای آن
        /// </summary>
        public DeviceEngine()
        {
            // The thread that built the engine; its ManagedThreadId is logged below.
            MainCulture = System.Threading.Thread.CurrentThread;
            Log.Instance.WriteNew(LogMesssageType.Verbose, "InitScale", "Create Device Object");

            // The dictionary is created before the adapter handlers are attached, because the
            // connect and disconnect handlers write to it.
            ClientList = new Dictionary<string, int>();

            Adapter = new Adapter();
            //connections
            Adapter.OnGetWeight += Adapter_OnGetWeight;

            // Connect and disconnect keep ClientList keyed by MAC; CheckScaleExist relies on that
            // list to accept or reject requests.
            Adapter.OnDeviceConnected += Device_OnConnectDeviceClient;
            Adapter.OnDeviceDisconnect += Device_OnDisconnectDeviceClient;
            Log.Instance.WriteNew(LogMesssageType.Verbose, "InitScale", "Done", "MainThreadID", MainCulture.ManagedThreadId);

        }



        private void Adapter_OnGetWeight(IScaleDevice device, double weight)
        {
            try
            {
                // The event name is the enum member's ToString text, so renaming
                // GetNetworkScaleWeight changes the name clients receive.
                MessageArgumentEventItem<MessageArgumentNetworkScaleWeight> scaleWeightingEvent = new MessageArgumentEventItem<MessageArgumentNetworkScaleWeight>
                {
                    Name = EnEvent.GetNetworkScaleWeight.ToString(),
                    Item = new MessageArgumentNetworkScaleWeight
                    {
                        MacAddress = device.Detail.Mac.ToString(),
                        Weight = weight
                    }
                };
                // The routing key is a one-element list holding the MAC string, built the same way
                // for connect and disconnect events.
                SendEvent(GetUnigueArray(device.Detail.Mac.ToString()), scaleWeightingEvent);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a bad device or handler never propagates
                // back into the adapter's callback.
                Log.Instance.WriteNew(ex);
            }
        }



        /// <summary>
        /// غیر فعال سازی وضعیت  اتصال سمت جنس
        /// حذف دستگاه از لیست کلاینت ها
        /// ارسال رخداد به کلاینت جاری
        /// </summary>
        /// <param name="device">متعلقات دستگاه فرستاده شده که در کلاس دستگاه ذخیره گردیده اند</param>
        void Device_OnDisconnectDeviceClient(IScaleDevice device)
        {
            try
            {
                // IsConnected reflects only the latest connect or disconnect event from any scale,
                // so one scale dropping clears it even while other MACs remain in ClientList.
                IsConnected = false;
                // Dictionary.Remove returns false for an absent key, so repeated disconnects for
                // the same MAC still send the event below.
                ClientList.Remove(device.Detail.Mac); //remove from client for ipc data

                MessageArgumentEventItem<MessageArgumentNetworkScaleInfo> scaleDisconnectEvent = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>
                {
                    Name = EnEvent.GetNetworkScaleDisconnect.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo
                    {
                        MacAddress = device.Detail.Mac.ToString()
                    }
                };
                SendEvent(GetUnigueArray(device.Detail.Mac.ToString()), scaleDisconnectEvent);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// فعال سازی وضعیت  اتصال سمت جنس
        /// ثبت دستگاه در لیست کلاینت ها
        /// ارسال رخداد به کلاینت جاری
        /// </summary>
        /// <param name="device">متعلقات دستگاه فرستاده شده که در کلاس دستگاه ذخیره گردیده اند</param>
        void Device_OnConnectDeviceClient(IScaleDevice device)
        {
            try
            {
                IsConnected = true;
                // Upsert by MAC, so a scale that reconnects on a new port replaces its entry
                // instead of making Add throw on a duplicate key.
                if (ClientList.ContainsKey(device.Detail.Mac))
                    ClientList[device.Detail.Mac] = device.Detail.Port;
                else
                    ClientList.Add(device.Detail.Mac, device.Detail.Port);

                MessageArgumentEventItem<MessageArgumentNetworkScaleInfo> scaleConnectEvent = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>
                {
                    Name = EnEvent.GetNetworkScaleConnect.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo
                    {
                        MacAddress = device.Detail.Mac.ToString()
                    }
                };
                SendEvent(GetUnigueArray(device.Detail.Mac.ToString()), scaleConnectEvent);
            
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// GetUnigueArray به این شیوه برای تفکیک ارسال پیام هر کلاینت و 
        /// </summary>
        /// <param name="iP"></param>
        /// <param name="scaleName"></param>
        private List<object> GetUnigueArray(string iP, string scaleName = null)
        {
            // Null arguments are skipped, so the key may have one entry or none. For example,
            // ("AA", null) gives ["AA"], and (null, null) gives an empty list.
            var result = new List<object>();
            if (iP is object)
                result.Add(iP);
            if (scaleName is object)
                result.Add(scaleName);
            return result;
        }
        /// <summary>
        /// متد ایجاد شده برای ارسال رخدادها
        /// با این متد ایجاد پیام کلاینت ترای و ارسال نجام می گردد
        /// </summary>
        /// <param name="UniqueArray">شناسه جهت دسترسی و دستکاری و به کار بردن گروهی </param>
        /// <param name="Argument"> پیام های ارسالی در این بخش پیاده سازی میگردند</param>
        private void SendEvent(List<object> UniqueArray, MessageArgument Argument)
        {
            // Logged before delivery, so the entry appears even when no one is subscribed or a
            // handler fails.
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SendEvent", string.Join(",", UniqueArray), Argument);
            MessageParameterItem<MessageArgument> Parameter = new MessageParameterItem<MessageArgument>
            {
                Item = Argument
            };
            try
            {
                // With no subscriber nothing is delivered. A handler's exception is logged and not
                // rethrown, and it stops any later handlers in the invocation list from running.
                OnEvent?.Invoke(this, new EventArgsOnEvent(UniqueArray, Parameter));
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Expects dotted text with at least four parts, each 0 to 255. Parts after the fourth are
        /// ignored, so "10.0.0.5.9" gives 10.0.0.5.
        /// </summary>
        private System.Net.IPAddress GetIPFromString(string scaleIp)
        {
            try
            {
                string[] ipSegments = scaleIp.Split('.');
                return new System.Net.IPAddress(new byte[] { Convert.ToByte(ipSegments[0]), Convert.ToByte(ipSegments[1]), Convert.ToByte(ipSegments[2]), Convert.ToByte(ipSegments[3]) });
            }
            catch (System.Exception)
            {
                // Missing parts, non-numeric text, values above 255 and a null string all end up
                // as this one exception type.
                throw new ExceptionIPAddressFormatDidntCorrect();
            }
        }
        /// <summary>
        /// بازبینی وجود دستگاه مورد نظر 
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        void CheckScaleExist(BaseInfo owner)
        {
            // An empty parameter list skips the existence check entirely and lets the call go
            // ahead.
            if (owner.UniqueDeviceParameters.Count == 0)// or at this time was connect to scale is not neccessary
                return;
            ScaleArguments paramters = new ScaleArguments(owner.UniqueDeviceParameters);
            /// serachh for append send event to client 
            if (ClientList.ContainsKey(paramters.DeviceID))
                return;
            // The message reads the first two parameters, but the lookup above uses only DeviceID.
            throw new ExceptionDeviceDidntExist(string.Format("Scale with IP '{0}' and name '{1}' didnt exist!", owner.UniqueDeviceParameters[0], owner.UniqueDeviceParameters[1]));
        }

        #region IEngineDevice Members

        /// <summary>
        /// این متد زمانی اجرا می شود که کاربر بخواهد که به صورت اتژماتیک از اجرا شدن 
        /// OnMethod[MethodName]
        /// جلوگیری نماید که در این صورت فیلترهای زیر اعمال می گردند
        ///     قضیه سد شدن 
        ///     سد شد  --> فرستاده نشود definition
        ///     throw اگر خطایی رخ داد تا قبل از اینکه متدصدا زدن باشیم    
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void OnMethodBegin(object owner)
        {
            // owner must be a BaseInfo; any other type becomes null here and CheckScaleExist then
            // throws on it.
            CheckScaleExist(owner as BaseInfo);
        }
        /// <summary>
        /// پس از بازیابی از متد
        /// برای مثال وقتی که از متد ابتدایی بتوانیم اجازه اجرای متدمان را فراهم نماییم چه کار هایی باید انجام بدهیم - نمونه
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void OnMethodEnd(object owner)
        {
            // I don't have anything
        }
        #endregion

        #region IFaeataureScaleDevice
        /// <summary>
        /// متدی جهت ارزیابی بعد از اتصال صحت دسترسی مجموعه در اختیارتان قرار خواهد گرفت
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">response or request</param>
        public void Test(object owner, MessageParameterItem<string> e)
        {
            BaseInfo device = owner as BaseInfo;
            MessageArgumentEventItem<string> rtn = new MessageArgumentEventItem<string>
            {
                Name = EnEvent.OnTest.ToString(),
                Item = e.Item
            };
            // The reply is routed with the request's own parameter list, which must be a
            // List<object> at runtime or the cast throws.
            SendEvent((List<object>)device.UniqueDeviceParameters, rtn);
        }

        /// <summary>
        /// متدی جهت ارزیابی بعد از اتصال جهت دسترس متد های موجود اسکیل در اختیارتان قرار خواهد گرفت
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void GetMethods(object owner)
        {
            BaseInfo device = owner as BaseInfo;
            // On an interface type, GetMethods returns only members declared on
            // IFeatureScaleDevice itself, not members of interfaces it inherits, so those never
            // appear in the OnMethods list.
            System.Reflection.MethodInfo[] methods = typeof(IFeatureScaleDevice).GetMethods();
            MessageArgumentEventItems<Base.MethodInfo> methodsEvent = new MessageArgumentEventItems<Base.MethodInfo>()
            {
                Name = EnEvent.OnMethods.ToString(),
                Items = new List<Base.MethodInfo>()
            };
            foreach (var item in methods)
            {
                methodsEvent.Items.Add(new Base.MethodInfo(item));
            }
            // Routed the same way as Test, with the caller's parameter list as the key.
            SendEvent((List<object>)device.UniqueDeviceParameters, methodsEvent);
        }

        /// <summary>
        /// متدی جهت  پاک سازی تمام کد های موجود در حافظه اسکیل
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void ClearProducts(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "ClearProducts()", "Request Done");
            // Unlike GetProduct and the other product calls, which pass UniqueDeviceParameters[0]
            // as is, this resolves DeviceID through IPs to a destination address first.
            Adapter.ClearAllProductFromMemory(IPs.Instance.GetUniqueRecordByUniqueAddressAll(new ScaleArguments(owner.UniqueDeviceParameters).DeviceID).DestAddress);
        }

        /// <summary>
        /// متدی جهت دریافت کالاهای موجود در حافظه اسکیل
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن قسمت فرستاده می شود</param>
        public void GetProduct(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetProduct()", e.ToString(), "Request Done");
            // The memory number is passed to the adapter as text, addressed by the first device
            // parameter.
            Adapter.GetProductByMemoryNumber(owner.UniqueDeviceParameters[0].ToString(), e.Item.MemoryNumber.ToString());
        }

        /// <summary>
        /// متدی جهت دریافت لیستی به تعداد کالاهای موجود در حافظه اسکیل
        /// و بر اساس شماره ای که فرستاده خواهد شد
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن فرستاده می شود</param>
        public void GetProducts(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetProduct()", e.ToString(), "Request Done");
            // The start memory number and the count are both sent as text.
            Adapter.GetProductListFromScale(owner.UniqueDeviceParameters[0].ToString(), e.Item.MemoryNumber.ToString(), e.Item.Count.ToString());
        }

        /// <summary>
        /// متدی جهت پاک سازی کالایی  بر اساس شماره کالا حافظه که توسط شما فرستاده خواهد شد
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن فرستاده می شود</param>
        public void RemoveProductByMemoryNumber(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetProduct()", e.ToString(), "Request Done");
            Adapter.ClearProductFromScaleByMemoryNumber(owner.UniqueDeviceParameters[0].ToString(), e.Item.MemoryNumber.ToString());
        }

        /// <summary>
        ///  متدی جهت وارد سازی کالا در حافظه اسکیل
        /// متدی جهت وارد کردن کالا از طرف ترای کلاینت به صورت تکی در حافظه اسکیل
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن فرستاده می شود</param>
        public void SetProduct(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProduct>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SetProduct()", e.ToString(), "Request Done");
            // A single product is wrapped in a one-element list so it goes through the same send
            // path as SetProducts.
            Adapter.SendProductListToScale(owner.UniqueDeviceParameters[0].ToString(), new List<IScaleProduct>() { e.Item.Item });
        }

        /// <summary>
        /// برای ارسال محصولات از طرف اکانت
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن فرستاده می شود</param>
        public void SetProducts(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProduct>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SetProducts()", e.ToString(), "Request Done");
            List<IScaleProduct> items = new List<IScaleProduct>();
            try
            {
                // Each element is cast to ScaleProduct. A null Items or an element of another type
                // throws here, and an empty Items sends an empty list.
                foreach (ScaleProduct item in e.Item.Items)
                {
                    items.Add(item);
                }
            }
            catch (System.Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new ExceptionArgumentDidntRight("Argumnets didnt send in right mode !", ex);
            }

            Adapter.SendProductListToScale(owner.UniqueDeviceParameters[0].ToString(), (List<IScaleProduct>)items);
        }
        /// <summary>
        /// برای دریافت فاکتور بر اساس شماره فاکتور شناسایی شده در اسکیل
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن فرستاده می شود</param>
        public void GetFactor(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetFactor()", e.ToString(), "Request Done");
        }
        /// <summary>
        /// متدی جهت دریافت فاکتور بر اساس تاریخ
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن فرستاده می شود</param>
        public void GetFactorByDate(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetFactor()", e.ToString(), "Request Done");
        }

        /// <summary>
        /// متدی جهت تنظیم زمان بر اساس پیامی که فرستاده می شود
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن فرستاده می شود</param>
        public void SetDateTime(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SetDateTime()", e.ToString(), "Request Done");
        }

        /// <summary>
        /// متدی جهت دریافت آخرین فاکتور ثبت شده در اسکیل
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void GetLastFactor(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetLastFactor()", "Request Done");
        }

        /// <summary>
        /// متدی جهت دریافت فاکتوهای خوانده نشده
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void GetUnReadFactors(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetUnReadFactors()", "Request Done");
        }

        /// <summary>
        /// متدی جهغ دریافت کالائی که خالی می باشد
        /// در حافظه اسکیل
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void GetFirstBlankMemoryNumber(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetFirstBlankMemoryNumber()", "Request Done");
        }

        /// <summary>
        /// متدی جهت دریافت زمان اسکیل
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void GetDateTime(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetDateTime()", "Request Done");
        }

        /// <summary>
        /// برای دریافت اطلاعات اسکیل مانند نام سرشماره و غیره
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void GetScaleInfo(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "GetScaleInfo()", "Request Done");
        }

        /// <summary>
        /// ایجاد ارتباط بین وسیله و اسکیل
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void Connect(object owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "Connect()", "Request Done");
            ScaleArguments parameters = new ScaleArguments(((BaseInfo)owner).UniqueDeviceParameters);
            // If Baudrate is null, Convert.ToInt32 gives 0 instead of throwing; non-numeric text
            // throws FormatException.
            Adapter.ConnectToScale(parameters.DeviceID, Convert.ToInt32(parameters.Baudrate));
        }

        /// <summary>
        /// ارسال پیام از ترای به حب برای فرستادن اطلاعات مورد نظر اسکیل به سمت ترای
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <param name="e">یک پیام را دریافت می کند که اطلاعات مورد نظر در آن فرستاده می شود</param>
        public void SetConfigs(BaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SetConfigs()", e.ToString(), "Request Done");
        }
        /// <summary>
        /// متدی جهت تنظیم حالت صفر شدن
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void SetZero(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SetZero()", "Request Done");
            var arguments = new ScaleArguments(owner.UniqueDeviceParameters);
            // SetZero, SetCalibration, SetTare and IsDeviceReady all turn DeviceID into a
            // destination address through IPs before calling the adapter.
            var uniqueIP = IPs.Instance.GetUniqueRecordByUniqueAddressAll(arguments.DeviceID).DestAddress;
            Adapter.SetZero(uniqueIP);
        }

        /// <summary>
        /// متدی جهت تنظیم حالت کالیبره
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void SetCalibration(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SetCalibration()", "Request Done");
            var arguments = new ScaleArguments(owner.UniqueDeviceParameters);
            var uniqueIP = IPs.Instance.GetUniqueRecordByUniqueAddressAll(arguments.DeviceID).DestAddress;
            Adapter.SetCalibration(uniqueIP);
        }

        /// <summary>
        /// متدی جهت برقراری ارتباط و دریافت توزین به صورت زنده
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void GetScaleWeight(BaseInfo owner)
        {
        }
        /// <summary>
        /// متدی جهت تنظیم حالت تیر کردن
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        public void SetTare(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SetTare()", "Request Done");
            var arguments = new ScaleArguments(owner.UniqueDeviceParameters);
            var uniqueIP = IPs.Instance.GetUniqueRecordByUniqueAddressAll(arguments.DeviceID).DestAddress;
            Adapter.SetTare(uniqueIP);
        }

        /// <summary>
        /// متدی جهت پاسخ به این سوال که آیا دستگاه اسکیل اماده می باشد
        /// </summary>
        /// <param name="owner">مشخصات دستگاهی که درخواست ما به آن تعلق دارد</param>
        /// <returns>پاسخ بودن یا عدم آماده بودن به صورت بولین می باشد</returns>
        public bool IsDeviceReady(BaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbose, "SetTare()", "Request Done");
            var arguments = new ScaleArguments(owner.UniqueDeviceParameters);
            var uniqueIP = IPs.Instance.GetUniqueRecordByUniqueAddressAll(arguments.DeviceID).DestAddress;
            return Adapter.IsDeviceReady(uniqueIP);
        }
        #endregion

    }
}
