using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using Calbevan.Feature.Base.Communication;
using Calbevan.Feature.Base.Communication.Hardware;
using Calbevan.Loger;
using Calbevan.Tray.Common;

namespace Calbevan.Feature.Communication.Gsm.Requires
{

    /// <summary>
    /// با این کلاس می توانیم دستگاه های جی اس ام استاندارد را باز کنیم
    /// و قابلیت های مختلف را در آن ها انجام دهیم
    /// </summary>
    [Serializable]
    public class Device : IDevice, IDisposable
    {
        private mCore.SMS device;
        private EventWaitHandle waitHandleUssd;
        public bool Terminated { get; private set; }
        public IDetail Detail { get; private set; }
        private bool _Connected;
        private readonly string ComPortName;

        private string UssdResult = "";

        public bool IsConnected
        {
            get
            {
                return _Connected;
            }
            set
            {
                // Events fire only when the state changes, so repeated polls with the same value
                // raise nothing.
                if (value == _Connected) return;
                _Connected = value;
                if (_Connected)
                    OnDeviceConnected?.Invoke(this);
                else
                    OnDeviceDisconnect?.Invoke(this);
            }
        }
        public event OnDisconnectDeviceDelegate OnDeviceDisconnect;
        public event OnConnectDeviceDelegate OnDeviceConnected;
        public event OnGetMessage OnGetMessage;
        public event OnGetDelivery OnGetDelivery;
        public event OnDeviceInfoDelegate OnDeviceInfo;
        public event OnGetUSSDResponse OnGetUSSDResponse;
        private readonly string section = "Device";

        /// <summary>
        /// سازه کلاس
        /// </summary>
        /// <param name="PortName">نام پورت دستگاه جی اس ام</param>
        /// <param name="Baudrate">باد ریت پورت دستگاه جی اس ام</param>
        public Device(string PortName, int Baudrate)
        {
            device = new mCore.SMS();
            ComPortName = PortName;

            // The enum member name is built from the number, e.g. 9600 gives "BaudRate_9600". A
            // rate with no such member makes Enum.Parse throw ArgumentException here in the
            // constructor.
            device.BaudRate = (mCore.BaudRate)Enum.Parse(typeof(mCore.BaudRate), $"BaudRate_{Baudrate}");
            device.DataBits = (mCore.DataBits)8;
            device.StopBits = (mCore.StopBits)1;
            device.Parity = (mCore.Parity)0;
            device.FlowControl = (mCore.FlowControl)0;
            device.Encoding = (mCore.Encoding)2;

            device.NewUSSDReceived += Device_NewUSSDReceived;
            device.NewDeliveryReport += Device_NewDeliveryReport;
            device.NewMessageReceived += Device_NewMessageReceived;

            waitHandleUssd = new EventWaitHandle(false, EventResetMode.ManualReset);

            // Polls the modem every 5 seconds and copies its state into IsConnected, whose setter
            // raises the connect or disconnect events. The loop has no exit and runs as a
            // background thread so it does not keep the process alive.
            new Thread(() =>
            {
                lock (device)
                {
                    while (true)
                    {
                        IsConnected = device.IsConnected;
                        Thread.Sleep(5000);
                    }
                }
            })
            { IsBackground = true }.Start();
            // Port keeps only the digits of the port name, e.g. "COM12" gives 12. A name with no
            // digits gives 0.
            Detail = new Requires.Detail(device)
            {
                Mac = PortName,
                Port = int.TryParse(new string(PortName.Where(char.IsDigit).ToArray()), out var port) ? port : 0
            };
        }

        private void Device_NewMessageReceived(object sender, mCore.NewMessageReceivedEventArgs e)
        {
            OnGetMessage?.Invoke(this, e.Phone, e.ReferenceNumber, e.SequenceNumber, e.TextMessage, e.TimeStamp, e.TotalParts);
        }

        private void Device_NewDeliveryReport(object sender, mCore.NewDeliveryReportEventArgs e)
        {
            OnGetDelivery?.Invoke(this, e.Phone, e.MessageReference, e.SentTimeStamp, e.DeliveryTimeStamp, e.Status);
        }

        private void Device_NewUSSDReceived(object sender, mCore.NewUSSDReceivedEventArgs e)
        {
            // The result is stored before the handle is set, so SendUSSD reads the new text once
            // it wakes.
            UssdResult = string.Format("Status={0}\nMessage ={1}", e.Status, e.Message);
            waitHandleUssd.Set();

            OnGetUSSDResponse?.Invoke(this, e.Message, e.Status.ToString());
        }
        public void Dispose()
        {
        }

        /// <summary>
        /// متد اتصال به دستگاه
        /// </summary>
        public void Connect()
        {
            if (device.IsConnected)
            {
                // Already open on the same port: the connected event is raised again and the
                // options below are not reapplied. Open on another port: the modem is closed first
                // so it can be reopened on ComPortName.
                if (device.Port.Equals(ComPortName, StringComparison.CurrentCultureIgnoreCase))
                {
                    OnDeviceConnected?.Invoke(this);
                    return;
                }
                device.Disconnect();
            }
            // These options are set before Connect so they are in effect when the port opens.
            device.Port = ComPortName;
            device.DeliveryReport = true;
            device.Queue().Enabled = true;
            device.NewMessageIndication = true;
            device.NewMessageConcatenate = true;
            device.AutoDeleteNewMessage = false;
            device.NewUSSDIndication = true;

            if (!device.IsConnected)
            {
                // If the connection fails, no event is raised and the caller gets no error.
                if (!device.Connect()) return;
                OnDeviceConnected?.Invoke(this);
            }
        }

