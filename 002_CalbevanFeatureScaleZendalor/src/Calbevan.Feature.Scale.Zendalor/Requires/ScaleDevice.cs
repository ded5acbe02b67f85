/*
 * Drives one serial-port scale: it opens the COM port on a background retry thread, turns the
 * received text into a weight, and reports that weight and connection changes through events.
 * Incoming characters reach ReadWeight from the SerialPort DataReceived event or, on Mono, from a
 * polling thread started after a successful open. The Weight setter pushes changes at most once
 * per 500 ms, and a one-shot timer that is re-armed after each tick repeats the current value
 * every 10 s while connected. Connect(bool) starts the device, and Disconnect sets Terminated,
 * which ends retrying and blocks any later reconnect. Most product, factor and password commands
 * either have empty bodies or throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Calbevan.Feature.Base;
using Calbevan.Feature.Scale.Define.Storage;
using System.IO.Ports;
using System.Timers;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Loger;
using Timer = System.Timers.Timer;

namespace Calbevan.Feature.Scale.Zendalor.Requires
{
    public class ScaleDevice : IScaleDevice, IDisposable
    {
        #region private region
        /// <summary>
        /// Non-null while a connect loop is running, so only one retry thread exists per device;
        /// the thread clears it in its finally block.
        /// </summary>
        private Thread ThreadConnecting;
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
        /// Set true by Device_DeviceConnected and false by Device_DeviceDisconected; IsConnected
        /// reads it.
        /// </summary>
        private bool _Connected;
        /// <summary>
        /// Stored by Connect(bool) and read by the disconnect handler to decide whether to start a
        /// new connect loop.
        /// </summary>
        private bool autoConnect;
        private readonly string section = "ScaleDevice";
        /// <summary>
        /// One-shot 10 s timer whose own Elapsed handler restarts it, which produces a periodic
        /// resend of the last weight.
        /// </summary>
        private Timer TimerSendWeight;
        private double _weight;
        /// <summary>
        /// Time of the last OnGetWeight raise. It starts at DateTime.MinValue, so the first changed
        /// weight is always raised at once.
        /// </summary>
        private DateTime LastWeightSend;

        public SerialPort Device { get; }
        public bool Terminated { get; private set; }
        public double Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                // Equal readings are dropped before any timing check, so a steady scale raises
                // nothing here and relies on the timer's 10 s resend.
                if (_weight == value)
                {
                    return;
                }
                _weight = value;
                // Throttle example: after a send at t=0 ms, a change at t=300 ms is stored but not
                // raised, and a change at t=600 ms is raised. A stored value that was not raised
                // goes out at the next timer tick or with a later change.
                if (DateTime.Now.Subtract(LastWeightSend).TotalMilliseconds > 500)
                {
                    LastWeightSend = DateTime.Now;
                    OnGetWeight?.Invoke(this, _weight);
                }
            }
        }

        public IScaleDetail Detail { get; private set; }

        public List<IScaleProduct> Products { get; private set; }

        public ListFactores FactorStorage { get; private set; }

        public object Port { get; private set; }

        public int BaudRate { get; private set; }


        #endregion
        #region Client Region
        public ScaleDevice(int portNumber, int baudRate)
        {
            // The port name is "Com" plus the number, so 3 gives "Com3"; the port is not opened
            // until the connect loop runs.
            Device = new SerialPort("Com" + portNumber.ToString(), baudRate);
            // Detail.Port is the key the adapter uses to find this device; Mac holds the same
            // number as text, e.g. "3".
            Detail = new ScaleDetail { Port = portNumber, Mac = portNumber.ToString() };
            Port = portNumber;
            BaudRate = baudRate;

            // Disconnect handling is driven by the SerialPort's Disposed event, which Dispose
            // below triggers.
            Device.Disposed += Device_DeviceDisconected;
            Device.DataReceived += Device_DataReceived;

            TimerSendWeight = new System.Timers.Timer();
            TimerSendWeight.Elapsed += TimerSendWeight_Elapsed;
            // A 10000 ms interval with AutoReset false: the timer fires once and
            // TimerSendWeight_Elapsed re-arms it.
            TimerSendWeight.Interval = 10000;
            TimerSendWeight.AutoReset = false;
        }

        private void Device_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            switch (e.EventType)
            {
                // Only character data triggers a read; the end-of-file event type is ignored.
                case SerialData.Chars:
                    ReadWeight();
                    break;
            }
        }

        private void ReadWeight()
        {
            try
            {
                // The whole buffered text must parse as one number in invariant culture, so "12.5"
                // gives 12.5 on any locale. A buffer holding a partial reading or two readings
                // fails to parse; the exception is logged and Weight keeps its previous value.
                Weight = Convert.ToDouble(Device.ReadExisting(), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        // Mono's SerialPort never raises DataReceived: there the open port is read every 100 ms instead
        private void PollWeight()
        {
            try
            {
                // An exception not handled inside ReadWeight, such as one from BytesToRead, leaves
                // the loop, because the catch is outside it.
                while (Device.IsOpen)
                {
                    Thread.Sleep(100);
                    if (Device.BytesToRead > 0)
                        ReadWeight();
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        private void TimerSendWeight_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Updating LastWeightSend makes the setter's 500 ms throttle count from this
                // resend as well.
                LastWeightSend = DateTime.Now;
                OnGetWeight?.Invoke(this, _weight);
            }
            finally
            {
                // Restarting in finally keeps the periodic resend alive even when an OnGetWeight
                // subscriber throws.
                TimerSendWeight.Start();
            }
        }

        private void Device_DeviceConnected(object sender, EventArgs e)
        {

            _Connected = true;
            // The 10 s resend cycle begins only after a successful open.
            TimerSendWeight.Enabled = true;
            OnDeviceConnected?.Invoke(this);
        }

        private void Device_DeviceDisconected(object sender, EventArgs e)
        {
            _Connected = false;
            TimerSendWeight.Enabled = false;
            OnDeviceDisconnect?.Invoke(this);

            // Reconnects only when Connect(true) was used and Disconnect has not set Terminated;
            // Connect starts a thread only if none is running.
            if (autoConnect && CanConnect)
            {
                Connect();
            }
        }

        public void Dispose()
        {
            try
            {
                // Disposing the port raises its Disposed event, which runs
                // Device_DeviceDisconected; exceptions from disposal are swallowed.
                Device?.Dispose();
            }
            catch (Exception)
            {
            }
        }

        public void Connect(bool TryAutoReconnect)
        {
            // This is stored before connecting, so a disconnect during the first session already
            // knows whether to retry.
            autoConnect = TryAutoReconnect;
            Connect();
        }

        private void Connect()
        {
            // A second call while a loop is running does nothing.
            if (ThreadConnecting == null)
            {
                ThreadConnecting = new Thread(() =>
                {
                    try
                    {
                        // Each failed Open is logged and retried after 2000 ms, until one succeeds
                        // or Disconnect sets Terminated.
                        while (!Terminated)
                        {

                            try
                            {

                                Device.Open();
                                Device_DeviceConnected(Device, EventArgs.Empty);
                                // Type.GetType("Mono.Runtime") is non-null only on Mono, where a
                                // background polling thread takes the place of DataReceived.
                                if (Type.GetType("Mono.Runtime") != null)
                                    new Thread(PollWeight) { IsBackground = true }.Start();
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
                        // The field is cleared on success, on termination or on an escaping
                        // exception, so a later Connect can start a fresh loop.
                        ThreadConnecting = null;
                    }
                })
                { Name = string.Format("Connecting Device {0}", Port), IsBackground = true };
                ThreadConnecting.Start();
            }
        }

        public void Disconnect()
        {
            try
            {
                // Set before Close so the disconnect handler sees CanConnect false and the retry
                // loop exits instead of reopening; nothing here clears it again.
                Terminated = true;
                Device?.Close();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        public bool IsConnected => _Connected;

        public bool CanConnect => !Terminated;

        /// <summary>
        /// Both the getter and the setter throw NotSupportedException.
        /// </summary>
        public int PriceDivTo { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        #endregion
        #region product region
        public void ClearAllProductFromMemory()
        {
            // Memory number "0" is passed on, but ClearProductFromScaleByMemoryNumber has an empty
            // body, so neither call touches the port or raises OnClearAllMemory.
            ClearProductFromScaleByMemoryNumber("0");
        }

        public void ClearProductFromScaleByMemoryNumber(string MemoryNumber)
        {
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

        public void GetProductByMemoryNumber(string memoryNumber)
        {
        }

        public void GetProductListFromScale(string startIndex, string offset)
        {

        }

        public void GetUnReadFactorsFromScale()
        {

            throw new NotSupportedException();
        }

        public void SendProductListToScale(List<IScaleProduct> productList)
        {
        }

        public void SetPassword(string password)
        {
            throw new NotSupportedException();
        }

        public void SetRealTimeClock(string year, string month, string day, string hour, string minut)
        {
        }
        #endregion

        #region Server Region

        public void GetScaleInfo()
        {
        }

        public void SetConfig(IScaleDetail detail)
        {
        }

        public void DisablePassword()
        {
            throw new NotSupportedException();
        }

        public void EnablePassword()
        {
            throw new NotSupportedException();
        }

        public void DeliveredFactor(string MemoryNumber)
        {
            throw new NotSupportedException();
        }

        public void SetZero()
        {
        }

        public void SetTare()
        {
        }

        public void SetCalibration()
        {
        }

        /// <summary>
        /// Explicit interface implementations are reachable only through an IScaleDevice reference,
        /// as the adapter uses, and they throw NotSupportedException.
        /// </summary>
        void IScaleDevice.GetFactor(string MemoryNumber)
        {
            throw new NotSupportedException();
        }

        void IScaleDevice.GetLastFactor()
        {
            throw new NotSupportedException();
        }

        public void GetFactor(string memoryNumber, string date)
        {
            throw new NotSupportedException();
        }

        public void GetScaleWeight()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
