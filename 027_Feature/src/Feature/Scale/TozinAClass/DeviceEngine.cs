// The feature engine of Scale.TozinAClass (missing from the first commit, which holds only its Requires): the router
// creates it by name and calls it by method name, as the other scale engines (024, 028, 029). It hands the requests to
// Requires.Adapter with the requester's DeviceID and sends the scale's events back under the EnEvent names.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Exceptions;
using Calbevan.Feature.Scale.TozinAClass.Requires;
using Calbevan.Loger;
using Calbevan.Tray.Common.Classes;
using MethodInfo = Calbevan.Feature.Base.MethodInfo;

namespace Calbevan.Feature.Scale.TozinAClass
{
    /// <summary>
    /// Sits between callers and Adapter: a request carries the scale's MAC in
    /// UniqueDeviceParameters[0] and is forwarded to Adapter under that key. Adapter callbacks come
    /// back as OnEvent, addressed to a list that holds only that MAC.
    /// </summary>
    public class DeviceEngine : NativeWindow, IDeviceEngine, IFeatureBase, IFeatureScaleDevice
    {
        /// <summary>
        /// Maps each connected scale's MAC to its port as text. It is filled by
        /// Adapter_OnDeviceConnected and emptied by Adapter_OnDeviceDisconnect. CheckScaleExist
        /// refuses requests whose MAC is not a key here.
        /// </summary>
        public Dictionary<object, string> ClientList { get; private set; }
        private readonly string section = "DeviceEngine";
        /// <summary>
        /// Created once in the constructor and never replaced, so every scale this engine serves
        /// shares it.
        /// </summary>
        private Adapter Adapter;
        /// <summary>
        /// Raised only through SendEvent. Its EventArgsOnEvent carries the recipient list and the
        /// message wrapped in a MessageParameterItem.
        /// </summary>
        public event EventHandler<EventArgsOnEvent> OnEvent;

        /// <summary>
        /// The four Adapter handlers are attached here, before any request can reach Adapter, so
        /// that a scale's connection is recorded in ClientList from the start.
        /// </summary>
        public DeviceEngine()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Create TozinAClass Object");
            ClientList = new Dictionary<object, string>();
            Adapter = new Adapter();
            Adapter.OnDeviceConnected += Adapter_OnDeviceConnected;
            Adapter.OnDeviceDisconnect += Adapter_OnDeviceDisconnect;
            Adapter.OnGetProductFromScale += Adapter_OnGetProductFromScale;
            Adapter.OnGetFactorFromScale += Adapter_OnGetFactorFromScale;
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Done");
        }

        #region Events of the scale

