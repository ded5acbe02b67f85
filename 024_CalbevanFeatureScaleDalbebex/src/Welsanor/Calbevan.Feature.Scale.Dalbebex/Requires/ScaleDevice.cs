/*
 * Drives one networked scale through a native library. Outgoing work is encoded as fixed-width
 * text registers or item arrays and pushed through the library's send calls. A background thread
 * reads incoming registers and parses each into a factor record with weight, price, amount and
 * discount fields, then groups records that share a record number. The same thread, started by
 * Connect and stopped through the Terminated flag, also drains a product queue that
 * SendProductListToScale fills, so uploads happen between reads. Send and read calls run under one
 * static lock shared by all instances, and results are mirrored into local factor and product
 * storage and reported through events.
 */
using static Calbevan.Common.NetworkTools;
using static Calbevan.Feature.Scale.Dalbebex.Requires.Dalbebex;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Scale.Define.Storage;
using Calbevan.Feature.Scale.Dalbebex;
using Calbevan.Loger;
using Calbevan.Tray.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
    /// <summary>
    /// Implements IScaleDevice for a single scale; instances share only the static locker, so two
    /// devices never run their native send or read calls at the same time.
    /// </summary>
    public class ScaleDevice : IScaleDevice, IDisposable
    {
        [DllImport("Dibalscop.dll")]
        public static extern IntPtr ItemsSend(ValnoRen[] myScales, Int32 numberScales, DalbebexItem[] myItems, Int32 numberItems, Int32 showWindow, Int32 closeTime);

        /// <summary>
        /// Returns a pointer to an ANSI status text; MultiThreadSendProducts decodes it with
        /// Marshal.PtrToStringAnsi and treats anything other than "OK" as failure.
        /// </summary>
        [DllImport("Dibalscop.dll")]
        public static extern IntPtr ItemsSend2(ValnoRen[] myScales, Int32 numberScales, DalbebexItem2[] myItems, Int32 numberItems, Int32 showWindow, Int32 closeTime);

        [DllImport("Dibalscop.dll")]
        public static extern IntPtr DataSend();

        [DllImport("Dibalscop.dll")]
        public static extern IntPtr DataSend2();

        /// <summary>
        /// Same status convention as ItemsSend2; used for every register-based command in this
        /// class (config, vendors, password, memory clearing).
        /// </summary>
        [DllImport("Dibalscop.dll")]
        public static extern IntPtr RegistersSend(ValnoRen[] myScales, Int32 numberScales, DalbebexRegister[] myRegisters, Int32 numberRegisters, Int32 showWindow, Int32 closeTime);

        /// <summary>
        /// Writes one register into the caller's buffer; the receive loop treats a return of 1 as a
        /// register read and any other value as nothing read, and keeps the handle written back
        /// through serverHandle so the same value reaches CancelReadRegister.
        /// </summary>
        [DllImport("Dibalscop.dll")]
        public static extern Int32 ReadRegister(ref Int32 serverHandle, byte[] register, string scaleIpAddress, int scalePortTx, string pcIpAddress, int pcPorRx, int timeOut, string pathLogs);

        [DllImport("Dibalscop.dll")]
        public static extern int CancelReadRegister(ref int serverHandle, string pathLogs);

        #region Internal methodes

        /// <summary>
        /// Concatenates the config fields into one fixed-position text register, stamped with the
        /// current local time, and ends it with 25 literal zeros; field order is the only thing
        /// that places each value, so reordering terms shifts every later field.
        /// </summary>
        private string ConfigToRegister(DalbebexConfig scaleConf)
        {
            // Padding keeps widths fixed only for short values: Group 3 becomes "03", an empty
            // LimitationOf becomes "000000", empty Ean13 fields become twelve spaces.
            // PadLeft/PadRight never truncate, so a longer value widens the register and moves all
            // later fields.
            string Register = "ZH" + scaleConf.Group.ToString().PadLeft(2, '0') + scaleConf.Date + DateTime.Now.ToString("HHmm") + scaleConf.LimitationOf.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0') + scaleConf.DayMovement.ToString() + scaleConf.EndOfDay.ToString() +
                scaleConf.MessageLabel.ToString() + scaleConf.PcTicketRegister.ToString() + scaleConf.PcComReport.ToString() + scaleConf.WeightRefund.ToString() + scaleConf.FixPrice.ToString() + scaleConf.FreePrice.ToString() + scaleConf.DirectPrice.ToString() + scaleConf.Multiplication.ToString() +
                scaleConf.Subtraction.ToString() + scaleConf.Addition.ToString() + scaleConf.Subtotal.ToString() + scaleConf.Exchange.ToString() + scaleConf.CustomerNumber.ToString() + scaleConf.CodeInTicket.ToString() + scaleConf.TareInTicket.ToString() + scaleConf.DiscountInTicket.ToString() +
                scaleConf.DiscountInLine.ToString() + scaleConf.VatInTicket.ToString() + scaleConf.TicketConfiguration.ToString() + scaleConf.CancelledLines.ToString() + scaleConf.TicketRounding.ToString() + scaleConf.OneArticle.ToString() + scaleConf.AdhesivePaper.ToString() +
                scaleConf.AutomaticWeighing.ToString() + scaleConf.LabelForWeighing.ToString() + scaleConf.TextsCentering.ToString() + scaleConf.AccumulateIn.ToString() + scaleConf.PrintGText.ToString() + scaleConf.RegisterVoucher.ToString() + scaleConf.RegisterVoucher2.ToString() +
                scaleConf.TicketCopy.ToString() + scaleConf.Reopening.ToString() + scaleConf.TwoPaymentModes.ToString() + scaleConf.BarcodeSection.ToString() + scaleConf.BarcodeTicket.ToString() + scaleConf.BarcodeLabel.ToString() + scaleConf.InterpretationLine.ToString() +
                scaleConf.FormatEan13Ticket.ToString() + scaleConf.Ean13Ticket.PadRight(12, ' ') + scaleConf.Ean13FormatLabel.ToString() + scaleConf.Ean13Label.PadRight(12, ' ') + scaleConf.Ean128Format.ToString() + scaleConf.ScannerSale.ToString() +
                scaleConf.Ean128Reading.ToString() + scaleConf.Analysis.ToString() + scaleConf.Units1000.ToString() + scaleConf.CodeNumbers.ToString() + scaleConf.BestBefore.ToString() + scaleConf.Publicity.ToString() + scaleConf.CashDrawer.ToString() + scaleConf.PricePorcentaje.ToString() +
                scaleConf.AutomaticMode.ToString() + scaleConf.CodeTimeout.ToString() + scaleConf.MemorizationAmount.ToString() + scaleConf.MemorizationWeight.ToString() + scaleConf.HeadersLineList.ToString() + scaleConf.ScanLoadClass.PadRight(2, ' ') + scaleConf.ZeroDrawer.ToString() + "0000000000000000000000000";

            return Register;
        }

        /// <summary>
        /// Decodes raw register bytes with the ANSI code page of the calling thread's culture, so
        /// the same bytes can decode differently under another culture; any exception yields an
        /// empty string.
        /// </summary>
        public static string ConvertByteArrayToString(byte[] msgBytes)
        {
            try
            {
                System.Text.Encoding unicode = System.Text.Encoding.Default;
                string DalbebexMessage = unicode.GetString(msgBytes);
                // On the receive thread this is the culture of that thread, because the method
                // reads Thread.CurrentThread at call time.
                Encoding ansiEncoding = Encoding.GetEncoding(Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage);
                return ansiEncoding.GetString(msgBytes);
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Cuts the register at fixed offsets and converts the numeric slices; it needs at least
        /// 130 characters, since the year slice ends at index 129, which matches the 130-byte
        /// receive buffer. An empty or short string makes Substring throw, and the catch turns that
        /// into a record of zeros and empty strings.
        /// </summary>
        public static _ScaleFactors RegisterParser(string register)
        {
            try
            {
                string Header = register.Substring(0, 7);
                string HeadersLineList = register.Substring(7, 6);
                string TotalItems = register.Substring(13, 5);
                string ScaleGroup = register.Substring(20, 2);
                // Numbers are parsed as whole values with the invariant culture and are not
                // scaled, so "000001250" becomes 1250.0; a slice with spaces or letters throws and
                // ends in the zero-valued fallback below.
                string Weight = register.Substring(23, 9);
                string Tare = register.Substring(32, 5);
                string PorcentageVat = register.Substring(37, 2);
                string ItemCode = register.Substring(44, 6);
                string Price = register.Substring(50, 6);
                string Amount = register.Substring(57, 9);
                string Discount = register.Substring(66, 7);
                string DiscountType = register.Substring(73, 1);
                string BarCodeChange = register.Substring(78, 2);
                string BarCode = register.Substring(82, 6);
                string Price2 = register.Substring(88, 6);
                string Amount2 = register.Substring(95, 9);
                string Discount2 = register.Substring(104, 7);
                string DiscountType2 = register.Substring(111, 1);
                string ExtraCodeChanged = register.Substring(116, 2);
                string Hour = register.Substring(120, 2);
                string Minute = register.Substring(122, 2);
                string Day = register.Substring(124, 2);
                string Month = register.Substring(126, 2);
                string Year = register.Substring(128, 2);

                // Built in year/month/day order with two digits each, and the time as hour:minute,
                // both taken directly from the register text with no validation.
                string datetime = Year + "/" + Month + "/" + Day;
                string hourString = Hour + ":" + Minute;

                _ScaleFactors Res = new _ScaleFactors(Header,
                    Convert.ToInt32(HeadersLineList),
                    Convert.ToInt32(ScaleGroup),
                    Convert.ToDouble(Weight, CultureInfo.InvariantCulture),
                    Convert.ToInt32(ItemCode),
                    Convert.ToDouble(Price, CultureInfo.InvariantCulture),
                    Convert.ToDouble(Amount, CultureInfo.InvariantCulture),
                    Convert.ToDouble(Discount, CultureInfo.InvariantCulture),
                    Convert.ToInt32(DiscountType),
                    Convert.ToInt32(BarCode),
                    Convert.ToDouble(Price2, CultureInfo.InvariantCulture),
                    Convert.ToDouble(Amount2, CultureInfo.InvariantCulture),
                    Convert.ToDouble(Discount2, CultureInfo.InvariantCulture),
                    Convert.ToInt32(DiscountType2),
                    register.Substring(113, 3),
                    hourString,
                    datetime);

                return Res;
            }
            catch
            {
                // Fallback returned for any parse failure; callers get a record rather than an
                // exception, so OnFactRecevied still groups it by its number like any other.
                return new _ScaleFactors("", 0, 0, 0.0, 0, 0d, 0d, 0d, 0, 0, 0d, 0d, 0d, 0, "", "", "");
            }
        }

        /// <summary>
        /// Wraps the encoded config as one register and sends it to the given scales; it returns
        /// true only after the send succeeds, and a send failure surfaces as an exception.
        /// </summary>
        public bool SendConfig(ValnoRen[] myScales, DalbebexConfig config, bool showResult)
        {
            try
            {
                int iShowWindow = 0;
                int iCloseTime = 0;
                // showResult maps to the library's window flag 1 and close time 3; otherwise both
                // are 0.
                if (showResult)
                {
                    iShowWindow = 1;
                    iCloseTime = 3;
                }
                string configRegister = ConfigToRegister(config);

                DalbebexRegister register = new DalbebexRegister(configRegister, 0);
                ArrayList DalbebexRegisterList = new ArrayList() { register };
                DalbebexRegister[] registers = (DalbebexRegister[])DalbebexRegisterList.ToArray(typeof(DalbebexRegister));
                MultiThreadSendRegister(myScales, iShowWindow, iCloseTime, registers);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the same registers twice, two seconds apart, under the static lock each time. A
        /// non-"OK" first result is only logged as a warning; the second result decides success,
        /// and anything but "OK" throws with the returned text.
        /// </summary>
        private void MultiThreadSendRegister(ValnoRen[] myScales, int showWindow, int closeTime, DalbebexRegister[] myRegisters)
        {
            string sResult = "";
            // The lock object is static, so this call waits for any other instance's send or read
            // to finish first.
            lock (locker)
            {
                sResult = Marshal.PtrToStringAnsi(RegistersSend(myScales, myScales.Length,
                    myRegisters, myRegisters.Length, Convert.ToInt32(showWindow), Convert.ToInt32(closeTime)));
            }
            if (sResult != "OK")
            {
                Log.Instance.WriteNew(LogMesssageType.Warning, "Register result is =" + sResult);
            }
            Thread.Sleep(2000);
            lock (locker)
            {
                sResult = Marshal.PtrToStringAnsi(RegistersSend(myScales, myScales.Length,
                    myRegisters, myRegisters.Length, Convert.ToInt32(showWindow), Convert.ToInt32(closeTime)));
            }

            if (sResult != "OK")
            {
                throw new Exception("Error on Send Regster to Device , result = " + sResult);
            }
        }

        #endregion Internal methodes

        #region public Interfaces

        /// <summary>
        /// Packs vendors three per register and frames the packed registers with a fixed start
        /// register and a fixed end register, all sent as one batch.
        /// </summary>
        public bool SendVendor(ValnoRen[] myScales, DalbebexVendor[] vendors, bool showResult)
        {
            try
            {
                int index = 0;
                string vendorsRegister = "X550";

                List<string> registerList = new List<string>();
                foreach (DalbebexVendor vendor in vendors)
                {
                    index++;
                    // Each vendor block is 5-digit zero-padded code, 26-character name and 2-digit
                    // memory, 33 characters in all; three blocks plus the four-character prefix
                    // give 103, then padded with '0' to 128. A name over 26 characters is not cut
                    // and lengthens the block.
                    string CodeValue  = vendor.Code.PadLeft(5, '0');
                    string NameValue = vendor.Name.PadRight(26, ' ');
                    int MemoryValue = vendor.Memory;
                    string Memory = MemoryValue.ToString().PadLeft(2, '0');
                    string VendorRegisterBlock = CodeValue + NameValue + Memory;
                    vendorsRegister += VendorRegisterBlock;
                    // Seven vendors, for example, yield registers holding 3, 3 and 1 vendors; with
                    // the start and end registers, five registers are sent.
                    if (index == 3)
                    {
                        registerList.Add(vendorsRegister.PadRight(128, '0'));
                        index = 0;
                        vendorsRegister = "X550";
                    }
                }
                // Flushes a final partial group; with no vendors at all only the start and end
                // registers are sent.
                if (vendorsRegister != "X550")
                {
                    registerList.Add(vendorsRegister.PadRight(128, '0'));
                }

                ArrayList DalbebexRegisterList = new ArrayList();
                DalbebexRegister[] registers = new DalbebexRegister[registerList.Count + 2];
                DalbebexRegisterList.Add(new DalbebexRegister("P050INI5000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000", 0));
                foreach (string regVal in registerList)
                {
                    DalbebexRegisterList.Add(new DalbebexRegister(regVal, 0));
                }
                DalbebexRegisterList.Add(new DalbebexRegister("P050FIN5000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000", 0));
                registers = (DalbebexRegister[])DalbebexRegisterList.ToArray(typeof(DalbebexRegister));
                int iShowWindow = 0;
                int iCloseTime = 0;
                if (showResult)
                {
                    iShowWindow = 1;
                    iCloseTime = 3;
                }
                MultiThreadSendRegister(myScales, iShowWindow, iCloseTime, registers);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds a single fixed command register with the password spliced in and sends it to the
        /// given scales.
        /// </summary>
        public bool DeleteAllItem(ValnoRen[] myScales, string scalePassword, bool showResult)
        {
            try
            {
                ArrayList DalbebexRegisterList = new ArrayList();
                string password = string.Empty;
                if (!string.IsNullOrEmpty(scalePassword))
                {
                    // A non-empty password must have at least four characters, since indices 0 to
                    // 3 are read; a shorter one throws IndexOutOfRangeException, which reaches the
                    // caller, and characters past the fourth are ignored.
                    password = "13T00" + scalePassword[0] + "13T00" + scalePassword[1] + "13T00" + scalePassword[2] + "13T00" + scalePassword[3];
                }
                string registerValue = string.Format("KH501312P00013T009{0}13T00313T00101T00001T00001T00001T00012P000", password);
                DalbebexRegister iREgister = new DalbebexRegister(registerValue, 0);
                DalbebexRegisterList.Add(iREgister);

                DalbebexRegister[] registers = (DalbebexRegister[])DalbebexRegisterList.ToArray(typeof(DalbebexRegister));
                int iShowWindow = 0;
                int iCloseTime = 0;
                if (showResult)
                {
                    iShowWindow = 1;
                    iCloseTime = 3;
                }
                MultiThreadSendRegister(myScales, iShowWindow, iCloseTime, registers);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Encodes both passwords the same way as DeleteAllItem and sends one register; each
        /// non-empty password needs at least four characters for the same reason.
        /// </summary>
        public bool ChangePassword(ValnoRen[] myScales, string oldPassword, string newPassword, bool showResult)
        {
            try
            {
                string oldChangedPassword = string.Empty;
                string newChangedPassword = string.Empty;
                if (!string.IsNullOrEmpty(oldPassword))
                {
                    oldChangedPassword = string.Format("13T00{0}13T00{1}13T00{2}13T00{3}", oldPassword[0], oldPassword[1], oldPassword[2], oldPassword[3]);
                }
                if (!string.IsNullOrEmpty(newPassword))
                {
                    newChangedPassword = string.Format("13T00{0}13T00{1}13T00{2}13T00{3}", newPassword[0], newPassword[1], newPassword[2], newPassword[3]);
                }
                // The encoded new password is inserted twice, as {1}{1}; an empty old or new
                // password leaves its slot empty and shortens the register.
                string registerValue = string.Format("KH502012P00013T007{0}13T00313T001{1}{1}12P00012P000", oldChangedPassword, newChangedPassword);
                DalbebexRegister register = new DalbebexRegister(registerValue, 0);
                ArrayList DalbebexRegisterList = new ArrayList() { register };
                DalbebexRegister[] registers = (DalbebexRegister[])DalbebexRegisterList.ToArray(typeof(DalbebexRegister));
                int iShowWindow = 0;
                int iCloseTime = 0;
                if (showResult)
                {
                    iShowWindow = 1;
                    iCloseTime = 3;
                }
                MultiThreadSendRegister(myScales, iShowWindow, iCloseTime, registers);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion public Interfaces

        #region public Fields

        /// <summary>
        /// Timeout argument passed to every ReadRegister call in the receive loop.
        /// </summary>
        public const int TIMEOUT = 10;

        #endregion public Fields

        #region private Fields

        private Thread ThreadEngineResive;
        /// <summary>
        /// Factor being assembled from consecutive registers that share a record number; null when
        /// nothing is pending. Written by OnFactRecevied and flushed by the receive loop, both on
        /// the receive thread.
        /// </summary>
        private _ScaleFactors ResivedfactorDatas = null;
        private bool _Connected;
        /// <summary>
        /// Always true, so a read returning 0 does not by itself end the receive loop; only
        /// Terminated does.
        /// </summary>
        readonly bool exportContinuous = true;
        /// <summary>
        /// Shared by caller threads (SendProductListToScale) and the receive thread
        /// (SendProductFromQueue); every access locks on the list itself.
        /// </summary>
        List<IScaleProduct> SendproductQueue = new List<IScaleProduct>();

        #endregion private Fields

        #region public EventHandlers

        public event OnDisconnectDeviceDelegate OnDeviceDisconnect;

        public event OnConnectDeviceDelegate OnDeviceConnected;

        #region product
        public event OnGetProductFromScaleDelegate OnGetProductFromScale;

        public event OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;

        public event OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;

        public event OnDeliveredProductToDeviceDelegate OnDeliveredProductToDevice;

        #endregion product

        public event OnTimeClockDeviceDelegate OnGetTimeClock;

        public event OnGetDateTimeDeviceDelegate OnGetDateTime;

        public event OnGetFactorFromScaleDelegate OnGetFactorFromScale;

        public event OnClearAllMemoryClientDelegate OnClearAllMemory;

        public event OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;

        public event OnDeviceInfoDelegate OnDeviceInfo;

        public event OnGetWeightDelegate OnGetWeight;

        #endregion public EventHandlers

        #region public Properties

        public bool Terminated { get; private set; }

        public IScaleDetail Detail { get; private set; }

        public ListFactores FactorStorage { get; private set; }

        public ListProducts ProductStorage { get; private set; }

        #endregion public Properties

        #region public Methods

        /// <summary>
        /// Resolves the device's IP record from the MAC address, derives the scale port from it,
        /// and prepares, without starting, the receive thread; Connect must be called before any
        /// register is read.
        /// </summary>
        public ScaleDevice(string macAddress, int ScaleNumber)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, string.Format("ScaleDevice(\"{0}\",{1})", macAddress, ScaleNumber));
            ServiceUniqueIDPair deviceIPInfo = IPs.Instance.GetUniqueRecordByUniqueAddressAll(macAddress);

            // Port is 3000 plus the last byte of the scale's IPv4 address; a last byte of 25 gives
            // 3025. The same value is later passed to ReadRegister as the local receive port.
            int port = IPAddress.Parse(deviceIPInfo.DestAddress).GetAddressBytes()[3] + 3000;
            ValnoRen dalbebexDetail = new ValnoRen(ScaleNumber,
                deviceIPInfo.DestAddress,
                port,
                3000,
                "500RANGE",
                "",
                "",
                0,
                "",
                MyInternetIP.ToString());
            Detail = new ScaleDetail(dalbebexDetail)
            {
                Mac = macAddress,
            };
            // Created unstarted; Connect checks for the Unstarted state and starts it.
            ThreadEngineResive = new Thread(new ThreadStart(ReceiveRegisters))
            {
                IsBackground = true,
            };
            // A storage failure is only logged, leaving FactorStorage or ProductStorage null, so
            // later storage calls fail inside their own try blocks or reach the caller.
            try
            {
                FactorStorage = new ListFactores(CalbevanTrayPaths.Instance.DbScaleBufferFactors,
                    Tray.Defines.Enums.Scale.EnScaleType.Dalbebex);
                ProductStorage = new ListProducts(CalbevanTrayPaths.Instance.DbScaleBufferProducts,
                    Tray.Defines.Enums.Scale.EnScaleType.Dalbebex);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private void Device_DeviceDisconected(object sender, EventArgs e)
        {
            _Connected = false;
            OnDeviceDisconnect?.Invoke(this);
        }

        /// <summary>
        /// Sets Terminated and then polls once per second until the receive thread exits; because
        /// the loop only sees the flag between reads, this can block for at least one read timeout.
        /// If the thread never started, IsAlive is false and it returns at once.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Disconnect();
                while (ThreadEngineResive.IsAlive)
                {
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Body of the receive thread: it marks the device connected, then repeatedly reads one
        /// register, feeds it to the grouping logic, flushes the pending factor on an empty read
        /// and drains the product queue, until Terminated has been seen on a read that returned no
        /// register.
        /// </summary>
        private void ReceiveRegisters()
        {
            try
            {
                bool terminate = false;
                bool regReadIsCanceled = false;
                bool cancel = false;
                int serverTread = 0;
                int resualt = 0;
                string asciiString = string.Empty;
                // 130 bytes covers every offset RegisterParser reads; the same buffer is reused
                // for every read.
                byte[] rregByteChar = new byte[130];
                string myIP = MyInternetIP.ToString();
                string destIP = Detail.IP.ToString();
                // Refreshes this device's IP record and raises OnDeviceConnected once per start of
                // the thread, since Disconnect clears _Connected.
                if (!_Connected)
                {
                    _Connected = true;
                    ServiceUniqueIDPair newDeviceInfo = IPs.Instance.GetUniqueRecordByDestAddressAll(destIP);
                    IPs.Instance.CreateUniqueRecordAndSet(newDeviceInfo.DestAddress, newDeviceInfo.UniqueAddress);
                    OnDeviceConnected?.Invoke(this);
                }

                do
                {
                    try
                    {
                        lock (locker)
                        {
                            // Holds the static lock for the whole blocking read, so sends from any
                            // instance wait until it returns.
                            resualt = ReadRegister(ref serverTread, rregByteChar, destIP, 3000, myIP, Detail.Port, TIMEOUT, string.Empty);
                        }
                        // Only a result of 1 is treated as a register; its bytes are decoded and
                        // handed to OnFactRecevied, which may store an earlier factor or append to
                        // the pending one.
                        if (resualt == 1)
                        {
                            asciiString = ConvertByteArrayToString(rregByteChar);
                            Log.Instance.WriteNew(LogMesssageType.Debug, asciiString);
                            FactArgs factArgs = new FactArgs(asciiString, Detail.Mac, null);
                            OnFactRecevied(this, factArgs);
                        }
                        else
                        {
                            // A read without a register is the point where the last pending factor
                            // is completed: it is stored, reported and cleared, so the final
                            // record of a batch is not held until the next record number arrives.
                            if (ResivedfactorDatas != null)
                            {
                                ScaleFactor sFactor = new ScaleFactor(ResivedfactorDatas)
                                {
                                    ScaleMac = Detail.Mac,
                                    ScaleName = Detail.Name,
                                };
                                try
                                {
                                    FactorStorage.UpsetFactor(sFactor);
                                }
                                catch (Exception ex)
                                {
                                    Log.Instance.WriteNew(ex);
                                }
                                OnGetFactorFromScale?.Invoke(this, sFactor);
                                ResivedfactorDatas = null;
                            }
                            // Termination is decided only on this branch, so while registers keep
                            // arriving the loop keeps running even after Disconnect.
                            if (Terminated || (!exportContinuous && resualt == 0))
                                terminate = true;
                        }
                        // Cancels the native read once after termination is requested;
                        // regReadIsCanceled stops the cancel from being repeated on later passes.
                        if ((Terminated && !regReadIsCanceled) || cancel)
                        {
                            CancelReadRegister(ref serverTread, "");
                            regReadIsCanceled = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                        if (Terminated)
                            terminate = true;
                    }
                    // Product uploads run here on the receive thread, between reads, so they never
                    // overlap a ReadRegister call on this instance.
                    SendProductFromQueue();
                }
                while (!terminate);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Moves every queued product into a local batch under the queue lock and sends it outside
        /// the lock, so callers can keep queueing while the device call runs.
        /// </summary>
        private void SendProductFromQueue()
        {
            List<IScaleProduct> sendProductList = new List<IScaleProduct>();
            bool haveQueueItems = false;
            lock (SendproductQueue)
            {
                if (SendproductQueue.Count > 0)
                {
                    haveQueueItems = true;
                }
            }
            if (haveQueueItems)
            {
                // The one-second pause before taking the batch lets products queued in that second
                // join the same send.
                Thread.Sleep(1000);
                lock (SendproductQueue)
                {
                    sendProductList.AddRange(SendproductQueue);
                    SendproductQueue.Clear();
                }
            }
            if (sendProductList.Count > 0)
            {
                SendProductListToScaleDevice(sendProductList);
            }
        }

        /// <summary>
        /// Groups parsed registers into factors by record number. The first register starts a
        /// pending factor; a different number completes the pending one and starts a new one; the
        /// same number appends its items. For numbers 7, 7, 8, the third register stores and
        /// reports factor 7 with both registers' items, and factor 8 stays pending.
        /// </summary>
        protected virtual void OnFactRecevied(object myobject, FactArgs myargs)
        {
            _ScaleFactors newFactor;
            try
            {
                newFactor = RegisterParser(myargs.Message);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                return;
            }
            // First register after a flush starts a new pending factor and is not reported yet.
            if (ResivedfactorDatas == null)
            {
                ResivedfactorDatas = newFactor;
                return;
            }
            // A change of record number means the pending factor is complete; storage failures are
            // logged and the event is still raised.
            if (newFactor.factorNumber != ResivedfactorDatas.factorNumber)
            {
                ScaleFactor sFactor = new ScaleFactor(ResivedfactorDatas)
                {
                    ScaleName = Detail.Name,
                    ScaleMac = Detail.Mac,
                };
                try
                {
                    FactorStorage.UpsetFactor(sFactor);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
                OnGetFactorFromScale?.Invoke(this, sFactor);
                ResivedfactorDatas = newFactor;
                return;
            }
            else
            {
                // Same record number, so this register's items are merged into the pending factor.
                ResivedfactorDatas.Items.AddRange(newFactor.Items);
            }

        }

        /// <summary>
        /// Starts the receive thread if it was never started, or replaces a finished thread with a
        /// new one and clears Terminated; a running thread is left as it is.
        /// </summary>
        public void Connect(bool TryAutoReconnect)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, string.Format("Thread status = {0}", ThreadEngineResive.ThreadState));
            if ((ThreadEngineResive.ThreadState & ThreadState.Unstarted) != 0)
            {
                ThreadEngineResive.Start();
            }
            else if (!ThreadEngineResive.IsAlive)
            {
                // Terminated must be reset before starting, or the new loop would stop after its
                // first empty read.
                Terminated = false;
                ThreadEngineResive = new Thread(new ThreadStart(ReceiveRegisters))
                {
                    IsBackground = true,
                };
                ThreadEngineResive.Start();
            }
        }

        /// <summary>
        /// Only sets the flags; the receive thread stops later, after a read returns no register,
        /// and Dispose is what waits for it.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                Terminated = true;
                _Connected = false;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Sends the same clear-all register as DeleteAllItem with an empty password to this device
        /// only, raises OnClearAllMemory, then clears local product storage for this MAC; a send
        /// failure is logged and rethrown before the event or storage clear.
        /// </summary>
        public void ClearAllProductFromMemory()
        {
            try
            {
                ArrayList DalbebexRegisterList = new ArrayList();
                string password = string.Empty;
                string registerValue = string.Format("KH501312P00013T009{0}13T00313T00101T00001T00001T00001T00012P000", password);
                DalbebexRegister iREgister = new DalbebexRegister(registerValue, 0);
                DalbebexRegisterList.Add(iREgister);

                DalbebexRegister[] registers = (DalbebexRegister[])DalbebexRegisterList.ToArray(typeof(DalbebexRegister));
                int iShowWindow = 0;
                int iCloseTime = 0;
                ValnoRen[] myScales = new ValnoRen[] { (ValnoRen)Detail.RawData };
                MultiThreadSendRegister(myScales, Convert.ToInt32(iShowWindow), Convert.ToInt32(iCloseTime), registers);
                // The event is raised before the local storage clear, so handlers still see the
                // old stored products.
                OnClearAllMemory?.Invoke(this);
                try
                {
                    ProductStorage.Clear(Detail.Mac);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }

        }

        /// <summary>
        /// Sends a delete register for one memory number, then removes that entry from local
        /// storage and raises OnClearMemoryByNumber; any failure is logged as failed and rethrown.
        /// </summary>
        public void ClearProductFromScaleByMemoryNumber(String MemoryNumber)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, "Dalbebex", "ScaleDevice", "Remove memory " + MemoryNumber + " Start.");
                ArrayList DalbebexRegisterList = new ArrayList();
                string password = string.Empty;
                // MemoryNumber is appended as given, with no padding.
                string registerValue = "PB000090100" + MemoryNumber;
                DalbebexRegister iREgister = new DalbebexRegister(registerValue, 0);
                DalbebexRegisterList.Add(iREgister);

                DalbebexRegister[] registers = (DalbebexRegister[])DalbebexRegisterList.ToArray(typeof(DalbebexRegister));
                int iShowWindow = 0;
                int iCloseTime = 0;
                ValnoRen[] myScales = new ValnoRen[] { (ValnoRen)Detail.RawData };
                MultiThreadSendRegister(myScales, Convert.ToInt32(iShowWindow), Convert.ToInt32(iCloseTime), registers);
                // Requires MemoryNumber to be numeric; otherwise Convert.ToInt32 throws after the
                // device command has already been sent.
                ProductStorage.Remove(Detail.Mac, Convert.ToInt32(MemoryNumber));
                OnClearMemoryByNumber?.Invoke(this, MemoryNumber);

                Log.Instance.WriteNew(LogMesssageType.Information, "Dalbebex", "ScaleDevice", "Memove memory " + MemoryNumber + " Done.");
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                Log.Instance.WriteNew(LogMesssageType.Information, "Dalbebex", "ScaleDevice", "Memove memory " + MemoryNumber + " Failed!");
                throw ex;
            }
        }

        public void FindFirstBlankMemoryNumber(String startMemoryNumberFrom)
        {

        }

        public void GetDateTime()
        {

        }

        /// <summary>
        /// Answers from local factor storage rather than from the scale, raising
        /// OnGetFactorFromScale once per stored factor for this MAC and memory number.
        /// </summary>
        public void GetFactor(String MemoryNumber)
        {
            List<ScaleFactorBase> factors = FactorStorage.GetFactor(Detail.Mac, MemoryNumber);
            foreach (ScaleFactorBase f in factors)
            {
                OnGetFactorFromScale?.Invoke(this, f);
            }
        }

        public void GetLastFactor()
        {

        }

        public void GetPassword()
        {

        }

        public void GetProductByMemoryNumber(string memoryNumber)
        {

        }

        public void GetProductListFromScale(String startIndex, String offset)
        {

        }

        public void GetUnReadFactorsFromScale()
        {

        }

        /// <summary>
        /// Feeds the shared queue in chunks of up to 50 and blocks until the caller's list is
        /// empty; the caller's list is consumed, so it is empty when this returns.
        /// </summary>
        public void SendProductListToScale(List<IScaleProduct> productList)
        {
            bool queueLock = true;
            do
            {
                if (productList.Count == 0)
                {
                    return;
                }
                queueLock = true;
                int queueLength = 0;
                lock (SendproductQueue)
                {
                    queueLength = SendproductQueue.Count;
                }
                // The check and the add use separate locks, so the queue can exceed 50: with 30
                // queued, a full chunk of 50 raises it to 80.
                if (queueLength < 50)
                {
                    lock (SendproductQueue)
                    {
                        // With 120 products the chunks are 50, 50 and 20, with a 200 ms pause
                        // after each chunk that leaves products behind, plus 100 ms pauses while
                        // the queue stays at 50 or more.
                        int range = 50;
                        if (productList.Count < 50)
                        {
                            range = productList.Count;
                        }
                        SendproductQueue.AddRange(productList.GetRange(0, range));
                        productList.RemoveRange(0, range);
                    }
                }
                else
                {
                    queueLock = false;
                    Thread.Sleep(100);
                }
                // Leftover products force another pass; the loop ends only on a pass that empties
                // the list.
                if (productList.Count != 0)
                {
                    Thread.Sleep(200);
                    queueLock = false;
                }
            }
            while (queueLock != true);
        }

        /// <summary>
        /// Converts one batch to the library's item array, sends it, then records each product as
        /// delivered; if the send throws, the batch is put back at the front of the queue and the
        /// next receive-loop pass retries it.
        /// </summary>
        private void SendProductListToScaleDevice(List<IScaleProduct> productList)
        {
            try
            {
                Int32 iShowWindow = 0;
                Int32 iCloseTime = 0;
                ValnoRen[] myScales = new ValnoRen[] { (ValnoRen)Detail.RawData };
                DalbebexItem2[] myItems = ScaleProductUtils.GetProducts(productList).ToArray();
                // Each product is cast to ScaleProductBase here; a product of another
                // IScaleProduct type throws, which takes the catch below and requeues the batch.
                foreach (ScaleProductBase p in productList)
                {
                    Log.Instance.WriteNew(LogMesssageType.Debug, "SendProductListToScale", p.ToString());
                }
                MultiThreadSendProducts(iShowWindow, iCloseTime, myScales, myItems);
                // Storage updates and delivery events run on a thread pool thread after a
                // successful send, so they do not delay the next read; a failure on one product is
                // logged and the rest continue.
                ThreadPool.QueueUserWorkItem(callback =>
                {
                    foreach (IScaleProduct product in productList)
                    {
                        try
                        {
                            product.ScaleID = Detail.Mac;
                            ProductStorage.UpsetProduct((ScaleProductBase)product);
                            OnDeliveredProductToDevice?.Invoke(this, product);
                        }
                        catch (Exception ex)
                        {
                            Log.Instance.WriteNew(ex);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                // Reinserting at index 0 keeps the failed batch ahead of products queued since it
                // was taken.
                lock (SendproductQueue)
                {
                    SendproductQueue.InsertRange(0, productList);
                }
            }
        }

        /// <summary>
        /// Sends the item array under the static lock and, only if the first result is not "OK",
        /// waits two seconds and tries once more; a second non-"OK" result throws with the returned
        /// text.
        /// </summary>
        private void MultiThreadSendProducts(Int32 showWindow, Int32 closeTime, ValnoRen[] myScales, DalbebexItem2[] DibalproductList)
        {
            IntPtr response;
            string stringResult;
            lock (locker)
            {
                response = ItemsSend2(myScales, myScales.Length, DibalproductList, DibalproductList.Length, Convert.ToInt32(showWindow), Convert.ToInt32(closeTime));
            }
            stringResult = Marshal.PtrToStringAnsi(response);
            if (stringResult != "OK")
            {
                Thread.Sleep(2000);
                lock (locker)
                {
                    response = ItemsSend2(myScales, myScales.Length, DibalproductList, DibalproductList.Length, Convert.ToInt32(showWindow), Convert.ToInt32(closeTime));
                }
                stringResult = Marshal.PtrToStringAnsi(response);
            }
            if (stringResult != "OK")
            {
                throw new Exception("Error on Send product to Device , result = " + stringResult);
            }
        }

        public void SetPassword(string password)
        {
            throw new NotSupportedException();
        }

        public void SetRealTimeClock(String year, String month, String day, String hour, String minut)
        {

        }

        public void GetScaleInfo()
        {
            OnDeviceInfo?.Invoke(this);
        }

        public void SetConfig(IScaleDetail detail)
        {
            ValnoRen[] myScales = new ValnoRen[] { (ValnoRen)detail.RawData };
            // Uses the current date as ddMMyy and empty strings for the padded text fields, so
            // ConfigToRegister yields "000000" for LimitationOf, twelve spaces for each Ean13
            // field and two spaces for ScanLoadClass. Other fields keep their DalbebexConfig
            // defaults.
            DalbebexConfig config = new DalbebexConfig { Date = DateTime.Now.ToString("ddMMyy"), LimitationOf = "", Ean13Ticket = "", Ean13Label = "", ScanLoadClass = "" };
            SendConfig(myScales, config, false);
        }

        public void DisablePassword()
        {

        }

        public void EnablePassword()
        {

        }

        public void DeliveredFactor(String MemoryNumber)
        {

        }

        public void SetZero()
        {

        }

        public void SetCalibration()
        {

        }

        /// <summary>
        /// Reads a single factor for this MAC, memory number and date from local storage and raises
        /// it through OnGetFactorFromScale.
        /// </summary>
        public void GetFactor(string memoryNumber, string date)
        {
            ScaleFactorBase factorBase = FactorStorage.GetFactor(Detail.Mac, memoryNumber, date);
            OnGetFactorFromScale?.Invoke(this, factorBase);
        }

        public int PriceDivTo
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void GetScaleWeight()
        {
            throw new NotSupportedException();
        }

        #endregion public Methods




        #region ToString
        /// <summary>
        /// Serializes this instance to JSON with DataContractJsonSerializer and decodes the bytes
        /// as UTF-8; if serialization throws, the failure is logged and the message text is
        /// returned instead.
        /// </summary>
        public override string ToString()
        {
            try
            {
                System.Runtime.Serialization.Json.DataContractJsonSerializer js = new System.Runtime.Serialization.Json.DataContractJsonSerializer(this.GetType());
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                js.WriteObject(ms, this);

                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                string sMessage = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(sMessage, ex));
                return sMessage;
            }
        }
        #endregion

        /// <summary>
        /// Set when the receive thread starts and cleared by Disconnect.
        /// </summary>
        public bool IsConnected
        {
            get { return _Connected; }
        }

        #region locker ojects
        /// <summary>
        /// Static, so it serializes the send and read calls of every ScaleDevice instance.
        /// </summary>
        static object locker = new object();

        public void SetTare()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
