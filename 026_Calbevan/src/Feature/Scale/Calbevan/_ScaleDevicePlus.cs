/*
 * Drives one Calbevan weighing scale, over a serial COM port or through a shared LAN adapter, and
 * turns its replies into events and locally stored factors and products. Requests go out through
 * the SolriVel object in this ScaleID's slot; getResponse then waits for the scale to become idle,
 * and ProcessResponse hands the reply to the Normal and Plus parsers in an order chosen by
 * ProtocoleVersion, which raise events such as OnGetWeight or OnGetOneProductFromScale. Sale
 * packets arrive through ReceiveSale_ReceiveHandler, are grouped into factors by RiseInvoice and
 * saved to FactorStorage before OnGetFactorFromScale fires on a worker thread. A serial scale
 * needs Connect first, since its adapter is built on a background thread that retries every five
 * seconds until IsConnected holds or Disconnect sets Terminated.
 */
namespace Calbevan.Feature.Scale.Calbevan.Requires
{
    using Common;
    using Base.Scale.Hardware;
    using Scale.Define.Storage;
    using Loger;
    using Log = Loger;
    using Tray.Defines.Enums.Scale;
    using static Common.NetworkTools;
    using Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using IScaleDetail = Base.IScaleDetail;
    using IScaleFactor = Base.IScaleFactor;
    using IScaleProduct = Base.IScaleProduct;
    using ScaleFactorBase = Base.ScaleFactorBase;
    using ScaleProductBase = Base.ScaleProductBase;
    using EnProductType = Base.EnProductType;
    using Tray.Common;
    using NewDLL;



    public partial class ScaleDevicePlus : IScaleDevice, IDisposable
    {
        /// <summary>
        /// Non-null only while the serial connect thread runs. Connect checks it so a second call
        /// does not start a second retry loop, and the thread's finally block clears it when the
        /// thread connects or stops.
        /// </summary>
        private Thread ThreadConnecting;
        /// <summary>
        /// Handlers run synchronously on the thread that produced the data: the caller's thread for
        /// request methods, the connect thread, the adapter's sale-packet callback, or the
        /// per-factor worker in RiseInvoice. Handler exceptions for OnDeviceConnected in the
        /// connect thread and for OnGetFactorFromScale in RiseInvoice are logged; one thrown by a
        /// handler raised inside a parser is wrapped and rethrown out of getResponse.
        /// </summary>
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
        /// <summary>
        /// Set only through Connect(bool); Device_DeviceDisconected reads it to decide whether to
        /// start connecting again.
        /// </summary>
        private bool autoConnect = false;
        public delegate bool AppendSaleDelegate(ref LinkedList<object[]> result);

        /// <summary>
        /// For LAN, the adapter passed to the constructor, which keeps scales in solriVels slots
        /// indexed by ScaleID. For serial, null until the connect thread builds one, and replaced
        /// each time that thread rebuilds it.
        /// </summary>
        private NewSolriVel Device { get; set; }

        /// <summary>
        /// Fixed by the constructor used: true for the COM constructor, false for the LAN one.
        /// Connect starts its retry thread only for serial scales.
        /// </summary>
        public bool IsSerialDevice { get; }

        /// <summary>
        /// True until Disconnect sets Terminated; Device_DeviceDisconected checks it before
        /// reconnecting.
        /// </summary>
        public bool CanConnect => !Terminated;

        /// <summary>
        /// Ratio between program prices and device prices: values read from the scale are
        /// multiplied by it and values sent are divided by it. With 10, a device price of 1250
        /// becomes 12500, and 12500 goes back to the scale as 1250.
        /// </summary>
        public int PriceDivTo { get; set; }
        public BaudRate Baudrate { get; private set; }
        /// <summary>
        /// Set by Disconnect; once true, CanConnect is false and both loops of the serial connect
        /// thread stop at their next check.
        /// </summary>
        public bool Terminated { get; private set; }

        public int ScaleID { get; private set; }

        public bool FirstProductRequest { get; private set; }

        /// <summary>
        /// Detail.Mac is the key for stored products and factors: the COM number as text for serial
        /// scales, and the unique address looked up from the scale's IP for LAN scales.
        /// </summary>
        public IScaleDetail Detail { get; private set; }
        public global::Calbevan.Feature.Scale.Define.Storage.ListFactores FactorStorage { get; private set; }
        public global::Calbevan.Feature.Scale.Define.Storage.ListProducts ProductStorage { get; private set; }

        private readonly string section = "ScaleDevicePlus";

        /// <summary>
        /// Factors still being assembled from sale rows by RiseInvoice. Each stays here for about
        /// half a second until its worker thread removes and publishes it; lookups and the worker's
        /// removal lock on this list.
        /// </summary>
        private List<ScaleFactor> factors = new List<ScaleFactor>();

        /// <summary>
        /// Besides answering, the getter copies the adapter's slot for ScaleID into SolriVel
        /// whenever that slot is non-null, so code that checks IsConnected and then uses SolriVel
        /// works on the current object. A serial scale counts as connected when it has no IP
        /// address and its port is open and active; a LAN scale when its address is non-empty and
        /// isActiveIPport is set. With no adapter and no earlier SolriVel it returns false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (Device?.solriVels[ScaleID] != null)
                    SolriVel = Device.solriVels[ScaleID];

