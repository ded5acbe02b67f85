/*
 * Wraps a scale connector reached over the network and exposes it through the IScaleDevice events,
 * finding the scale's IP from its MAC address. A background thread retries the connection until
 * ConnectToScale returns 0 and then starts invoice polling. The disconnect event can restart that
 * loop when auto-reconnect was requested. Each received invoice becomes a ScaleFactor whose item
 * product codes come from the cached products; it is saved to FactorStorage, raised as an event,
 * and then deleted from the device. Every device command stops invoice polling first and restarts
 * it in a finally block, so commands and invoice reads never overlap on the connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Base;
using System.Threading;
using Calbevan.Feature.Scale.Define.Storage;
using CyveVel;
using Calbevan.Loger;
using Calbevan.Tray.Common;
using Calbevan.Feature.Exceptions;
namespace Calbevan.Feature.Scale.TozinLabel.Requires
{
    public class ScaleDevice : IScaleDevice, IDisposable
    {
        public event OnDisconnectDeviceDelegate OnDeviceDisconnect;
        public event OnConnectDeviceDelegate OnDeviceConnected;
        public event OnGetProductFromScaleDelegate OnGetProductFromScale;
        public event OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;
        public event OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;
        public event OnDeliveredProductToDeviceDelegate OnDeliveredProductToDevice;
        public event OnTimeClockDeviceDelegate OnGetTimeClock;
        public event OnGetDateTimeDeviceDelegate OnGetDateTime;
        public event OnGetFactorFromScaleDelegate OnGetFactorFromScale;
        public event OnClearAllMemoryClientDelegate OnClearAllMemory;
        public event OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;
        public event OnDeviceInfoDelegate OnDeviceInfo;
        public event OnGetWeightDelegate OnGetWeight;
        readonly string section = "ScaleDevice";
        public ScaleConnector Device { get; }
        public bool Terminated { get; private set; }
        public IScaleDetail Detail { get; private set; }
        public ListFactores FactorStorage { get; private set; }
        public ListProducts ProductStorage { get; private set; }
        public bool IsConnected => _Connected;
        /// <summary>
        /// Set by the first GetProductByMemoryNumber call, so the full product list is downloaded
        /// from the scale once before later lookups use only the cache.
        /// </summary>
        public bool FirstProductRequest { get; private set; }

        /// <summary>
        /// The lookup result is dereferenced directly, so a record must exist for this MAC. Detail
        /// holds only the Mac until a successful connect or GetScaleInfo replaces it. Both storages
        /// open buffer databases tagged with the TozinLabel scale type.
        /// </summary>
        public ScaleDevice(string macAddress, int port)
        {
            var conn = Calbevan.Common.NetworkTools.IPs.Instance.GetUniqueRecordByUniqueAddressAll(macAddress);
            Detail = new ScaleDetail() { Mac = macAddress };
            Device = new ScaleConnector(conn.DestAddress.ToString(), port, false);
            Device.DeviceDisconected += Device_DeviceDisconected;
            Device.InvoiceReceived += Device_InvoiceReceived;
            FactorStorage = new ListFactores(CalbevanTrayPaths.Instance.DbScaleBufferFactors, Tray.Defines.Enums.Scale.EnScaleType.TozinLabel);
            ProductStorage = new ListProducts(CalbevanTrayPaths.Instance.DbScaleBufferProducts, Tray.Defines.Enums.Scale.EnScaleType.TozinLabel);

        }

        /// <summary>
        /// Polling is paused while the new invoices are processed and deleted, and the finally
        /// block resumes it even if processing throws. If the first delete pass throws, deletion is
        /// tried once more; each failure is only logged.
        /// </summary>
        private void Device_InvoiceReceived(object sender, CyveVel.InvoiceReceivedEventArgs e)
        {
            var scale = (ScaleConnector)sender;

            try
            {
                scale.StopGetInvoice();

                // Read all completed factors from buffer
                RiseInvoice(e.NewInvoice);

                try
                {
                    DeleteReceiveLogs(scale, e.NewInvoice);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    try
                    {
                        DeleteReceiveLogs(scale, e.NewInvoice);
                    }
                    catch (Exception ex2)
                    {
                        Log.Instance.WriteNew(ex2);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            finally
            {
                scale.StartGetInvoice();
            }

        }

        /// <summary>
        /// Makes up to 10 delete attempts per invoice FID and stops at the first call that returns
        /// 0. i reaches 0 only when all ten attempts fail. For example, success on the third try
        /// breaks with i at 8 and logs nothing. A null scale skips the whole list.
        /// </summary>
        private static void DeleteReceiveLogs(ScaleConnector scale, List<InvoiceHeader> Header)
        {
            int FID = 0;
            var d = scale;
            if (d != null)
            {
                foreach (InvoiceHeader m in Header)
                {
                    FID = m.FID;
                    int i = 10;
                    do
                    {
                        var removeMessage = d.DeleteInvoice(FID);
                        if (removeMessage == 0)
                        {
                            break;
                        }
                        i--;
                    }
                    while (i != 0);
                    if (i == 0)
                        Log.Instance.WriteNew(LogMesssageType.Error, $"Cant Remove InvoiceId {FID}!");
                }
            }

        }

        /// <summary>
        /// Sets each item's ProductCode to the Code of the cached product at the same memory number
        /// on this scale, or "0" when no product is cached or its code is empty. The factor is
        /// upserted before the event fires, so handlers can already find it in storage. A failure
        /// on one invoice is logged and the loop moves on to the next.
        /// </summary>
        private void RiseInvoice(List<InvoiceHeader> items)
        {
            try
            {
                foreach (var I in items)
                {
                    try
                    {
                        var factor = new ScaleFactor(I);
                        factor.ScaleMac = Detail.Mac;
                        factor.ScaleName = Detail.ID.ToString();
                        
                        foreach (FactorItemBase item in factor.Items)
                        {
                            var deviceproduct = ProductStorage.GetProduct(Detail.Mac, item.MemoryNumber);
                            if (string.IsNullOrEmpty(deviceproduct?.Code))
                            {
                                item.ProductCode = 0.ToString();
                            }
                            else
                            {
                                item.ProductCode = deviceproduct?.Code;
                            }
                        }
                        this.FactorStorage.UpsetFactor(factor);
                        this.OnGetFactorFromScale?.Invoke(this, factor);
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// True only after a successful connect; the disconnect handler clears it.
        /// </summary>
        bool _Connected = false;
        /// <summary>
        /// Non-null while a connect loop runs, which stops a second loop from starting.
        /// </summary>
        Thread ThreadConnecting = null;
        /// <summary>
        /// Set by Connect(bool) and read by the disconnect handler to decide whether to reconnect.
        /// </summary>
        bool autoConnect = false;

        /// <summary>
        /// Terminated is set only by Disconnect and nothing in this class clears it, so after
        /// Disconnect this instance never reconnects.
        /// </summary>
        public bool CanConnect => !Terminated;

        /// <summary>
        /// Raises OnDeviceDisconnect before any reconnect attempt. Connect does nothing if a
        /// connect loop is still running.
        /// </summary>
        private void Device_DeviceDisconected(object sender, EventArgs e)
        {
            _Connected = false;
            OnDeviceDisconnect?.Invoke(this);
            if (autoConnect && CanConnect)
            {
                Connect();
            }
        }

        public void Dispose()
        {
            try
            {
                Device?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        public void Connect(bool TryAutoReconnect)
        {
            autoConnect = TryAutoReconnect;
            Connect();
        }

        /// <summary>
        /// The thread retries every 1 s after a non-zero result and every 2 s after an exception,
        /// until it connects or Terminated is set. On success it replaces Detail, starts polling,
        /// marks the device connected and raises OnDeviceConnected, in that order. The finally
        /// block clears ThreadConnecting so a later disconnect can start a new loop.
        /// </summary>
        private void Connect()
        {
            if (ThreadConnecting == null)
            {
                ThreadConnecting = new Thread(() =>
                {
                    try
                    {
                        while (!Terminated)
                        {
                            try
                            {
                                var detail = Device.ConnectToScale();
                                if (detail.Result == 0)
                                {
                                    lock (Detail)
                                    {
                                        Detail = new ScaleDetail(detail);
                                    }
                                    Device.StartGetInvoice();
                                    _Connected = true;
                                    OnDeviceConnected?.Invoke(this);
                                    return;
                                }
                                else
                                {
                                    Thread.Sleep(1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Instance.WriteNew(ex);
                                Thread.Sleep(2000);
                            }
                        }
                    }
                    finally
                    {
                        ThreadConnecting = null;
                    }
                })
                { Name = $"Connecting_Device_{Device.IP}", IsBackground = true };
                ThreadConnecting.Start();
            }
        }

        /// <summary>
        /// Setting Terminated first ends any running connect loop at its next check and stops the
        /// disconnect event from reconnecting.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                Terminated = true;
                Device?.DisconnectFromScale();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Sends a clear command for memory number 0 in DeleteAll mode.
        /// </summary>
        public void ClearAllProductFromMemory()
        {
            ClearProductFromScaleByMemoryNumber("0");
        }

        public void ClearProductFromScaleByMemoryNumber(string MemoryNumber)
        {
            // Convert.ToInt32 throws on a non-numeric memory number, before anything is sent.
            var items = new List<PluItems>() { new PluItems { SendType = SendType.CLR, PluNo = Convert.ToInt32(MemoryNumber), DeleteFlag = DeletePLUMode.DeleteAll } };
            SendProducts(items);
        }

        /// <summary>
        /// Makes up to 5 attempts, each after a 100 ms pause, and returns at the first SendPLU
        /// result of 0. After five non-zero results it throws ExceptionDeviceDidntResponse. The
        /// finally block restarts polling on both success and failure.
        /// </summary>
        private void SendProducts(List<PluItems> item)
        {
            int index = 0;
            try
            {
                Device.StopGetInvoice();
                do
                {
                    Thread.Sleep(100);
                    index++;
                    if (Device.SendPLU(item) == 0)
                    {
                        return;
                    }
                }
                while (index != 5);
                throw new ExceptionDeviceDidntResponse();
            }
            finally
            {
                Device.StartGetInvoice();
            }
        }
        /// <summary>
        /// Uses the same five-attempt retry as SendProducts, but for hot keys.
        /// </summary>
        private void SendHotKeys(List<HotKeyItem> item)
        {
            int index = 0;
            try
            {
                Device.StopGetInvoice();
                do
                {
                    Thread.Sleep(100);
                    index++;
                    if (Device.SendHotKey(item) == 0)
                    {
                        Device.StartGetInvoice();
                        return;
                    }
                }
                while (index != 5);
                throw new ExceptionDeviceDidntResponse();
            }
            finally
            {
                Device.StartGetInvoice();
            }
        }

        /// <summary>
        /// The first call downloads the full list, which also raises OnGetProductFromScale with
        /// every product. The one-item event is raised only when the cache holds this memory number
        /// for this scale's MAC. Exceptions are caught and ignored, so a failed lookup raises no
        /// event. The flag is set before the download, so a failed download is not tried again on
        /// later calls.
        /// </summary>
        public void GetProductByMemoryNumber(string memoryNumber)
        {
            try
            {
                if (!FirstProductRequest)
                {
                    FirstProductRequest = true;
                    GetProductListFromScale("0", "0");
                }

                var product = this.ProductStorage.Collection.FindOne(item => item.MemoryNumber == memoryNumber && item.ScaleID == Detail.Mac);
                if (product != null)
                {
                    OnGetProductFromScale?.Invoke(this, new List<IScaleProduct> { (IScaleProduct)product } );
                }
            }
            catch
            {
            }
        }

        public void GetProductListFromScale(string startIndex, string offset)
        {
            this.Device.StopGetInvoice();
            // Waits 1.5 s after stopping polling before talking to the device. The other commands
            // in this class use the same pause.
            System.Threading.Thread.Sleep(1500);
            try
            {
                var devicePLUs = Device.GetPLU();
                var shortcuts = Device.GetHotKey();


                // Remove all cach in memory
                this.ProductStorage.Collection.DeleteMany(item => true);
                var products = ScaleProductUtils.GetProducts(devicePLUs);
                // Products are keyed by memory number, ignoring case. Add throws if two PLUs share
                // a memory number, and that happens after the cache has already been emptied.
                var dic = new Dictionary<string, IScaleProduct>(StringComparer.OrdinalIgnoreCase);
                foreach (var p in products)
                {
                    p.ScaleID = this.Detail.Mac;
                    dic.Add(p.MemoryNumber, p);
                }
                foreach (var pItem in shortcuts)
                {
                    IScaleProduct target;
                    // A hot key whose PluNo matches no product is ignored.
                    if (dic.TryGetValue(pItem.PluNo.ToString(), out target))
                    {
                        target.Shortcut = new ScaleHotKey() { Group = pItem.Group, KeyNumber = pItem.KeyNo, MemoryNumber = pItem.PluNo, PageNumber = pItem.PageNo };
                    }
                }


                this.ProductStorage.Collection.Insert(products);
                this.OnGetProductFromScale?.Invoke(this, new List<IScaleProduct>(products));
            }
            finally
            {
                this.Device.StartGetInvoice();
            }
        }

        /// <summary>
        /// PLUs are sent first, then hot keys for the products that have a Shortcut. The cache is
        /// upserted only after both sends succeed, because a send that throws ends the method. Each
        /// product must derive from ScaleProductBase for the cast when storing.
        /// </summary>
        public void SendProductListToScale(List<IScaleProduct> productList)
        {
            // Send PLU To Scale
            List<PluItems> scaleProducts = ScaleProductUtils.GetProducts(productList);
            SendProducts(scaleProducts);

            var ShourtKeys = new List<HotKeyItem>();
            foreach (var pItem in productList)
            {
                if (pItem.Shortcut != null)
                {
                    ShourtKeys.Add(new HotKeyItem
                    {
                        Group = pItem.Shortcut.Group,
                        KeyNo = pItem.Shortcut.KeyNumber,
                        PageNo = pItem.Shortcut.PageNumber,
                        PluNo = Convert.ToInt32(pItem.MemoryNumber)
                    });
                }
            }
            SendHotKeys(ShourtKeys);

            // Add products to DB
            foreach (var p in productList)
            {
                p.ScaleID = Detail.Mac;
                ProductStorage.UpsetProduct((ScaleProductBase)p);
            }
        }

        public void SetRealTimeClock(string year, string month, string day, string hour, string minut)
        {
            this.Device.StopGetInvoice();
            System.Threading.Thread.Sleep(1500);
            try
            {
                // Seconds are always 0. The DateTime constructor throws on out-of-range parts such
                // as month "13", before anything is sent.
                if (this.Device.SendDateTime(new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(hour), Convert.ToInt32(minut), 0)) != 0)
                {
                    throw new ExceptionDeviceDidntResponse();
                }
            }
            finally
            {
                this.Device.StartGetInvoice();
            }
        }
        /// <summary>
        /// Gets detail and name of device from scale and rise OnDeviceInfo event
        /// OnDeviceInfo(this);
        /// </summary>
        public void GetScaleInfo()
        {
            Device.StopGetInvoice();
            System.Threading.Thread.Sleep(1500);
            try
            {
                var detail = Device.GetScaleDetail();
                Detail = new ScaleDetail(detail);
                OnDeviceInfo?.Invoke(this);
            }
            finally
            {
                Device.StartGetInvoice();
            }
        }

        /// <summary>
        /// Only the name, store name and ID are sent. Detail is not updated here, so OnDeviceInfo
        /// handlers see the previous Detail.
        /// </summary>
        public void SetConfig(IScaleDetail detail)
        {
            this.Device.StopGetInvoice();
            System.Threading.Thread.Sleep(1500);
            try
            {
                this.Device.SendSetting(new Setting
                {
                    DeviceName = detail.Name,
                    StoreName = detail.StoreName,
                    DeviceNumber = detail.ID
                });
                this.OnDeviceInfo?.Invoke(this);
            }
            finally
            {
                this.Device.StartGetInvoice();
            }
        }

        /// <summary>
        /// Reads only local factor storage, never the device, and raises the event once per stored
        /// factor matching this MAC and memory number.
        /// </summary>
        public void GetFactor(string MemoryNumber)
        {
            var l = this.FactorStorage.GetFactor(Detail.Mac, MemoryNumber);
            if (l != null)
            {
                foreach (var factor in l)
                {
                    this.OnGetFactorFromScale?.Invoke(this, (IScaleFactor)factor);
                }
            }
        }

        public void GetLastFactor()
        {
        }

        public int PriceDivTo
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public void DeliveredFactor(string MemoryNumber)
        {
            throw new NotSupportedException();
        }

        public void DisablePassword()
        {
            throw new NotSupportedException();
        }

        public void EnablePassword()
        {
            throw new NotSupportedException();
        }

        public void FindFirstBlankMemoryNumber(string startMemoryNumberFrom)
        {
            throw new NotSupportedException();
        }

        public void GetDateTime()
        {
            throw new NotSupportedException();
        }

        public void GetPassword()
        {
            throw new NotSupportedException();
        }

        public void SetPassword(string password)
        {
            throw new NotSupportedException();
        }

        public void GetUnReadFactorsFromScale()
        {
            throw new NotSupportedException();
        }

        public void GetScaleWeight()
        {
            throw new NotSupportedException();
        }

        public void SetZero()
        {
            throw new NotSupportedException();
        }

        public void SetTare()
        {
            throw new NotSupportedException();
        }

        public void SetCalibration()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The stored result is cast to a single IScaleFactor and raised once.
        /// </summary>
        public void GetFactor(string memoryNumber, string date)
        {
            var l = this.FactorStorage.GetFactor(Detail.Mac, memoryNumber, date);
            if (l != null)
            {
                this.OnGetFactorFromScale?.Invoke(this, (IScaleFactor)l);
            }
        }
    }
}