        /// <summary>
        /// متد قطع ارتباط دستگاه
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Terminated is set first, so it stays true even if Disconnect throws. IsConnected
                // is cleared only when Disconnect succeeds. Errors are logged, not rethrown.
                Terminated = true;
                device.Disconnect();
                IsConnected = false;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// درخواست فرستاده شدن یک پیغام
        /// </summary>
        /// <param name="phone">شماره مقصد</param>
        /// <param name="message">متن پیغام</param>
        /// <returns>شماره پیام 6 با اس ام اس 7 با کال.آر شماره پیام</returns>
        public string SendMessage(string phone, string message)
        {
            return device.SendSMS(phone, message);
        }

        /// <summary>
        /// درخواست فرستاده شدن یک پیغام
        /// </summary>
        /// <param name="phone">شماره مقصد</param>
        /// <param name="message">متن پیغام</param>
        /// <returns>شماره پیام 6 با اس ام اس 7 با کال.آر شماره پیام</returns>
        public string SendMultiMediaMessage(string phone, string message)
        {
            return device.SendSMS(phone, message);
        }

        /// <summary>
        /// وقتی می خواهیم یک سرویس ارسال جدید کد ارسال بفرستیم استفاده می شود.
        /// </summary>
        /// <param name="message">متن برای ارسال</param>
        /// <param name="timeout">زمان سرویس در میلی ثانیه</param>
        public string SendUSSD(string message, int timeout = 10000)
        {
            // Clearing the result and resetting the handle before sending keeps an earlier reply
            // from releasing this wait. On timeout the empty string is returned.
            UssdResult = "";
            waitHandleUssd.Reset();
            device.SendUSSD(message);
            waitHandleUssd.WaitOne(timeout);
            return UssdResult;
        }

        #region [  متد های زیر خود دستگاه هستند و می توان با این متد ها آن ها را کنترل کرد ]
        public void GetCommunicationInfo()
        {
            OnDeviceInfo?.Invoke(this);
        }
        /// <summary>
        /// خواندن یک پیغام از حافظه دستگاه
        /// </summary>
        /// <param name="memoryNumber">شماره پیغام در حافظه دستگاه جی اس ام</param>
        public IEnumerable<object> ReadMessageFromMemory(int memoryNumber)
        {
            mCore.Inbox deviceInbox = device.Inbox();
            // -1 means every message in the inbox, any other value is one inbox index. Because
            // this is an iterator, the inbox is read only when enumeration starts.
            if (memoryNumber == -1)
            {
                List<mCore.Message> messages = new List<mCore.Message>();
                for (int index = 0; index < deviceInbox.Count; index++)
                    messages.Add(deviceInbox.Message(index));
                foreach (mCore.Message mess in messages)
                    yield return ToItem(mess, messages.IndexOf(mess));
            }
            else
                yield return ToItem(deviceInbox.Message(memoryNumber), memoryNumber);
        }

        private static DataMessageItem ToItem(mCore.Message message, int memoryNumber)
        {
            return new DataMessageItem { MemoryNumber = memoryNumber, PhoneNumber = message.Phone, Message = message.Text, Timestamp = message.TimeStamp };
        }

        /// <summary>
        /// دریافت آدرس سنترال شرکت مخابراتی
        /// </summary>
        /// <returns></returns>
        public string GetMobileCenter()
        {
            return device.SMSC;
        }

        /// <summary>
        /// پاک کردن یک پیغام از حافظه مدم جی اس ام
        /// </summary>
        /// <param name="memoryNumber">شماره پیغام در حافظه دستگاه</param>
        /// <returns>صحت عملیات</returns>
        public bool RemoveMessage(int memoryNumber)
        {
            mCore.Inbox SIMInbox = device.Inbox();
            // As with reading, -1 clears the whole inbox instead of one message.
            if (memoryNumber == -1)//پاک کردن همه پیام ها
                return SIMInbox.Clear();
            else
                return SIMInbox.Message(memoryNumber).Delete();
        }

        public object GetCommunicationInfo(params string[] argument)
        {
            return null;
        }
        #endregion
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer js = new DataContractJsonSerializer(this.GetType());
                System.IO.MemoryStream msObj = new System.IO.MemoryStream();
                js.WriteObject(msObj, this);
                return Encoding.UTF8.GetString(msObj.ToArray());
            }
            catch (Exception ex)
            {
                // If serialization fails, the text is logged and also returned, so callers always
                // get a string.
                string error = "Can not serialise object " + this.GetType().Name + "!"
                    + string.Format("{{ \"DeviceType\"=\"GSM\" , \"PortNumber\"=\"{0}\" \"Baudrate\"=\"{1}\", \"IsConnected\"=\"{2}\" }}", ComPortName, device.BaudRate, IsConnected);
                Log.Instance.WriteNew(new Exception(error, ex));
                return error;
            }
        }
    }
}