                if (SolriVel == null)
                    return false;
                return (SolriVel.addressIP.Length == 0 && SolriVel.isPortOpen && SolriVel.isActive) || (SolriVel.addressIP.Length > 0 && SolriVel.isActiveIPport);
            }
        }

        /// <summary>
        /// Plus when the scale object reports isNewProtocol, otherwise Normal, including when
        /// SolriVel is null. The ?? operator binds before ?:, so this getter never yields Unknown.
        /// </summary>
        public calbevanProtocolNames ProtocoleVersion
        {
            get => SolriVel?.isNewProtocol ?? false ? calbevanProtocolNames.Plus : calbevanProtocolNames.Normal;
        }

        /// <summary>
        /// The per-scale object kept by the device library in slot ScaleID. Requests are sent
        /// through it, and its Answer, ErrComment, receiveCommandNumber and status flags hold the
        /// last reply that getResponse reads.
        /// </summary>
        public SolriVel.SolriVel SolriVel { get; private set; }

        /// <summary>
        /// برای سریال
        /// </summary>
        /// <param name="ScaleIDIn"></param>
        /// <param name="ScaleName"></param>
        /// <param name="baudrate"></param>
        /// <param name="PriceDivTo"></param>
        public ScaleDevicePlus(int ScaleIDIn,int ScaleName, BaudRate baudrate = BaudRate.Baudrate115200, int PriceDivTo = 1)
        {
            // A serial scale needs no adapter yet: Device stays null and SolriVel unset until
            // Connect's thread builds the COM adapter, so IsConnected is false and the request
            // methods throw until then.
            Log.Log.Instance.WriteNew(LogMesssageType.Debug, "ScaleDevicePlus", "Start", "serial", ScaleIDIn, baudrate, PriceDivTo);
            ScaleID = ScaleIDIn;
            Baudrate = baudrate;
            this.PriceDivTo = PriceDivTo;
            IsSerialDevice = true;
            // Mac and Port both take ScaleID, which also names the port COM<ScaleID> when the
            // adapter is built; ID holds the separate scale name number.
            Detail = new ScaleDetail();
            ((ScaleDetail)Detail).Mac = ScaleIDIn.ToString();
            ((ScaleDetail)Detail).Port = ScaleIDIn;
            ((ScaleDetail)Detail).ID = ScaleName;
            // Both storages open the shared Calbevan buffer databases; reads in this class key
            // them by Detail.Mac and memory number.
            FactorStorage = new ListFactores(CalbevanTrayPaths.Instance.DbScaleBufferFactors, EnScaleType.Calbevan);
            ProductStorage = new ListProducts(CalbevanTrayPaths.Instance.DbScaleBufferProducts, EnScaleType.Calbevan);
            Log.Log.Instance.WriteNew(LogMesssageType.Debug, "ScaleDevicePlus", "Done", "serial", ScaleIDIn, baudrate, PriceDivTo);
        }

        /// <summary>
        /// برای لن
        /// </summary>
        /// <param name="ScaleDeviceAdapter"></param>
        /// <param name="ScaleIDIn"></param>
        /// <param name="ScaleName"></param>
        /// <param name="PriceDivTo"></param>
        public ScaleDevicePlus(NewSolriVel ScaleDeviceAdapter, int ScaleIDIn, int ScaleName,int PriceDivTo = 1)
        {
            Log.Log.Instance.WriteNew(LogMesssageType.Debug, "ScaleDevicePlus", "Start", "lan", ScaleIDIn, PriceDivTo);
            this.PriceDivTo = PriceDivTo;
            Device = ScaleDeviceAdapter;
            ScaleID = ScaleIDIn;
            // The slot must already hold the scale, because Detail and the address lookup below
            // use it straight away.
            SolriVel = Device.solriVels[ScaleID];
            Detail = new ScaleDetail(SolriVel);
            // For LAN the Mac shown in Detail is the unique address recorded in the IPs registry
            // for this scale's IP.
            var uniqueRecord = IPs.Instance.GetUniqueRecordByDestAddressAll(SolriVel.addressIP);
            ((ScaleDetail)Detail).Mac = uniqueRecord.UniqueAddress;
            ((ScaleDetail)Detail).Port = ScaleIDIn;
            ((ScaleDetail)Detail).ID = ScaleName;
            // Reads the scale's identity during construction. The reply is parsed through
            // getResponse, so a scale that stays busy for about ten seconds or has its timeout
            // flag set makes the constructor throw.
            GetSerialNumber();
            FactorStorage = new ListFactores(CalbevanTrayPaths.Instance.DbScaleBufferFactors, EnScaleType.Calbevan);
            ProductStorage = new ListProducts(CalbevanTrayPaths.Instance.DbScaleBufferProducts, EnScaleType.Calbevan);
            // The adapter delivers sale packets for all of its scales to this handler, which keeps
            // only rows with this ScaleID and removes them from the list it was handed.
            ScaleDeviceAdapter.ReceiveSalePacketEvent += ReceiveSale_ReceiveHandler;
            Log.Log.Instance.WriteNew(LogMesssageType.Debug, "ScaleDevicePlus", "Done", "lan", ScaleIDIn, PriceDivTo);
        }







        /// <summary>
        /// Groups sale rows into factors and publishes each one after a short delay. A row that a
        /// pending factor accepts through IsMyFiled is added to it; otherwise it starts a new
        /// factor, which gets its own worker thread. The ref list is only read, never replaced.
        /// </summary>
        void RiseInvoice(ref List<object[]> items)
        {
            // Logs every incoming row as one comma-joined line before any processing, so the raw
            // packet is recorded even if grouping fails.
            var str = "";
            foreach (object[] item in items)
                str += String.Join(",", item) + "\n";
            Log.Log.Instance.WriteNew(LogMesssageType.CheckPoint, "RiseInvoice", str);

            try
            {
                // Errors are caught per row, so a malformed row is logged and the remaining rows
                // still go into factors.
                for (int i = 0; i < items.Count; i++)
                {
                    try
                    {
                        ScaleFactor SiteFactor = null;
                        var Header = items[i];
                        // Membership is decided from the header row itself; the first pending
                        // factor that accepts it wins.
                        lock (factors)
                            SiteFactor = factors.Find(item => item.IsMyFiled(Header));
                        // No pending factor claims the row: create one, register it so later rows
                        // can find it, and feed it this first row.
                        if (SiteFactor == null)
                        {
                            SiteFactor = new ScaleFactor();
                            factors.Add(SiteFactor);
                            SiteFactor.ProcessRow(Header);
                            // One worker per new factor. The 500 ms sleep is the grouping window:
                            // rows for the same factor arriving meanwhile, in this batch or a
                            // later one, are added by the else branch. After the window the factor
                            // leaves the pending list, so a later matching row starts a new
                            // factor.
                            new Thread(value =>
                            {
                                Thread.Sleep(500);
                                ScaleFactor factor = value as ScaleFactor;
                                lock (factors)
                                {
                                    var f = factor;
                                    try
                                    {
                                        // Finds the factor again by Number and Date and removes
                                        // that entry; if the comparison throws, the original
                                        // object is kept and removed instead.
                                        factor = factors.Find(row => row.Number == f.Number && row.Date == f.Date);
                                    }
                                    catch
                                    {
                                    }
                                    if (factor != null)
                                        factors.Remove(factor);
                                }

                                // Stamps the factor with this scale's identity, which is what
                                // GetFactor later uses to find it in FactorStorage.
                                factor.ScaleMac = Detail.Mac;
                                factor.ScaleName = Detail.ID.ToString();

                                foreach (var item in factor.Items)
                                    try
                                    {
                                        // Each item's product code comes from the product stored
                                        // for this scale and memory number; with no stored product
                                        // or an empty code it becomes "0".
                                        ScaleProductBase mem = ProductStorage.GetProduct(Detail.Mac, item.MemoryNumber);
                                        if (string.IsNullOrEmpty(mem?.Code))
                                            item.ProductCode = 0.ToString();
                                        else
                                            item.ProductCode = mem.Code;
                                        // Device prices become program prices: Price "1250" with
                                        // PriceDivTo 10 becomes "12500". Conversion uses the
                                        // current culture, and a value that fails to convert skips
                                        // the rest of that item's updates.
                                        item.Price = (Convert.ToDouble(item.Price) * PriceDivTo).ToString();
                                        item.UnitPrice = (Convert.ToDouble(item.UnitPrice) * PriceDivTo).ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        continue;
                                    }

                                try
                                {
                                    // A storage failure is logged but the event still fires, so
                                    // subscribers receive the factor even when it was not saved.
                                    FactorStorage.UpsetFactor(factor);
                                }
                                catch (Exception ex)
                                {
                                    Log.Log.Instance.WriteNew(new Exception("Cant Save factor in LocalDB!", ex));
                                }

                                try
                                {
                                    OnGetFactorFromScale?.Invoke(this, factor);
                                    Log.Log.Instance.WriteNew(LogMesssageType.CheckPoint, "RiseInvoce-InternalThread", factor);

                                }
                                catch (Exception ex)
                                {
                                    Log.Log.Instance.WriteNew(new Exception("Error in rise OnGetFactorFromScale event!", ex));
                                }
                            }) { }.Start(SiteFactor);
                        }
                        else
                            SiteFactor.ProcessRow(Header);

                    }
                    catch (Exception ex)
                    {
                        Log.Log.Instance.WriteNew(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Raises OnDeviceDisconnect and, when Connect(true) was used and Disconnect has not been
        /// called, starts connecting again.
        /// </summary>
        private void Device_DeviceDisconected(object sender, EventArgs e)
        {
            OnDeviceDisconnect?.Invoke(this);
            if (autoConnect && CanConnect)
                Connect();
        }

        /// <summary>
        /// Releases the adapter only; unlike Disconnect it leaves Terminated false, so CanConnect
        /// stays true.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Device?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Records whether a later disconnect should trigger a new attempt, then connects.
        /// </summary>
        public void Connect(bool TryAutoReconnect)
        {
            autoConnect = TryAutoReconnect;
            Connect();
        }

        /// <summary>
        /// Set by the serial connect thread when it ends, whether it connected or was stopped by
        /// Terminated, so a caller can wait for the outcome.
        /// </summary>
        public ManualResetEventSlim ConnectMethodDone = new ManualResetEventSlim();

        /// <summary>
        /// Starts the serial retry thread only when the scale is not connected, no such thread is
        /// running and the scale is serial; a LAN scale already has its adapter from the
        /// constructor. The connected check further down runs at once, so for a new serial scale it
        /// usually finds nothing and OnDeviceConnected comes later from the thread.
        /// </summary>
        private void Connect()
        {
            if (!IsConnected && ThreadConnecting == null && IsSerialDevice)
            {
                ThreadConnecting = new Thread(() =>
                 {
                     // Asks for a single-threaded apartment on this thread before any adapter is
                     // created on it; the return value is not checked.
                     Thread.CurrentThread.TrySetApartmentState(ApartmentState.STA);
                     try
                     {
                         // Outer loop: builds the COM adapter and enters the inner loop, and runs
                         // again only if building throws. It ends when Terminated is set or the
                         // inner loop returns after connecting.
                         while (IsSerialDevice && !Terminated)
                         {
                             try
                             {
                                 #region اولین بار فراخوانی به ترازو
                                 CreateCalbevanDeviceAdapterWithSerialInfo();
                                 while (!Terminated)
                                 {
                                     try
                                     {
                                         // Slot still empty after building the adapter: wait five
                                         // seconds, build it again, and throw so the catch below
                                         // logs it and waits five more seconds, giving about ten
                                         // seconds between rebuilds.
                                         if (Device.solriVels[ScaleID] == null)
                                         {
                                             Log.Log.Instance.WriteNew(LogMesssageType.Debug, "Device didnt connect ! and scale object is null!" +
                                                 ""
                                                 + $"\nInputs{{{ScaleID}," +
                                                 $"Detail={Detail.ToString()}," +
                                                 $"Baudrate={Baudrate}," +
                                                 $"ProtocoleVersion={ProtocoleVersion}}}");
                                             Thread.Sleep(5000);
                                             CreateCalbevanDeviceAdapterWithSerialInfo();
                                             throw new Exception("Device didnt connect ! and scale object is null!" +
                                             ""
                                             + $"\nInputs{{{ScaleID}," +
                                             $"Detail={Detail.ToString()}," +
                                             $"Baudrate={Baudrate}," +
                                             $"ProtocoleVersion={ProtocoleVersion}}}");
                                         }

                                         // IsConnected here also copies the adapter's slot into
                                         // SolriVel, which the Detail rebuild and GetSerialNumber
                                         // below depend on.
                                         if (IsConnected)
                                         {
                                             // Subscribes sale packets on the adapter just built;
                                             // CreateCalbevanDeviceAdapterWithSerialInfo
                                             // unsubscribes from the old adapter before disposing
                                             // it.
                                             Device.ReceiveSalePacketEvent += ReceiveSale_ReceiveHandler;

                                             Log.Log.Instance.WriteNew(LogMesssageType.Debug, "Connect Success.");

                                             // Detail is rebuilt from the live scale object,
                                             // keeping Mac and Port from ScaleID and the
                                             // previously assigned ID.
                                             Detail = new ScaleDetail(SolriVel)
                                             {
                                                 Mac = ScaleID.ToString(),
                                                 Port = ScaleID,
                                                 ID = Detail.ID
                                             };
                                             // If reading the identity throws, the catch below
                                             // logs it and the loop tries again after five seconds
                                             // on the same adapter.
                                             GetSerialNumber();
                                             Log.Log.Instance.WriteNew(LogMesssageType.CheckPoint, "Connect", "Step1", Detail);

                                             Thread.Sleep(1000);
                                             Log.Log.Instance.WriteNew(LogMesssageType.CheckPoint, "Connect", "Step2", Detail);

                                             try
                                             {
                                                 OnDeviceConnected?.Invoke(this);
                                             }
                                             catch (Exception ex)
                                             {
                                                 Log.Log.Instance.WriteNew(ex);
                                             }
                                             // Returning leaves both loops; the finally block
                                             // clears ThreadConnecting and sets ConnectMethodDone.
                                             return;
                                         }
                                         else
                                         {
                                             Log.Log.Instance.WriteNew(LogMesssageType.Debug, "Connect with Calbevan Scale Adapter unSuccessed!");
                                             Thread.Sleep(5000);
                                         }
                                     }
                                     catch (Exception ex)
                                     {
                                         Log.Log.Instance.WriteNew(ex);
                                         Thread.Sleep(5000);
                                     }

                                 #endregion
                                 }
                             }
                             catch (Exception ex)
                             {
                                 Log.Log.Instance.WriteNew(ex);
                                 Thread.Sleep(5000);
                             }
                         }
                     }
                     finally
                     {
                         ThreadConnecting = null;
                         ConnectMethodDone.Set();
                     }
                 })
                {
                    // A background thread, so a scale that never answers does not keep the process
                    // alive; the name carries ScaleID.
                    Name = string.Format("Connecting_Device_{0}", ScaleID),
                    IsBackground = true,
                };
                ThreadConnecting.Start();
            }
            // Runs for both kinds after the thread is started, but only LAN scales act here: the
            // Mac is refreshed from the IP registry and OnDeviceConnected is raised on the
            // caller's thread.
            if (IsConnected)
            {
                try
                {
                    if (!IsSerialDevice)
                    {
                        var uniqueRecord = IPs.Instance.GetUniqueRecordByDestAddressAll(SolriVel.addressIP);
                        ((ScaleDetail)Detail).Mac = uniqueRecord.UniqueAddress;
                        OnDeviceConnected?.Invoke(this);
                    }
                }
                catch (Exception ex)
                {
                    Log.Log.Instance.WriteNew(ex);
                }
            }
        }

        /// <summary>
        /// Sends the identity request that matches the protocol, retrying once after one second
        /// when the send reports failure, then parses the reply with getResponse; the parsers pass
        /// a serial reply to SetSerialNumber. For Unknown nothing is sent, but getResponse still
        /// runs.
        /// </summary>
        private void GetSerialNumber()
        {

            switch (ProtocoleVersion)
            {
                case calbevanProtocolNames.Normal:
                    if (!SolriVel.ReadScaleInfo())
                    {
                        Thread.Sleep(1000);
                        SolriVel.ReadScaleInfo();
                    }
                    break;
                case calbevanProtocolNames.Plus:
                    if (!SolriVel._GetSerialNumber())
                    {
                        Thread.Sleep(1000);
                        SolriVel._GetSerialNumber();
                    }
                    break;
                case calbevanProtocolNames.Unknown:
                default:
                    break;
            }

            Log.Log.Instance.WriteNew(LogMesssageType.CheckPoint, "Connect", "Step1", Detail);

            getResponse();
        }

        /// <summary>
        /// Releases any previous serial adapter first: it stops delivering sale packets to this
        /// instance and is disposed before the new one is created.
        /// </summary>
        private void CreateCalbevanDeviceAdapterWithSerialInfo()
        {
            if (Device != null)
            {
                try
                {
                    Device.ReceiveSalePacketEvent -= ReceiveSale_ReceiveHandler;
                }
                catch (Exception ex)
                {
                    Log.Log.Instance.WriteNew(ex);
                }

                Device.Dispose();
            }

            // Serial-only adapter: network off, empty address and port 0, port name COM followed
            // by ScaleID (ScaleID 3 gives COM3), and the baud rate as an int. The last argument is
            // true only at 115200 baud.
            Device = new NewSolriVel(
                Network: false,
                "", 0, //⇐ LAN
                "COM" + ScaleID.ToString(),
                (int)Baudrate,
                (int)Baudrate == 115200);//⇐ SERIAL
        }

        /// <summary>
        /// Waits until the scale is idle, then hands the last reply to ProcessResponse. Every
        /// branch passes the same four values, so isBoot, isReceivedSalePacket and isCommand do not
        /// change the outcome. It returns true, because ProcessResponse returns nothing else, or
        /// throws: ExceptionDeviceDidntResponse when the timeout flag is set or the wait runs out,
        /// or the wrapped parser exception.
        /// </summary>
        public bool getResponse()
        {
            WaitForDeviceToGetReady();
            if (!SolriVel.STimedOut)
            {

                if (SolriVel.isBoot)
                    return ProcessResponse(SolriVel.ErrComment, SolriVel.receiveCommandNumber, SolriVel.Answer, SolriVel.isCommand);
                else if (SolriVel.isReceivedSalePacket)
                    return ProcessResponse(SolriVel.ErrComment, SolriVel.receiveCommandNumber, SolriVel.Answer, SolriVel.isCommand);
                else if (SolriVel.isCommand)
                    return ProcessResponse(SolriVel.ErrComment, SolriVel.receiveCommandNumber, SolriVel.Answer, SolriVel.isCommand);
                else
                    return ProcessResponse(SolriVel.ErrComment, SolriVel.receiveCommandNumber, SolriVel.Answer, SolriVel.isCommand);
            }
            else
                throw new ExceptionDeviceDidntResponse("Timeout Flag seted!");
        }

        /// <summary>
        /// Polls every 100 ms while an acknowledgement is pending, activation is busy or no answer
        /// has arrived. After 100 sleeps, about ten seconds, it throws
        /// ExceptionDeviceDidntResponse; a scale that is already ready returns without sleeping.
        /// </summary>
        private void WaitForDeviceToGetReady()
        {
            int count = 100;
            while (SolriVel.WaitingAck || SolriVel.ActivationBusy || !SolriVel.SAnswered)
            {
                if (count == 0)
                    throw new ExceptionDeviceDidntResponse("WatchDog Hinted!");
                Thread.Sleep(100);
                count--;
            }
        }

        /// <summary>
        /// Chooses the parser order from the protocol: for Plus the Plus table goes first and
        /// ProcessCommand handles only codes it does not know; for Normal the order is reversed. In
        /// the Normal branch an exception from either parser makes ProcessCommand run again on the
        /// same reply, and whatever that throws leaves this method. ProcessCommand takes the same
        /// lock again on this thread.
        /// </summary>
        private bool ProcessResponse(string data, short commandNumber, List<object> result, bool isCommand)
        {
            lock (result)
            {
                Log.Log.Instance.WriteNew(LogMesssageType.CheckPoint, data, commandNumber, string.Join(",", result), isCommand, ProtocoleVersion);

                if (ProtocoleVersion == calbevanProtocolNames.Plus)
                {
                    if (!ProcessCommandPlus(data, commandNumber, result))
                        ProcessCommand(data, commandNumber, result);
                }
                else
                {
                    try
                    {
                        if (!ProcessCommand(data, commandNumber, result))
                            ProcessCommandPlus(data, commandNumber, result);
                    }
                    catch (Exception ex)
                    {
                        ProcessCommand(data, commandNumber, result);
                    }

                }
                return true;
            }
        }

        /// <summary>
        /// Parses Normal protocol replies by command code. A handled code logs a text summary and
        /// returns true; an unknown code logs and returns false so ProcessResponse can try the Plus
        /// table. Any exception while reading the reply, including one from an event handler, is
        /// rethrown as a new exception carrying the data, code and reply.
        /// </summary>
        private bool ProcessCommand(string data, short commandNumber, List<object> result)
        {
            lock (result)
            {
                string str = "";
                string[] strings = new string[20];
                try
                {
                    // Sale replies arrive as one flat list with eight values per row.
                    const int numberOfColumn = 8;
                    switch (commandNumber)
                    {
                        case 0x55:
                            str = "ترازو مشغول است و امکان پاسخگویی ندارد";
                            break;
                        case 0xAA:
                            str = "درخواست توسط ترازو تصدیق شد";
                            break;

                        case 0x9:
                            str = "نام فروشگاه=" + (string)result[0] + "    پیام نهایی=" + (string)result[1];
                            break;

                        case 0xC:
                            str = "شماره فاکتور = " + Convert.ToInt16(result[0]);
                            break;

                        // Turns each complete eight-value row into a factor header and groups
                        // consecutive rows with ScaleFactor.ProcessRow. Leftover values that do
                        // not fill a row are dropped: 20 values give two rows. Per row: flag byte,
                        // memory number, time, date, factor number, unit price, then weight or
                        // count.
                        case 0x14:
                            {
                                var countOfFactor = result.Count / numberOfColumn;
                                str = countOfFactor + "فروش ";
                                var factor = new ScaleFactor();
                                for (int i = 0; i < (result.Count / numberOfColumn); i++)
                                {
                                    var row = i * numberOfColumn;
                                    // A zero flag byte marks a weighed row: its last value is
                                    // divided by 1000 and the total is unit price times that
                                    // weight, so unit price 20000 and 1500 give weight "1.5" and
                                    // total 30000. Otherwise that value is a count, stored in the
                                    // count slot with weight "0", and the total is unit price
                                    // times count: 20000 and 3 give 60000.
                                    var weighed = (byte)result[row] == 0;
                                    // The header reorders the row into date, time, Mac, memory
                                    // number, factor number, flag text, unit price, weight, total,
                                    // ScaleID, count, row index and an empty text.
                                    var header = new object[] { result[row + 3], result[row + 2], Detail.Mac, result[row + 1], result[row + 4], weighed ? "خیر" : "آری", result[row + 5],
                                        weighed ? ((uint)result[row + 6] / 1000.0).ToString() : "0", ((uint)result[row + 5] * (weighed ? (uint)result[row + 6] / 1000.0 : (uint)result[row + 6])).ToString(),
                                        ScaleID, weighed ? 0 : (uint)result[row + 6], i, "" };

                                    // Log text for this row; only the last row's text is left in
                                    // str for the final log entry.
                                    str = "  وزنی  = " + (byte)result[i * numberOfColumn] + " , ";
                                    str += "  حافظه  = " + (ushort)result[i * numberOfColumn + 1] + " , ";
                                    str += "  زمان  = " + (string)result[i * numberOfColumn + 2] + " , ";
                                    str += "  تاریخ   = " + ((string)result[i * numberOfColumn + 3]) + " , ";
                                    str += "   فاکتور   = " + (ushort)result[i * numberOfColumn + 4] + " , ";
                                    str += "  قیمت واحد   = " + (uint)result[i * numberOfColumn + 5] + " , ";
                                    str += "   وزن = " + (uint)result[i * numberOfColumn + 6];

                                    strings[i] = str;

                                    // False from ProcessRow means the row belongs to another
                                    // factor: publish the current one and start a new factor with
                                    // this row. Only consecutive rows are grouped, unlike
                                    // RiseInvoice, which searches every pending factor.
                                    if (!factor.ProcessRow(header))
                                    {
                                        OnGetFactorFromScale?.Invoke(this, factor);
                                        factor = new ScaleFactor();
                                        factor.ProcessRow(header);
                                    }
                                }
                                // factor is never null here, so the last factor is always
                                // published, including a fresh one with no rows when the reply
                                // held fewer than eight values.
                                if (factor != null)
                                    OnGetFactorFromScale?.Invoke(this, factor);

                            }
                            break;

                        // Single-product reply: memory number at 0, name at 1, unit price at 3,
                        // type text at 5, barcode at 6. The price is scaled by PriceDivTo in long
                        // arithmetic, so 1250 with 10 gives "12500"; Type is Weighted only when
                        // the text equals "بله", and Code is left empty.
                        case 0x17:
                            {
                                int Number = Convert.ToInt32(result[0]);
                                var Name = result[1].ToString();
                                var BarCode = result[6].ToString();
                                var ProductTypeName = result[5].ToString();
                                int UnitPrice = Convert.ToInt32(result[3]);

                                OnGetOneProductFromScale?.Invoke(this, new ScaleProduct()
                                {
                                    MemoryNumber = Number.ToString(),
                                    BarCode = BarCode,
                                    Code = "",
                                    Name = Name,
                                    Price = ((long)UnitPrice * PriceDivTo).ToString(),
                                    ScaleID = ScaleID.ToString(),
                                    ScaleName = Detail.Name,
                                    Type = ProductTypeName == "بله" ? EnProductType.Weighted : EnProductType.Packaged
                                });
                            }
                            break;

                        case 0x26:
                            str = "نسخه یک  = " + Convert.ToInt32(result[0]) + "  و   نسخه دو  = " + Convert.ToInt32(result[1]);
                            break;

                        case 0x1D:
                            str = "زمان  = " + (string)result[0] + "  و   تاریخ   = " + (string)result[1];
                            break;

                        case 0x22:
                            str = "قفل مدیریتی  = " + (bool)result[0];
                            break;

                        // Weight reply: the first value, read as a uint, is divided by 1000, so
                        // 2350 becomes 2.35. An empty reply or a value of another type is logged,
                        // and OnGetWeight still fires with 0.
                        case 0x24:
                            double w = 0;
                            try
                            {
                                if (result.Count == 0)
                                    throw new Exception("Scale response with empty result array!");
                                try
                                {
                                    w = (uint)result[0];
                                    w = w / 1000;
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception("weight data resive from scale has error! data='" + result[0]?.ToString() + "'", ex);
                                }

                            }
                            catch (Exception ex)
                            {
                                Log.Log.Instance.WriteNew(ex);
                            }
                            OnGetWeight?.Invoke(this, w);
                            str = "وزن   = " + (uint)result[0];
                            break;

                        case 0x2B:
                            str = "ورژن  = " + (uint)result[0] + "  و   مدل  = " + (ushort)result[1];
                            break;

                        // Serial reply: with three or more values, values 2 and 3 are joined by a
                        // dash and value 4 is appended, so 12, 345 and "A" give "12-345A";
                        // otherwise value 1 alone is used. The text then goes to SetSerialNumber.
                        case 0x10:
                            if (result.Count >= 3)
                                str = Convert.ToInt32(result[2]).ToString() + "-" + Convert.ToInt32(result[3]) + result[4];
                            else
                                str = result[1].ToString();
                            SetSerialNumber(str);

                            break;
                        // Codes 0x61 and 0x60 only record a one-value reply; replies of other
                        // lengths still count as handled.
                        case 0x61:
                            if (result.Count == 1)
                            {
                                str = result[0].ToString();
                            }
                            break;
                        case 0x60:
                            if (result.Count == 1)
                            {
                                str = result[0].ToString();
                            }
                            break;
                        case 0x2E:
                            if (result.Count >= 1)
                            {
                                str = "دستور ReadScaleVersionModel دریافت شد ";
                            }
                            break;
                        // Unknown code: returning false lets ProcessResponse pass the reply to the
                        // other parser.
                        default:
                            if (result.Count >= 1)
                            {
                                str = result[0].ToString();
                            }
                            Log.Log.Instance.WriteNew(LogMesssageType.Error, "ProcessCommand", commandNumber, "command did not handled in switch!", "response = ", str);
                            return false;
                    }

                    Log.Log.Instance.WriteNew(LogMesssageType.Error, "ProcessCommand", commandNumber, "response = ", str);
                    return true;
                }
                catch (Exception ex)
                {
                    // The new exception carries the raw data, code, comma-joined reply and the
                    // original message text; it is logged and then thrown to the caller.
                    var ex2 = new Exception($"Error on GetResponse from Device \nData={data}\nCommand={commandNumber}\nResult ={string.Join(",", result)}\n error={ex.Message}");
                    Log.Log.Instance.WriteNew(ex2);
                    throw ex2;
                }
            }
        }

        /// <summary>
        /// Parses Plus protocol replies. Most codes treat a one-value reply as a status text and
        /// only log it; longer replies are formatted into a log line. A few codes raise events:
        /// weight, serial number, clear-all, product read and product write. Unknown codes return
        /// false, and exceptions are wrapped as in ProcessCommand; str and MemoryNumber only feed
        /// the log entry at the end.
        /// </summary>
        private bool ProcessCommandPlus(string data, short commandNumber, List<object> result)
        {
            var str = "";
            string[] strings = new string[20];
            var MemoryNumber = "";
            try
            {
                switch (commandNumber)
                {


                    // A one-value reply is the status text; a longer one is logged as its first
                    // three values joined by colons.
                    case 0x4:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "زمان  = " + (string)result[0] + "  و   تاریخ   = " + (string)result[1];
                            str = " ساعت ترازو ";
                            str += (string)result[0] + ":" + (string)result[1] + ":" + (string)result[2];
                        }
                        break;
                    case 0x1:
                        if (result.Count == 1 && result[0] != null)
                            str = result[0].ToString();
                        break;
                    case 0x5:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = (string)result[1];
                            str += " " + (string)result[0] + " ";
                            str += " " + (string)result[2] + " ";

                        }
                        break;

                    case 0x2:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x3:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    // Longer reply: values 1, 0 and 2 form the first part and values 3, 4 and 5
                    // are joined by colons, so at least six values are read.
                    case 0x6:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = (string)result[1] + "    " + (string)result[0] + "   (" + (string)result[2] + ")  ";
                            str += " ساعت ترازو ";
                            str += (string)result[3] + ":" + (string)result[4] + ":" + (string)result[5];
                        }
                        break;
                    // Weight reply: the first value is converted to int and divided by 1000, so
                    // 2350 gives 2.35. An empty reply sends 0; a first value that does not convert
                    // throws before the event.
                    case 0x7:
                        double w = 0;
                        if (result.Count == 1)
                        {
                            w = Convert.ToInt32(result[0]);
                        }
                        else if (result.Count > 0)
                        {
                            w = Convert.ToInt32(result[0]);
                            str = "وزن ترازو = " + w.ToString();
                        }
                        w = w / 1000;
                        OnGetWeight?.Invoke(this, w);
                        break;
                    case 0x8:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x9:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "شرح سخت افزاری ترازو :" + result[0].ToString();
                        }
                        break;
                    case 0xA:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "شرح نرم افزاری ترازو :" + result[0].ToString();
                        }
                        break;
                    case 0xB:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "ورژن سخت افزاری ترازو :" + result[0].ToString();
                        }
                        break;
                    case 0xC:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "ورژن نرم افزاری ترازو :" + result[0].ToString();
                        }
                        break;
                    case 0xD:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "مدل ترازو :" + result[0].ToString();
                        }
                        break;
                    case 0xE:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "ظرفیت ترازو :" + result[0].ToString();
                        }
                        break;
                    // The serial number is the first value for any non-empty reply; an empty reply
                    // passes an empty string to SetSerialNumber.
                    case 0xF:
                        string serial = "";
                        if (result.Count == 1)
                        {
                            serial = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            serial = result[0].ToString();
                        }
                        SetSerialNumber(serial);
                        break;
                    case 0x10:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x11:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "نام فروشگاه  :" + result[0].ToString();
                        }
                        break;
                    case 0x12:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x13:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x14:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x15:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x16:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x17:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x18:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x19:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    // For a longer reply the text is value 0, kept in MemoryNumber only for the
                    // log line.
                    case 0x1A:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            MemoryNumber = result[0].ToString();
                            str = "متن بیکاری :";
                            str += MemoryNumber;
                        }
                        break;
                    case 0x1D:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x1B:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x1C:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x1E:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x1F:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x20:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x21:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x23:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    // Longer reply: value 1, parsed with bool.Parse, decides whether value 0 is
                    // reported; an empty reply logs a no-answer text. A value 1 that bool.Parse
                    // cannot read throws, and the catch wraps it.
                    case 0x22:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            if (bool.Parse(result[1].ToString()))
                            {
                                MemoryNumber = result[0].ToString();
                                str = "شماره ترازو :" + MemoryNumber;
                            }
                        }
                        else
                        {
                            str = "ترازو دستور دریافت شماره تراز را پاسخ نداد.";
                        }
                        break;
                    // Same layout as the previous code, for a different number field.
                    case 0x24:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            if (bool.Parse(result[1].ToString()))
                            {
                                MemoryNumber = result[0].ToString();
                                str = "شماره غرفه :" + MemoryNumber;
                            }
                        }
                        else
                        {
                            str = "ترازو دستور دریافت شماره غرفه را پاسخ نداد.";
                        }
                        break;
                    case 0x25:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x26:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            MemoryNumber = result[0].ToString();
                            str = "پیام اول لیبل :" + MemoryNumber;
                        }
                        break;
                    case 0x27:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x28:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            MemoryNumber = result[0].ToString();
                            str = "پیام آخر لیبل :" + MemoryNumber;
                        }
                        break;
                    case 0x29:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x2A:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x2B:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x2C:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x2D:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x2E:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            MemoryNumber = "شماره حافظه :" + result[0]?.ToString() + " کد کالا :" + result[1]?.ToString();
                            str = MemoryNumber;
                        }
                        break;
                    case 0x2F:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x30:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x31:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x32:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    // Clear-all acknowledgement: CheckAnswer returns true only for the success
                    // phrase and throws for any other, so OnClearAllMemory fires only on success.
                    // Other lengths return false, and ProcessResponse passes them to
                    // ProcessCommand, whose table lacks this code. These early returns skip the
                    // final log entry.
                    case 0x33:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                            if (CheckAnswer(result[0].ToString()))
                                OnClearAllMemory?.Invoke(this);

                            return true;
                        }
                        else
                            return false;
                    case 0x34:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();

                        }

                        break;
                    // Product group reply: group number at 0, active flag at 1 read with
                    // bool.Parse, group name at 2.
                    case 0x35:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "شماره گروه کالا :" + result[0]?.ToString();
                            if (bool.Parse(result[1].ToString()))
                            {
                                str += " این گروه کالا فعال است";
                            }
                            else
                            {
                                str += " این گروه کالا فعال نیست";
                            }
                            str += " نام گروه کالا: " + result[2].ToString();
                        }
                        break;
                    case 0x36:
                        {
                            MemoryNumber = result[0].ToString();
                            if (result.Count == 1)
                            {
                                str = result[0].ToString();
                            }

                        }

                        break;
                    // Discount group reply: a value above 100 at index 1 means no group is
                    // defined; otherwise it is logged as a percentage, formatted with the
                    // invariant culture, followed by the name at 2. So 15 logs the percentage and
                    // name, while 255 logs only the undefined text.
                    case 0x37:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "شماره گروه تخفیف :" + result[0]?.ToString();
                            if (Convert.ToDecimal(result[1]) > 100)
                                str += " گروه تخفیف تعریف نشده است ";
                            else
                                str += "درصد تخفیف : " + Convert.ToDecimal(result[1], CultureInfo.InvariantCulture).ToString();

                            if (Convert.ToDecimal(result[1]) <= 100)
                                str += " نام گروه تخفیف: " + result[2].ToString();
                        }
                        break;
                    case 0x38:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;

                    // Any length other than one reads value 0 as a bool, which picks between the
                    // two texts.
                    case 0x39:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else
                        {
                            str = bool.Parse(result[0].ToString()) ? "تخفیف اعمال می شود   " : "  تخفیف اعمال نمی شود ";

                        }

                        break;
                    case 0x3A:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;

                    // Full product record: one or two values are status text; three or more are
                    // read as eleven fields, 0 to 10. Every field is converted, so a malformed one
                    // throws and no event is raised. The event gets the memory number, name (2),
                    // barcode (3) and price (5) times PriceDivTo, so 1250 with 10 gives "12500";
                    // Type is Weighted only when value 4 equals "وزنی".
                    case 0x3B:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count == 2)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            MemoryNumber = Convert.ToInt32(result[0]).ToString();
                            bool ProductActive = (bool)result[1];
                            string ProductName = result[2].ToString(), ProductBarCode = result[3].ToString(), ProductTypeName = result[4].ToString();
                            long UnitPrice = Convert.ToInt64(result[5]);
                            byte ModelID = Convert.ToByte(result[6]);
                            string ManufacturingDate = result[7].ToString(), ExpireDate = result[8].ToString();
                            byte ProductTypeId = Convert.ToByte(result[9].ToString());
                            string DiscountGroupId = result[10].ToString();

                            OnGetOneProductFromScale?.Invoke(this, new ScaleProduct()
                            {
                                MemoryNumber = MemoryNumber,
                                BarCode = ProductBarCode,
                                Code = "",
                                Name = ProductName,
                                Price = (UnitPrice * PriceDivTo).ToString(),
                                ScaleID = ScaleID.ToString(),
                                ScaleName = Detail.Name,
                                Type = ProductTypeName == "وزنی" ? EnProductType.Weighted : EnProductType.Packaged
                            });
                        }
                        break;
                    // The codes from here through 0x45 answer single-field product queries as a
                    // pair: product number at 0 and the field at 1, formatted for the log only.
                    case 0x3C:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductActive = (bool)result[1] ? "این کالا فعال است" : "این کالا غیر فعال است";
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += ProductActive;
                        }
                        break;
                    case 0x3D:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductName = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "نام : " + ProductName;
                        }
                        break;
                    case 0x3E:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "بارکد : " + ProductBarCode;
                        }
                        break;
                    case 0x3F:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductType = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "وضعیت کالا : " + ProductType;
                        }
                        break;
                    case 0x40:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var UnitPrice = Convert.ToInt64(result[1]);
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "قیمت کالا :" + UnitPrice.ToString();
                        }
                        break;
                    case 0x41:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ModelID = Convert.ToByte(result[1]);
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "گروه کالا : " + ModelID.ToString();
                        }
                        break;
                    case 0x42:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ManufacturingDate = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "تاریخ تولید : " + ManufacturingDate;
                        }
                        break;
                    case 0x43:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ExpireDay = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "تاریخ انقضا : " + ExpireDay;
                        }
                        break;
                    case 0x44:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var DiscountGroupId = Convert.ToByte(result[1].ToString());
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "گروه تخفیف : " + DiscountGroupId.ToString();
                        }
                        break;
                    case 0x45:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductDescription = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "شرح کالا : " + ProductDescription;
                        }
                        break;
                    // Product write acknowledgement: on the success phrase
                    // OnDeliveredProductToDevice fires with an empty ScaleProduct, since the
                    // one-value reply holds only the status text; other phrases throw through
                    // CheckAnswer. Other lengths return false and fall through to ProcessCommand,
                    // which does not handle this code either.
                    case 0x46:
                        if (result.Count == 1)
                        {
                            if (CheckAnswer(result[0].ToString()))
                            {
                                OnDeliveredProductToDevice?.Invoke(this, new ScaleProduct()
                                {
                                });
                            }
                            return true;
                        }
                        else
                            return false;

                    case 0x47:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x48:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x49:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x4A:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x4B:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x4C:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x4D:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x4E:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x4F:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x50:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x51:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x53:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x52:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "داده : " + result[0]?.ToString();
                        }
                        break;
                    // Active-code summary: how many codes are active at 0 and their list at 1.
                    case 0x54:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            str = "تعداد کدهای فعال " + result[0]?.ToString();
                            str += " کدهای فعال  : " + result[1]?.ToString();

                        }
                        break;
                    case 0x56:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x55:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x57:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x58:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x59:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x5A:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x5B:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x5C:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x5D:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x5E:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x5F:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x63:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x64:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x65:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x66:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    // Codes 0x67 to 0x73 share one pair layout: product number at 0 and a data
                    // field at 1, logged only.
                    case 0x67:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x68:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x69:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x6A:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x6B:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x6C:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x6D:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x6E:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x6F:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x70:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x71:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x72:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x73:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        else if (result.Count > 0)
                        {
                            var Number = Convert.ToInt32(result[0]);
                            var ProductBarCode = result[1].ToString();
                            str = "کد کالا :" + Number.ToString() + " , ";
                            str += "داده کالا : " + ProductBarCode;
                        }
                        break;
                    case 0x75:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x7B:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x7C:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    case 0x91:
                        if (result.Count == 1)
                        {
                            str = result[0].ToString();
                        }
                        break;
                    // Unknown code: returning false lets ProcessResponse try ProcessCommand.
                    default:
                        if (result.Count >= 1)
                        {
                            str = result[0].ToString();
                        }
                        Log.Log.Instance.WriteNew(LogMesssageType.Error, "ProcessCommand", commandNumber, "command did not handled in switch!", "response = ", str);

                        return false;
                }

                // Reached only by codes that break out of the switch; codes that return early skip
                // this entry.
                Log.Log.Instance.WriteNew(LogMesssageType.Debug, "ProcessCommand", commandNumber, str);
                return true;
            }
            catch (Exception ex)
            {
                var ex2 = new Exception($"Error on GetResponse from Device \nData={data}\nCommand={commandNumber}\nResult ={string.Join(",", result)}\n error={ex.Message}");
                Log.Log.Instance.WriteNew(ex2);
                throw ex2;
            }
        }

        /// <summary>
        /// Writes the received serial and the current Mac to the debug log; Detail is left
        /// unchanged.
        /// </summary>
        private void SetSerialNumber(string serial)
        {
            Log.Log.Instance.WriteNew(LogMesssageType.Debug, "SetSerialNumber", serial, Detail.Mac);
            Log.Log.Instance.WriteNew(LogMesssageType.Debug, "SetSerialNumber", Detail.Mac, "Done");
        }

        private void Device_FindIPEvent(object IP)
        {
        }

        private void Device_FindScaleEvent(object scale, int Id)
        {

        }

        /// <summary>
        /// Takes the rows whose ScaleID column equals this scale's ID and passes them to
        /// RiseInvoice. Afterwards exactly those row arrays are removed from the incoming list
        /// (Contains compares array references), so later handlers see only rows nobody has
        /// claimed. Returns true unless RiseInvoice throws; the rows are removed either way.
        /// </summary>
        private bool ReceiveSale_ReceiveHandler(List<object[]> result)
        {
            bool isAppended = false;
            var mine = result.FindAll(row => Convert.ToInt32(row[(int)FactorArrayIndexName.ScaleID]) == ScaleID);
            try
            {
                RiseInvoice(ref mine);
                isAppended = true;
            }
            catch (Exception ex)
            {
                Log.Log.Instance.WriteNew(ex);
            }
            result.RemoveAll(mine.Contains);
            return isAppended;
        }

        /// <summary>
        /// Stops the connect thread's loops through Terminated and releases the adapter; after this
        /// CanConnect is false, so a disconnect does not trigger a reconnect.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                Terminated = true;
                Device?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Erases the whole product table on the scale, with up to ten attempts one second apart.
        /// Each attempt needs a connection, a successful _DeleteKalaDatabase send, the success
        /// phrase as the first answer value and a parsed reply. Failures are logged and retried;
        /// after ten failed attempts the method returns without an error. It shares its lock on
        /// SolriVel with SendProducts.
        /// </summary>
        public void ClearAllProductFromMemory()
        {
            int retryCount = 10;
            lock (SolriVel)
            {
                try
                {
                    // isInFoundScaleMode stays true for the whole operation and is reset in
                    // finally, whether the clear succeeds, fails or runs out of attempts.
                    Device.isInFoundScaleMode = true;
                    while (retryCount > 0)
                    {
                        try
                        {
                            if (!IsConnected)
                                throw new ExceptionDeviceDidntExist();
                            if (!SolriVel._DeleteKalaDatabase())
                                throw new Exception(SolriVel.ErrComment);
                            // The answer is checked before getResponse parses the reply, so a busy
                            // or invalid answer is logged and retried without being parsed.
                            if (!CheckAnswer(SolriVel.Answer[0].ToString()))
                                throw new Exception($"Can not Clear data from scale!\nDevice Error = {SolriVel.Answer[0]}");
                            if (!getResponse())
                                throw new ExceptionDeviceDidntResponse();
                            return;
                        }
                        catch (Exception ex)
                        {
                            Log.Log.Instance.WriteNew(ex);
                            Thread.Sleep(1000);
                        }
                        retryCount--;
                    }
                }
                finally
                {
                    Device.isInFoundScaleMode = false;
                }
            }
        }

        /// <summary>
        /// Clears one product slot. Throws ExceptionDeviceDidntExist when not connected, and the
        /// memory number must fit a short, so "40000" overflows. On Plus the slot is read first and
        /// marked inactive only when the answer has at least eleven values and a non-blank name at
        /// index 2; an empty slot is left as it is. On Normal the slot is overwritten with zeros
        /// and blank texts.
        /// </summary>
        public void ClearProductFromScaleByMemoryNumber(string MemoryNumber)
        {
            if (!IsConnected)
                throw new ExceptionDeviceDidntExist();
            try
            {
                Device.isInFoundScaleMode = true;
                short memoryRecordNumber = Convert.ToInt16(MemoryNumber);

                if (ProtocoleVersion == calbevanProtocolNames.Plus)
                {
                    if (SolriVel._GetKala(memoryRecordNumber))
                    {
                        // Short pause so the read's answer is in place before Answer is inspected.
                        Thread.Sleep(100);
                        if (SolriVel.Answer.Count >= 11 && SolriVel.Answer[2].ToString().Trim() != "")
                        {
                            if (!SolriVel._SetKalaActive(memoryRecordNumber, false))
                                throw new Exception("Can not remove Product or Device can not do that!");
                            getResponse();
                        }
                    }
                }
                else // Normal
                if (!SolriVel.WriteDirectMemory(Convert.ToUInt16(MemoryNumber), 0, "", 0, 0, 0, false, ""))
                    throw new Exception($"Can not send Product to device or Device can not do that!\nDevice Error = {SolriVel.ErrComment}");
            }
            finally
            {
                Device.isInFoundScaleMode = false;
            }
        }

        /// <summary>
        /// Writes one product to a memory slot in the record layout of the scale's protocol. It
        /// waits for the scale to be idle, checks the slot against MemoryCapacity (equal is
        /// allowed), converts the price to device units and, while holding the lock on SolriVel,
        /// sends the record with one retry after one second. Any failure is logged and rethrown,
        /// and isInFoundScaleMode is reset in finally.
        /// </summary>
        private void SendProducts(string memoryNumber, string barCode, string name, string price, EnProductType type)
        {
            try
            {
                Log.Log.Instance.WriteNew(LogMesssageType.Debug, "SendProducts", "Start", memoryNumber, barCode, name, price, type);
                Device.isInFoundScaleMode = true;
                #region data Ready
                WaitForDeviceToGetReady();
                // Convert.ToInt16 limits memory numbers to 32767; a larger text overflows before
                // the capacity check runs.
                var memoryRecordNumber = Convert.ToInt16(memoryNumber);
                if (memoryRecordNumber > SolriVel.MemoryCapacity)
                    throw new ExceptionDeviceOutOfMemory($"Memory number is {memoryNumber} and device capacity {SolriVel.MemoryCapacity}!");

                #region newProtocole Var

                // Plus-only fields with fixed values: isWeighted is always true, the discount and
                // product groups are 0, and both dates use the same fixed year, month and day. The
                // actual product kind travels in productType.
                bool isWeighted = true;
                string productName = name;
                string productBarcode = barCode == null ? "" : barCode;
                byte productType = (byte)type;
                // Program price to device price by integer division, so "12505" with PriceDivTo 10
                // gives 1250 and the remainder is dropped. price is replaced by this device value,
                // so the length checks below measure what is actually sent.
                long productPrice = Convert.ToInt64(price) / PriceDivTo;
                price = productPrice.ToString();
                byte discountGroupId = 0;
                short creationDatePersianYear = 1398;
                byte creationDatePersianMonth = 1;
                byte creationDatePersianDay = 1;
                short expireDatePersianYear = 1398;
                byte expireDatePersianMonth = 1;
                byte expireDatePersianDay = 1;
                byte productGroupId = 0;
                string DiscountGroup = "";
                #endregion

                // Convert.ToByte caps barcodes at 255 characters; a longer barcode overflows.
                byte BarcodeLength = Convert.ToByte(productBarcode.Length);
                bool isSended = false;
                Log.Log.Instance.WriteNew(LogMesssageType.Debug, "SendProducts", "Data Ready", memoryNumber, barCode, name, price, type);
                #endregion
                if (IsConnected)
                {
                    lock (SolriVel)
                    {
                        switch (ProtocoleVersion)
                        {
                            case calbevanProtocolNames.Normal:
                                #region Send to normal protocole
                                // Normal records take at most 15 name characters, and the device
                                // price may have at most five characters: with PriceDivTo 1, 99999
                                // passes and 100000 throws.
                                if (productName.Length > 15)
                                    productName = productName.Substring(0, 15);
                                if (price.Length > 5)
                                    throw new Exception("Price most be in 5 character");
                                try
                                {
                                    // The device price is passed in both price arguments. A
                                    // library exception is logged and counts as not sent, so the
                                    // check below throws with ErrComment.
                                    isSended = SolriVel.WriteDirectMemory(Convert.ToUInt16(memoryRecordNumber), productType, productName, Convert.ToUInt32(productPrice), Convert.ToUInt32(productPrice), 0, false, productBarcode);

                                    if (!isSended)
                                    {
                                        Thread.Sleep(1000);
                                        isSended = SolriVel.WriteDirectMemory(Convert.ToUInt16(memoryRecordNumber), productType, productName, Convert.ToUInt32(productPrice), Convert.ToUInt32(productPrice), 0, false, productBarcode);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Exception e = new Exception("Calbevan Scale Dll Has Error:\n" + ex.Message);
                                    Log.Log.Instance.WriteNew(e);
                                }

                                if (!isSended)
                                    throw new Exception($"Can not send Product {{{memoryRecordNumber}-{productName}-{productBarcode}}} to device or Device can not do that!\nDevice Error = {SolriVel.ErrComment}");
                                #endregion
                                break;
                            case calbevanProtocolNames.Plus:
                                #region Send to Calbevan Plus protocole

                                // Plus records take at most 30 name characters and a six-character
                                // device price: 999999 passes and 1000000 throws.
                                if (productName.Length > 30)
                                    productName = productName.Substring(0, 30);
                                if (price.Length > 6)
                                    throw new Exception("Price most be in 6 character");

                                try
                                {
                                    isSended = SolriVel._SetKala((short)memoryRecordNumber, isWeighted, productName,
                                        BarcodeLength,
                                        productBarcode,
                                        productType, productPrice,
                                        discountGroupId,
                                        creationDatePersianYear,
                                        creationDatePersianMonth,
                                        creationDatePersianDay,
                                        expireDatePersianYear,
                                        expireDatePersianMonth,
                                        expireDatePersianDay,
                                        productGroupId,
                                        DiscountGroup);

                                    if (!isSended)
                                    {
                                        Thread.Sleep(1000);
                                        isSended = SolriVel._SetKala((short)memoryRecordNumber, isWeighted, productName,
                                        BarcodeLength,
                                        productBarcode,
                                        productType, productPrice,
                                        discountGroupId,
                                        creationDatePersianYear,
                                        creationDatePersianMonth,
                                        creationDatePersianDay,
                                        expireDatePersianYear,
                                        expireDatePersianMonth,
                                        expireDatePersianDay,
                                        productGroupId,
                                        DiscountGroup);

                                    }
                                    // CheckAnswer throws unless the first answer value is the
                                    // success phrase; the catch turns that into isSended false,
                                    // and the check below then throws the send-failure exception.
                                    CheckAnswer(SolriVel.Answer[0].ToString());
                                }
                                catch (Exception ex)
                                {
                                    isSended = false;
                                    Exception e = new Exception("Calbevan Scale Dll Has Error:\n" + ex.Message);
                                    Log.Log.Instance.WriteNew(e);
                                }

                                if (!isSended)
                                    throw new Exception($"Can not send Product {{{memoryRecordNumber}-{productName}-{productBarcode}}} to device or Device can not do that!\nDevice Error = {SolriVel.ErrComment}");

                                #endregion
                                break;
                            // Nothing is written for an unknown protocol; only the pending reply
                            // is read.
                            case calbevanProtocolNames.Unknown:
                            default:
                                if (!getResponse())
                                    throw new Exception("Response didnt resive from device!");
                                break;
                        }

                    }
                }
                else
                {
                    throw new Exception("Check connected device, failed!");
                }

                Log.Log.Instance.WriteNew(LogMesssageType.Debug, "SendProducts", "Done", memoryNumber, barCode, name, price, type);
            }
            catch (Exception ex)
            {
                Log.Log.Instance.WriteNew(ex);
                throw ex;
            }
            finally
            {
                Device.isInFoundScaleMode = false;
            }
            // Reached only when no exception escaped.
            Log.Log.Instance.WriteNew(LogMesssageType.Debug, "SendProducts", "End", memoryNumber, barCode, name, price, type);
        }

        /// <summary>
        /// Classifies a scale's answer text: a text containing the invalid phrase throws
        /// ExceptionArgumentDidntRight, the exact busy phrase (case ignored, current culture)
        /// throws ExceptionDeviceDidntResponse, a text containing the success phrase returns true,
        /// and anything else throws ExceptionDeviceResponseIsNotValid. It never returns false, and
        /// because the invalid test comes first, an answer holding both phrases throws.
        /// </summary>
        private bool CheckAnswer(string answer)
        {
            if (answer.Contains("نامعتبر است"))
                throw new ExceptionArgumentDidntRight(answer);
            else if (answer.Equals("ترازو مشغول است", StringComparison.CurrentCultureIgnoreCase))
                throw new ExceptionDeviceDidntResponse(answer);
            else if (answer.Contains("به درستی اجرا شد"))
                return true;
            else
                throw new ExceptionDeviceResponseIsNotValid(answer);
        }

        /// <summary>
        /// Requests one product by memory slot and parses the reply. The product is delivered
        /// through OnGetOneProductFromScale by the parser case for the reply code, not returned.
        /// Normal takes an unsigned 16-bit slot and Plus a signed one, so Plus rejects slots above
        /// 32767.
        /// </summary>
        public void GetProductByMemoryNumber(string memoryNumber)
        {
            if (IsConnected)
            {
                switch (ProtocoleVersion)
                {
                    case calbevanProtocolNames.Normal:
                        if (!SolriVel.ReadDirectMemory(Convert.ToUInt16(memoryNumber)))
                            throw new Exception("Can not execute getProduct Method on device!\nDevice Error = " + SolriVel.ErrComment);
                        getResponse();
                        break;
                    case calbevanProtocolNames.Plus:
                        if (!SolriVel._GetKala(Convert.ToInt16(memoryNumber)))
                            throw new Exception("Can not execute getProduct Method on device!\nDevice Error = " + SolriVel.ErrComment);
                        getResponse();
                        break;
                    case calbevanProtocolNames.Unknown:
                    default:
                        getResponse();
                        break;
                }
            }
            else
                throw new Exception("Check connected device, failed!");
        }

        /// <summary>
        /// Reads slots from startIndex through startIndex plus offset, both ends included: start
        /// "10" and offset "5" request slots 10 to 15, six requests. The first slot that throws
        /// stops the remaining ones.
        /// </summary>
        public void GetProductListFromScale(string startIndex, string offset)
        {
            var Start = 0;
            var End = 0;
            Start = Convert.ToInt16(startIndex);
            End = Start + Convert.ToInt16(offset);
            for (int c = Start; c <= End; c++)
            {
                GetProductByMemoryNumber(c.ToString());
            }
        }

        /// <summary>
        /// Writes each product, retrying once after three seconds. A second failure logs the first
        /// exception and rethrows the second, so later products are not sent while earlier ones
        /// stay sent and stored. After a successful write the product's ScaleID becomes Detail.Mac
        /// and it is upserted in ProductStorage, where RiseInvoice later looks up product codes;
        /// the cast requires each item to be a ScaleProductBase.
        /// </summary>
        public void SendProductListToScale(List<IScaleProduct> productList)
        {
            foreach (var scaleProduct in productList)
            {
                try
                {
                    SendProducts(scaleProduct.MemoryNumber,
                        scaleProduct.BarCode,
                        scaleProduct.Name,
                        scaleProduct.Price,
                        scaleProduct.Type);

                }
                catch (Exception ex)
                {
                    Log.Log.Instance.WriteNew(ex);
                    try
                    {
                        Thread.Sleep(3000);
                        SendProducts(scaleProduct.MemoryNumber,
                            scaleProduct.BarCode,
                            scaleProduct.Name,
                            scaleProduct.Price,
                            scaleProduct.Type);
                    }
                    catch (Exception ex2)
                    {
                        Log.Log.Instance.WriteNew(ex);
                        throw ex2;
                    }
                }
                scaleProduct.ScaleID = Detail.Mac;
                ProductStorage.UpsetProduct((ScaleProductBase)scaleProduct);
            }
        }

        public void SetRealTimeClock(string year, string month, string day, string hour, string minut)
        {

        }

        public void GetScaleInfo()
        {

        }

        public void SetConfig(IScaleDetail detail)
        {

        }

        /// <summary>
        /// Replays stored factors for this scale and memory number from FactorStorage, one event
        /// per factor. No request goes to the device, and a null result raises nothing.
        /// </summary>
        public void GetFactor(string MemoryNumber)
        {
            List<ScaleFactorBase> factors = FactorStorage.GetFactor(Detail.Mac, MemoryNumber);
            if (factors != null)
            {
                foreach (var factor in factors)
                {
                    OnGetFactorFromScale?.Invoke(this, factor);
                }
            }
        }
        public void GetLastFactor()
        {

        }
        /// <summary>
        /// A single stored factor, found by memory number and date; the event is raised only when
        /// it exists.
        /// </summary>
        public void GetFactor(string memoryNumber, string date)
        {
            ScaleFactorBase factor = FactorStorage.GetFactor(Detail.Mac, memoryNumber, date);
            if (factor != null)
                OnGetFactorFromScale?.Invoke(this, factor);
        }

        /// <summary>
        /// Requests the current weight, retrying the send once immediately, then parses the reply;
        /// its weight case raises OnGetWeight with the raw value divided by 1000. Throws when not
        /// connected or when both sends fail.
        /// </summary>
        public void GetScaleWeight()
        {
            if (IsConnected)
            {
                switch (ProtocoleVersion)
                {
                    case calbevanProtocolNames.Normal:
                        if (!SolriVel.ReadWeight())
                        {
                            if (!SolriVel.ReadWeight())
                                throw new Exception("Can not execute getProduct Method on device!\nDevice Error = " + SolriVel.ErrComment);
                        }
                        getResponse();
                        break;
                    case calbevanProtocolNames.Plus:
                        if (!SolriVel._GetWeight())
                        {
                            if (!SolriVel._GetWeight())
                                throw new Exception("Can not execute getProduct Method on device!\nDevice Error = " + SolriVel.ErrComment);
                        }
                        getResponse();
                        break;
                    case calbevanProtocolNames.Unknown:
                    default:
                        getResponse();
                        break;
                }
            }
            else
                throw new Exception("Check connected device, failed!");
        }
    }
}