        /// <summary>
        /// The handler body is wrapped so that an exception is logged rather than thrown back into
        /// Adapter's callback.
        /// </summary>
        void Adapter_OnDeviceConnected(IScaleDevice device)
        {
            try
            {
                // Uses the indexer rather than Add, so a second connect from the same MAC replaces
                // its port instead of throwing.
                ClientList[device.Detail.Mac] = device.Detail.Port.ToString();
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.OnScaleConnect.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo { MacAddress = device.Detail.Mac }
                });
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// Remove returns false without throwing when the MAC was never added. Once the MAC is
        /// removed, CheckScaleExist refuses that scale's requests.
        /// </summary>
        void Adapter_OnDeviceDisconnect(IScaleDevice device)
        {
            try
            {
                ClientList.Remove(device.Detail.Mac);
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>()
                {
                    Name = EnEvent.OnScaleDisconnect.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo { MacAddress = device.Detail.Mac }
                });
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        void Adapter_OnGetProductFromScale(IScaleDevice device, List<IScaleProduct> productList)
        {
            try
            {
                // The product list goes out as it came, addressed to the scale's MAC under
                // OnGetProducts.
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItems<IScaleProduct>>()
                {
                    Name = EnEvent.OnGetProducts.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItems<IScaleProduct> { MacAddress = device.Detail.Mac, Items = productList }
                });
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// Downcasts the factor to ScaleFactorBase. An IScaleFactor of another type throws
        /// InvalidCastException, which the catch logs, and no OnGetFactor is sent.
        /// </summary>
        void Adapter_OnGetFactorFromScale(IScaleDevice device, IScaleFactor factor)
        {
            try
            {
                SendEvent(GetUnigueArray(device.Detail.Mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>>()
                {
                    Name = EnEvent.OnGetFactor.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleFactorBase> { MacAddress = device.Detail.Mac, Item = (ScaleFactorBase)factor }
                });
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        #endregion

        /// <summary>
        /// Builds the recipient list for an event. A MAC of "02CA1E00FFFF" gives ["02CA1E00FFFF"],
        /// and a null MAC gives an empty list.
        /// </summary>
        List<object> GetUnigueArray(string mac)
        {
            List<object> UniqueArray = new List<object>();
            if (mac != null)
                UniqueArray.Add(mac);
            return UniqueArray;
        }

        /// <summary>
        /// Logs the recipients joined by commas, then raises OnEvent. Exceptions thrown by
        /// subscribers are logged here rather than passed back to the handler or request that sent
        /// the event.
        /// </summary>
        void SendEvent(List<object> UniqueArray, MessageArgument Argument)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SendEvent", string.Join(",", UniqueArray), Argument);
            try
            {
                OnEvent?.Invoke(this, new EventArgsOnEvent(UniqueArray, new MessageParameterItem<MessageArgument> { Item = Argument }));
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(exception);
            }
        }

        /// <summary>
        /// An owner with no unique parameters passes unchecked. Otherwise parameter 0 must be a
        /// ClientList key. For example, with ClientList holding only "A" and parameters ["B", "x"],
        /// the method throws ExceptionDeviceDidntExist naming B, x and the known keys "A". The
        /// message also reads parameter 1.
        /// </summary>
        void CheckScaleExist(DeviceBaseInfo owner)
        {
            if (owner.UniqueDeviceParameters.Count == 0)
                return;
            if (ClientList.ContainsKey(owner.UniqueDeviceParameters[0].ToString()))
                return;
            throw new ExceptionDeviceDidntExist(string.Format("Scale with IP '{0}' and name '{1}' didnt exist! devices = ({2})",
                owner.UniqueDeviceParameters[0], owner.UniqueDeviceParameters[1], string.Join(",", ClientList.Keys)));
        }

        /// <summary>
        /// Gives the same key that ClientList and CheckScaleExist use, so every request below
        /// addresses the scale that the check accepted.
        /// </summary>
        string ScaleMac(DeviceBaseInfo owner) => owner.UniqueDeviceParameters[0].ToString();

        /// <summary>
        /// The owner is cast with "as", so an object that is not a DeviceBaseInfo reaches
        /// CheckScaleExist as null.
        /// </summary>
        public void OnMethodBegin(object owner)
        {
            CheckScaleExist(owner as DeviceBaseInfo);
        }

        public void OnMethodEnd(object owner)
        {
        }

        /// <summary>
        /// Does not consult ClientList. ScaleArguments derives DeviceID and ScaleNumber from the
        /// unique parameters, and the scale enters ClientList only when Adapter reports
        /// OnDeviceConnected.
        /// </summary>
        public void Connect(object owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Connect()", "Request Done");
            ScaleArguments arguments = new ScaleArguments((owner as DeviceBaseInfo).UniqueDeviceParameters);
            Adapter.ConnectToScale(arguments.DeviceID, arguments.ScaleNumber);
        }

        /// <summary>
        /// Echoes the request's text back as OnTest. The reply is addressed to all of the owner's
        /// unique parameters, not just the MAC.
        /// </summary>
        public void Test(object owner, MessageParameterItem<string> e)
        {
            SendEvent((owner as DeviceBaseInfo).UniqueDeviceParameters, new MessageArgumentEventItem<string>() { Name = EnEvent.OnTest.ToString(), Item = e.Item });
        }

        public void GetMethods(object owner)
        {
            // Reflects over the public methods of IFeatureScaleDevice and wraps each one in the
            // feature's MethodInfo. The list is sent as a single OnGetMethods event.
            var methods = new MessageArgumentEventItems<MethodInfo>() { Name = EnEvent.OnGetMethods.ToString(), Items = new List<MethodInfo>() };
            foreach (System.Reflection.MethodInfo item in typeof(IFeatureScaleDevice).GetMethods())
                methods.Items.Add(new MethodInfo(item));
            SendEvent((owner as DeviceBaseInfo).UniqueDeviceParameters, methods);
        }

        public void ClearProducts(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "ClearProducts()", "Request Done");
            Adapter.ClearAllProductFromMemory(ScaleMac(owner));
        }

        public void RemoveProductByMemoryNumber(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "RemoveProductByMemoryNumber()", e.ToString(), "Request Done");
            // The memory number reaches Adapter as text, so 12 becomes "12".
            Adapter.ClearProductFromScaleByMemoryNumber(ScaleMac(owner), e.Item.MemoryNumber.ToString());
        }

        public void SetDateTime(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetDateTime()", e.ToString(), "Request Done");
            // Sends five fields as unpadded text and drops the seconds. For example, 16:45:30 on
            // the 7th of May gives "5", "7", "16", "45", with the year in full. DateTime.Kind is
            // ignored here.
            Adapter.SetRealTimeClock(ScaleMac(owner), e.Item.DateTime.Year.ToString(), e.Item.DateTime.Month.ToString(),
                e.Item.DateTime.Day.ToString(), e.Item.DateTime.Hour.ToString(), e.Item.DateTime.Minute.ToString());
        }

        public void SetConfigs(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetConfigs()", e.ToString(), "Request Done");
            Adapter.SetConfig(ScaleMac(owner), e.Item.Item);
        }

        public void GetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProducts()", e.ToString(), "Request Done");
            // The slice start and length go as text: MemoryNumber 1 with Count 10 gives "1", "10".
            Adapter.GetProductListFromScale(ScaleMac(owner), e.Item.MemoryNumber.ToString(), e.Item.Count.ToString());
        }

        public void GetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetProduct()", e.ToString(), "Request Done");
            Adapter.GetProductByMemoryNumber(ScaleMac(owner), e.Item.MemoryNumber.ToString());
        }

