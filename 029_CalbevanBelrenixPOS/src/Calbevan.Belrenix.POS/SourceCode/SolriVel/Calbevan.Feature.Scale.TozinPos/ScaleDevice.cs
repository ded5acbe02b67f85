/*
 * Drives one serial scale through a PosScaleDevice driver object opened on a COM port found from
 * the MAC address, and turns the driver's connect, disconnect and weight callbacks into
 * IScaleDevice events. Connecting happens on a background thread that retries until it succeeds or
 * Disconnect is called, and a dropped link starts that thread again when auto-reconnect was
 * requested. Weight changes are raised as they arrive, and a ten-second timer re-sends the current
 * weight while connected.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Calbevan.Feature.Base;
using Calbevan.Feature.Scale.Define.Storage;
using Calbevan.Loger;
using static Calbevan.Common.NetworkTools;
using Calbevan.Feature.Base.Scale.Hardware;
using System.Timers;
using System.Globalization;
using Calbevan.Common;

namespace Calbevan.Feature.Scale.TozinPos.Requires
{
    public partial class ScaleDevice : IScaleDevice, IDisposable
    {

        #region Event & Delegate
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
        #endregion

        #region Fields (9) 
        public SadrPosScale.PosScaleDevice Device { get; }
        public bool Terminated { get; private set; }
        /// <summary>
        /// Setting an equal value does nothing; a changed value is stored, timestamped and raised
        /// through OnGetWeight, so readings 1.2, 1.2, 1.5 raise two events.
        /// </summary>
        public double Weight
        {
            get => _weight;
            set { 
                if (_weight == value)
                    return;
                _weight = value;
                LastWeightSend = DateTime.Now;
                this.OnGetWeight?.Invoke(this, _weight);
            }
        }
        public IScaleDetail Detail { get; private set; }
        public List<IScaleProduct> Products { get; private set; }
        public ListFactores FactorStorage { get; private set; }
        /// <summary>
        /// Non-null while the retry thread is running; Connect checks it to avoid starting a second
        /// one.
        /// </summary>
        private Thread ThreadConnecting;
        bool _Connected;
        /// <summary>
        /// Set by Connect(bool); when true, a disconnect reported by the driver leads to a new
        /// connection attempt.
        /// </summary>
        bool autoConnect;
        readonly string section = "ScaleDevice";
        public int ComPort { get; private set; }
        public int BaudRate { get; private set; }
        System.Timers.Timer TimerSendWeight;
        private double _weight;
        private DateTime LastWeightSend;
        #endregion Fields 

        #region Constructors (1) 
        public ScaleDevice(string macAddress, int baudRate)
        {
            // The record found for the MAC must carry a numeric DestAddress; it becomes the COM
            // port number, so a DestAddress of 3 opens "Com3".
            var comPortValue = Convert.ToInt32(IPs.Instance.GetUniqueRecordByUniqueAddressAll(macAddress).DestAddress);
            Device = new SadrPosScale.PosScaleDevice($"Com{comPortValue}", baudRate);
            Detail = new ScaleDetail() { Port = comPortValue, Mac = macAddress };
            ComPort = comPortValue;
            BaudRate = baudRate;
            Device.DeviceConnected += Device_DeviceConnected;
            Device.DeviceDisconnected += Device_DeviceDisconected;
            Device.WeightEvent += Device_WeightEvent;
            Device.ResultEvent += Device_ResultEvent; ;
            // AutoReset is off and the Elapsed handler restarts the timer itself, so ticks never
            // overlap and each comes 10000 ms after the previous one finished;
            // Device_DeviceConnected enables it.
            TimerSendWeight = new System.Timers.Timer();
            TimerSendWeight.Elapsed += TimerSendWeight_Elapsed;
            TimerSendWeight.Interval = 10000;
            TimerSendWeight.AutoReset = false;
        }

        private void TimerSendWeight_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                LastWeightSend = DateTime.Now;
                this.OnGetWeight?.Invoke(this, _weight);
            }
		finally
            {
                // Restarting in finally keeps the ten-second cycle going even when a subscriber
                // throws.
                TimerSendWeight.Start();
            }
        }

        private void Device_ResultEvent(object sender, SadrPosScale.ResultEventArgs e)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Device_ResultEvent", e.Result);
        }

        private void Device_WeightEvent(object sender, SadrPosScale.WeightEventArgs e)
        {
            try
            {
                // Parsed with the invariant culture so text like "1.25" reads as 1.25 whatever the
                // machine's locale; a value that fails to convert is logged and the previous
                // weight kept.
                Weight = Convert.ToDouble(e.Weight, CultureInfo.InvariantCulture);
            }
            catch(Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private void Device_DeviceConnected(object sender, EventArgs e)
        {
            _Connected = true;
            TimerSendWeight.Enabled = true;
            this.OnDeviceConnected?.Invoke(this);

        }

        /// <summary>
        /// Subscribers hear of the drop before any reconnect starts; the reconnect happens only
        /// when auto-reconnect was requested and Disconnect has not set Terminated.
        /// </summary>
        private void Device_DeviceDisconected(object sender, EventArgs e)
        {
            _Connected = false;
            TimerSendWeight.Enabled = false;

            this.OnDeviceDisconnect?.Invoke(this);
            if (autoConnect)
            {
                if (CanConnect)
                    Connect();
            }

        }

        #endregion Constructors 
        public void Dispose()
        {
            try
            {
                Device?.Dispose();
            }
            catch (Exception )
            {
            }
        }

        public void Connect(bool TryAutoReconnect)
        {
            autoConnect = TryAutoReconnect;
            Connect();
        }

        public bool IsConnected => _Connected;

        public bool CanConnect => !Terminated;

        /// <summary>
        /// Starts a background retry thread unless ThreadConnecting already holds one; the thread
        /// keeps calling ConnectToScale two seconds apart until a call returns without throwing or
        /// Terminated becomes true, and being a background thread it does not keep the process
        /// alive.
        /// </summary>
        void Connect()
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
                                Device.ConnectToScale();
                                break;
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
                        // Clearing the field when the loop ends, however it ends, lets a later
                        // disconnect start a fresh retry thread.
                        ThreadConnecting = null;
                    }

                })
                {
                    Name = $"Connecting Device {ComPort}",
                    IsBackground = true
                };
                ThreadConnecting.Start();
            }

        }



        /// <summary>
        /// Terminated is set before the driver is told to disconnect, so the resulting disconnect
        /// event does not reconnect and any running retry loop stops; nothing in this class clears
        /// it again.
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

        public void ClearAllProductFromMemory()
        {
            // Clearing all memory is expressed as clearing memory number "0".
            ClearProductFromScaleByMemoryNumber("0");
        }

        public void ClearProductFromScaleByMemoryNumber(string MemoryNumber)
        {
        }

        public void GetDateTime()
        {
            throw new NotSupportedException();
        }

        public void GetProductByMemoryNumber(string memoryNumber)
        {
        }

        public void GetProductListFromScale(string startIndex, string offset)
        {
        }

        public void SendProductListToScale(List<IScaleProduct> productList)
        {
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
        /// Zero, tare and calibration are single key presses sent through the driver.
        /// </summary>
        public void SetZero()
        {
            Device.SendKey(SadrPosScale.KeyType.Zero);
        }

        public void SetTare()
        {
            Device.SendKey(SadrPosScale.KeyType.Tare);
        }

        public void SetCalibration()
        {
            Device.SendKey(SadrPosScale.KeyType.Calibration);
        }

    }
}