        public void GetFactor(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFactor()", e.ToString(), "Request Done");
            Adapter.GetFactor(ScaleMac(owner), e.Item.MemoryNumber.ToString());
        }

        public void GetFactorByDate(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "GetFactorByDate()", e.ToString(), "Request Done");
            // The date string is passed on unchanged, with no parsing or validation here.
            Adapter.GetFactor(ScaleMac(owner), e.Item.MemoryNumber.ToString(), e.Item.Date);
        }

        public void SetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetProducts()", e.ToString(), "Request Done");
            // Copies the items into an IScaleProduct list, because that is the element type
            // Adapter's method takes. An empty Items list sends an empty list.
            var products = new List<IScaleProduct>();
            try
            {
                foreach (var item in e.Item.Items)
                    products.Add(item);
            }
            catch (Exception exception)
            {
                // A failure while walking the items, such as Items being null, is rethrown as
                // ExceptionArgumentDidntRight with the original exception as its inner exception.
                throw new ExceptionArgumentDidntRight("Argumnets didnt send in right mode !", exception);
            }
            Adapter.SendProductListToScale(ScaleMac(owner), products);
        }

        public void SetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "SetProduct()", e.ToString(), "Request Done");
            // A single product takes the same Adapter path as a list of one. This path has no
            // wrapping try, so a null e.Item throws directly.
            Adapter.SendProductListToScale(ScaleMac(owner), new List<IScaleProduct> { e.Item.Item });
        }

        public void GetDateTime(DeviceBaseInfo owner)
        {
            Adapter.GetDateTime(ScaleMac(owner));
        }

        public void GetLastFactor(DeviceBaseInfo owner)
        {
            Adapter.GetLastFactor(ScaleMac(owner));
        }

        public void GetUnReadFactors(DeviceBaseInfo owner)
        {
            Adapter.GetUnReadFactorsFromScale(ScaleMac(owner));
        }

        public void GetFirstBlankMemoryNumber(DeviceBaseInfo owner)
        {
            Adapter.FindFirstBlankMemoryNumber(ScaleMac(owner), "0");
        }

        public void GetScaleInfo(DeviceBaseInfo owner)
        {
            Adapter.GetScaleInfo(ScaleMac(owner));
        }

        public void GetScaleWeight(DeviceBaseInfo owner)
        {
            Adapter.GetScaleWeight(ScaleMac(owner));
        }

        /// <summary>
        /// The only request here that returns its answer to the caller; every other public method
        /// returns void.
        /// </summary>
        public bool IsDeviceReady(DeviceBaseInfo owner)
        {
            return Adapter.IsDeviceReady(ScaleMac(owner));
        }

        public void SetZero(DeviceBaseInfo owner)
        {
            Adapter.SetZero(ScaleMac(owner));
        }

        public void SetTare(DeviceBaseInfo owner)
        {
            Adapter.SetTare(ScaleMac(owner));
        }

        public void SetCalibration(DeviceBaseInfo owner)
        {
            Adapter.SetCalibration(ScaleMac(owner));
        }
    }
}
