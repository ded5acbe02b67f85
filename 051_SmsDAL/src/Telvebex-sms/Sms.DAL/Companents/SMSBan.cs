/*
 * Wraps a COM SMS modem component, serializing every device call by locking on one shared
 * component instance, while a background thread started by the constructor polls the modem every
 * ten seconds. Each poll reads Status, which checks SIM state and signal and raises OnConnected or
 * onDisconnected on changes. When ready, the poll logs device diagnostics, walks the new-message
 * range, raises NewDeliveryReport for status reports and then clears stored messages. Caller
 * requests such as sending SMS or USSD, reading device data and deleting messages share the same
 * lock, so they and poll cycles run one at a time.
 */
using Calbevan.Loger;
using mCore;
using SMS_BAN;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
namespace Sms.DAL.ObveLin.Adapter
{
    /// <summary>
    /// State is split: the COM component is static and shared by all instances, while the inbox,
    /// status tracking and listener thread belong to each instance. Monitor is reentrant, so a
    /// member already holding the component lock may call another locking member on the same
    /// thread, as the listener does through IsReady.
    /// </summary>
    public class SMSBan
    {
        /// <summary>
        /// Initial rate only; Configure assigns it again through the property so the value also
        /// reaches the device.
        /// </summary>
        private BaudRate baudRate = BaudRate.baudRate115200;
        /// <summary>
        /// Static, so each constructor call replaces the component used by every SMSBan instance
        /// and its listener thread; it is also the lock object for all device calls.
        /// </summary>
        private static SMS_BAN.MS_SMS_BAN smsBan_SMS;
        /// <summary>
        /// Created in Configure with a reference back to this adapter and exposed through inbox.
        /// </summary>
        private smsBanInbox m_inbox;

        /// <summary>
        /// Raised from the Status getter when the computed status changes to READY, after
        /// S_SIMCARD_STATUS has run its device delete.
        /// </summary>
        public event EventHandler OnConnected;
        /// <summary>
        /// Raised from the Status getter on any change to a status other than READY, including
        /// READY to SIGNAL_WEAK.
        /// </summary>
        public event EventHandler onDisconnected;
        public SMSBan()
        {
            // Creates the COM object registered under this CLSID; it must exist before Configure
            // runs, because the baud rate setter locks on it.
            smsBan_SMS = (SMS_BAN.MS_SMS_BAN)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("CB0FF2F0-959C-463C-A243-EC4049A75FEC")));
            Configure();
        }

        /// <summary>
        /// Order matters: the baud rate is pushed to the device and the inbox created before the
        /// listener thread starts, since that thread begins polling at once and may raise events
        /// before the constructor's caller has subscribed.
        /// </summary>
        private void Configure()
        {
            BaudRate = BaudRate.baudRate115200;
            m_inbox = new smsBanInbox(this);
            smsBan_SMS.Active_New_SMS_Event(true);
            m_objThread = new Thread(new ThreadStart(ListenSamsung));
            // Background, so the endless polling loop does not keep the process alive.
            m_objThread.IsBackground = true;
            m_objThread.Start();
        }

        public int Adapter_SMS_Count()
        {
            // Read without taking the component lock, unlike the other device calls in this class.
            return smsBan_SMS.Get_SMS_NO();
        }


        internal bool AdapterDeleteMessage(int index)
        {
            // The component is copied to a local so Monitor.Exit releases the same object that was
            // entered even if the static field is replaced meanwhile; isLocked makes the finally
            // release only a lock actually taken. The locked members below repeat this pattern.
            MS_SMS_BAN temp = smsBan_SMS;
            bool isLocked = false;
            try
            {
                Monitor.Enter(temp, ref isLocked);
                // Deletes with mode 0, unlike AdapterSMS_Delete, which takes the mode from its
                // argument.
                return smsBan_SMS.SMS_Delete(index, 0);
            }
            finally
            {
                if (isLocked)
                {
                    Monitor.Exit(temp);
                }
            }
        }

        private void AdapterClearSMSS()
        {
        }

        /// <summary>
        /// The device fills index and count through the refs; the listener treats them as first
        /// index and count. The log line runs after the lock is released, so logging does not
        /// lengthen the locked section.
        /// </summary>
        internal bool AdapterRecieved_New_SMS(ref int index, ref int count)
        {
            bool result = false;
            MS_SMS_BAN temp = smsBan_SMS;
            bool isLocked = false;
            try
            {
                Monitor.Enter(temp, ref isLocked);
                result = smsBan_SMS.Recieved_New_SMS(ref index, ref count);
            }
            finally
            {
                if (isLocked)
                {
                    Monitor.Exit(temp);
                }
            }
            Log.Instance.WriteNew(LogMesssageType.Information, string.Format("AdapterRecieved_New_SMS  index = {0} , count = {1} , IsNewMessageAvailable = {2}", index, count, result));

            return result;
        }


        /// <summary>
        /// Names match the text from R_SIM_PIN once ParseReadyStatus strips dots; SIGNAL_WEAK is
        /// assigned by Status from the signal reading. Unknown is first, so it is the value a
        /// failed parse leaves.
        /// </summary>
        public enum enReady
        {
            Unknown,
            READY,
            SIM_PIN,
            SIM_PUK,
            SIM_PIN2,
            SIM_PUK2,
            SIGNAL_WEAK
        }

        /// <summary>
        /// Last status reported by Status; events fire only when a new reading differs from it.
        /// </summary>
        enReady ready = enReady.Unknown;
        /// <summary>
        /// Retries once after 10 ms if the first delete returns false, with the enum passed as its
        /// integer value. Both attempts run in one lock hold, so no other device call can run
        /// between them.
        /// </summary>
        internal bool AdapterSMS_Delete(int index, norleRiaMessageDeleteType DeleteMode)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, string.Format("AdapterSMS_Delete Index = {0} Mode={1} Message Not Deleted !!", index, DeleteMode));
            MS_SMS_BAN temp = smsBan_SMS;
            bool result = false, isLocked = false;
            try
            {
                Monitor.Enter(temp, ref isLocked);
                result = smsBan_SMS.SMS_Delete(index, (int)DeleteMode);
                if (!result)
                {
                    Thread.Sleep(10);
                    result = smsBan_SMS.SMS_Delete(index, (int)DeleteMode);
                }
            }
            finally
            {
                if (isLocked)
                {
                    Monitor.Exit(temp);
                }
            }
            return result;
        }

        /// <summary>
        /// The device call always receives true as its first argument; v is only logged. The log
        /// records the ref values as passed in, before the device fills them.
        /// </summary>
        public void AdapterR_SMS4(bool v, int index, ref string sMSC, ref string sMS_Type, ref string phone, ref string timestamp, ref string s_Discharge, ref string text, ref string tP_PID, ref string tP_DCS, ref string tP_VP, ref string tP_ST, ref string referenceNum, ref string all_Part, ref string part_NO)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, string.Format("AdapterR_SMS4 v={0} index={1} sMSC={2} sMS_Type={3} phone={4} timestamp={5} s_Discharge={6} text={7} tP_PID={8} tP_DCS={9} tP_VP={10} tP_ST={11} referenceNum={12} all_Part={13} part_NO={14}",
                new object[] { v, index, sMSC, sMS_Type, phone, timestamp, s_Discharge, text, tP_PID, tP_DCS, tP_VP, tP_ST, referenceNum, all_Part, part_NO }));

            MS_SMS_BAN temp = smsBan_SMS;
            bool isLocked = false;
            try
            {
                Monitor.Enter(temp, ref isLocked);
                smsBan_SMS.R_SMS4(true, index, ref sMSC, ref sMS_Type, ref phone, ref timestamp, ref s_Discharge, ref text, ref tP_PID, ref tP_DCS, ref tP_VP, ref tP_ST, ref referenceNum, ref all_Part, ref part_NO);
            }
            finally
            {
                if (isLocked)
                {
                    Monitor.Exit(temp);
                }
            }

        }

        public string About { get; }

        public string Port { get; set; }

        /// <summary>
        /// Setting stores the value and immediately sends it, cast to int, to the device under the
        /// lock; the getter only returns the stored value.
        /// </summary>
        public BaudRate BaudRate
        {
            get
            {
                return baudRate;
            }
            set
            {
                baudRate = value;
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    smsBan_SMS.GSM_Set_Baud((int)baudRate);
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
        }

        public Parity Parity
        {
            get;
            set;
        }
        public DataBits DataBits
        {
            get;
            set;
        }
        public StopBits StopBits
        {
            get;
            set;
        }
        public FlowControl FlowControl
        {
            get;
            set;
        }
        public long Timeout
        {
            get;
            set;
        }
        /// <summary>
        /// True when the device count, converted to Int16, is above zero. Any exception from the
        /// component or the conversion is logged and reported as false, so this getter does not
        /// throw.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    try
                    {
                        return Convert.ToInt16(smsBan_SMS.SMS_Device_Count()) > 0;
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(LogMesssageType.Error, ex);
                        return false;
                    }
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
        }

        /// <summary>
        /// Uses TryParse on the GSM_Signal reply, so a null or non-numeric reply yields 0 rather
        /// than an error; SignalStrength instead yields -1 for non-numeric text.
        /// </summary>
        public int SignalQuality
        {
            get
            {
                int signalQuality = 0;
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    int.TryParse(smsBan_SMS.GSM_Signal(), out signalQuality);
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
                return signalQuality;
            }
        }

        /// <summary>
        /// Not connected gives Unknown; otherwise the R_SIM_PIN reply is parsed, and a READY SIM
        /// becomes SIGNAL_WEAK when SignalQuality is 30 or less. For example a signal reply of "25"
        /// gives SIGNAL_WEAK, "31" keeps READY, and unparsable text gives 0 and so SIGNAL_WEAK.
        /// Reading this property also raises the connection events.
        /// </summary>
        public enReady Status
        {
            get
            {
                enReady result;
                if (!IsConnected)
                {
                    result = enReady.Unknown;
                }
                else
                {
                    AdapterClearSMSS();
                    MS_SMS_BAN temp = smsBan_SMS;
                    bool isLocked = false;
                    enReady simPIN=enReady.Unknown;
                    try
                    {
                        Monitor.Enter(temp, ref isLocked);
                        simPIN = ParseReadyStatus(smsBan_SMS.R_SIM_PIN());
                    }
                    finally
                    {
                        if (isLocked)
                        {
                            Monitor.Exit(temp);
                        }
                    }

                    if (simPIN == enReady.READY)
                    {
                        if (SignalQuality <= 30)
                        {
                            result = enReady.SIGNAL_WEAK;
                        }
                        else
                        {
                            result = simPIN;
                        }
                    }
                    else
                    {
                        result = simPIN;
                    }
                }

                // Events fire only on transitions: repeated READY readings raise nothing, while a
                // change away from READY, or between two non-READY values such as Unknown to
                // SIM_PIN, raises onDisconnected. Handler exceptions are logged and swallowed so
                // the getter still returns.
                if (ready != result)
                {
                    try
                    {
                        ready = result;

                        if (ready == enReady.READY)
                        {
                            // Runs the device delete in S_SIMCARD_STATUS before subscribers are
                            // notified of the connection.
                            S_SIMCARD_STATUS();
                            EventHandler handler = OnConnected;
                            if (handler != null)
                                handler(this, new EventArgs());
                        }
                        else
                        {
                            EventHandler disconnectedHandler = onDisconnected;
                            if (disconnectedHandler != null)
                                disconnectedHandler(this, new EventArgs());
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(LogMesssageType.Error, ex);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Calls SMS_Delete with index 0 and mode 4 under the lock and discards the boolean result.
        /// </summary>
        private void S_SIMCARD_STATUS()
        {
            MS_SMS_BAN temp = smsBan_SMS;
            bool isLocked = false;
            try
            {
                Monitor.Enter(temp, ref isLocked);
                smsBan_SMS.SMS_Delete(0, 4);
            }
            finally
            {
                if (isLocked)
                {
                    Monitor.Exit(temp);
                }
            }
        }

        /// <summary>
        /// Goes through Status, so every read can raise OnConnected or onDisconnected and run the
        /// device delete.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return Status == enReady.READY;
            }
        }


        /// <summary>
        /// Strips dots, then runs a case-sensitive Enum.TryParse that leaves Unknown on failure.
        /// For example "READY." becomes READY, "ready" and "SIM PIN" stay Unknown, and a numeric
        /// string such as "3" parses to the member with that value, SIM_PUK.
        /// </summary>
        enReady ParseReadyStatus(string c)
        {
            enReady e;

            if (string.IsNullOrEmpty(c))
            {
                return enReady.Unknown;
            }

            c = c.Replace(".", "");

            e = enReady.Unknown;
            Enum.TryParse(c, out e);
            return e;
        }

        public MessageMemory MessageMemory { get; set; }

        public string Manufacturer
        {
            get
            {
                return "XXX";
            }
        }

        public string Model
        {
            get
            {
                return "XXX";
            }
        }

        public string IMEI
        {
            get
            {
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    return smsBan_SMS.R_IMEI();
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }

        }

        public string IMSI
        {
            get
            {
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    return smsBan_SMS.GSM_CIMI();
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
        }

        public string Revision
        {
            get
            {
                return "XXX";
            }
        }

        /// <summary>
        /// Convert.ToInt32 on the raw reply: a null reply gives 0, and non-numeric text throws
        /// inside the try and gives -1.
        /// </summary>
        public int SignalStrength
        {
            get
            {
                int result;
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    try
                    {
                        result = Convert.ToInt32(smsBan_SMS.GSM_Signal());
                    }
                    catch
                    {
                        result = -1;
                    }
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
                return result;
            }
        }

        public int SignalStrengthDB
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// Reads through R_SMS_Center and writes through Change_SMS_Center, each under the
        /// component lock.
        /// </summary>
        public string SMSC
        {
            get
            {
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    return smsBan_SMS.R_SMS_Center();
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
            set
            {
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    smsBan_SMS.Change_SMS_Center(value);
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
        }

        public string Network
        {
            get
            {
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    return smsBan_SMS.Selected_Network();
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
        }

        public string Validity { get; set; }
        public LongMessage LongMessage { get; set; }

        public bool DisableCheckPIN
        {
            get;
            set;
        }

        /// <summary>
        /// Reading returns the raw R_SIM_PIN reply, the same text Status parses into enReady;
        /// writing sends the value through Insert_PIN.
        /// </summary>
        public string PIN
        {
            get
            {
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    return smsBan_SMS.R_SIM_PIN();
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
            set
            {

                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    smsBan_SMS.Insert_PIN(value);
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
        }

        public int DelayAfterPIN { get; set; }
        public int SendDelay { get; set; }
        public int SendRetry { get; set; }

        /// <summary>
        /// Write-only; the enum value is cast to short for SMS_Char_Mode. SendUSSD leaves the mode
        /// at 6 afterwards whatever was set here.
        /// </summary>
        public MSEncoding Encoding
        {
            set
            {
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    smsBan_SMS.SMS_Char_Mode((short)value);
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
            }
        }

        /// <summary>
        /// Both strings start at "100", so if Get_Battery leaves its second ref unchanged the
        /// result is 100. Only that second string is converted, and non-numeric text makes
        /// Convert.ToInt32 throw after the lock is released.
        /// </summary>
        public int BatteryLevel
        {
            get
            {
                string str = "100";
                string str2 = "100";
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    smsBan_SMS.Get_Battery(ref str2, ref str);
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
                return Convert.ToInt32(str);
            }
        }

        public string OwnNumber { get; }

        public bool DebugMode { get; set; }
        public LogType LogType { get; set; }
        public string LogFolderPath { get; set; }
        public long LogSize { get; }
        public long ErrorCode { get; }
        public string ErrorDescription { get; }

        public string ModemInitString { get; set; }

        public bool DeliveryReport { get; set; }
        public bool NewMessageIndication { get; set; }
        public bool NewUSSDIndication { get; set; }
        public bool NewMessageConcatenate { get; set; }
        public bool AutoDeleteNewMessage { get; set; }
        public bool IncomingCallIndication { get; set; }

        /// <summary>
        /// Holds the listener thread started in Configure; nothing in this class stops it.
        /// </summary>
        private Thread m_objThread { get; set; }
        /// <summary>
        /// Raised on the listener thread for each status-report message in the new-message range.
        /// </summary>
        public event NorleRiaNewDeliveryReportEventHandler NewDeliveryReport;
        /// <summary>
        /// Raised by SendUSSD, asynchronously, with the parsed reply text.
        /// </summary>
        public event NorleRiaNewUSSDReceivedEventhandler NewUSSDReceived;

        /// <summary>
        /// Returns the GSM_Test_Connect result under the component lock.
        /// </summary>
        public bool Connect()
        {
            MS_SMS_BAN temp = smsBan_SMS;
            bool isLocked = false;
            try
            {
                Monitor.Enter(temp, ref isLocked);
                return smsBan_SMS.GSM_Test_Connect();
            }
            finally
            {
                if (isLocked)
                {
                    Monitor.Exit(temp);
                }
            }
        }

        public bool Disconnect()
        {
            return true;
        }

        public smsBanInbox inbox
        {
            get { return m_inbox; }
        }

        /// <summary>
        /// Logs the request, sends it under the component lock with fixed device arguments, then
        /// extracts reference numbers. Copying into a List forces the lazy extractor to run inside
        /// this try, so an unparsable reply is logged and returns an empty list instead of throwing
        /// in the caller's loop.
        /// </summary>
        public IEnumerable<int> SendSMS(string DestinationNumber, string TextMessage, bool AlertMessage)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, string.Format("SendSMS To = {0} , Msg = {1} , Alert = {2} ", DestinationNumber, TextMessage, AlertMessage));
                string result = "";
                lock (smsBan_SMS)
                {
                    result = smsBan_SMS.S_SMS3(DestinationNumber, TextMessage, true, 15000, 5, 7, 0, "");
                }
                Log.Instance.WriteNew(LogMesssageType.Debug, result);
                return new List<int>(ExtractSmsRefrenseNumbers(result));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                return new List<int>();
            }
        }

        /// <summary>
        /// Lazy iterator: splits the reply on "R: " and yields the integer after the first colon of
        /// each piece. For example "R: 1:23R: 2:24" gives pieces "1:23" and "2:24" and yields 23
        /// and 24; trailing whitespace such as "23\r\n" still converts, an empty reply yields
        /// nothing, and a piece without a colon throws when enumerated.
        /// </summary>
        public IEnumerable<int> ExtractSmsRefrenseNumbers(string result)
        {
            string[] tempSMS = result.Split(new string[] { "R: " }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in tempSMS)
            {
                string[] temp2 = item.Split(':');
                var overel = temp2[1];
                yield return Convert.ToInt32(overel);
            }
        }

        /// <summary>
        /// Sends the code with the character mode switched to 1 and then to 6 around the call, all
        /// in one lock hold. The parsed reply goes to NewUSSDReceived after the lock is released,
        /// and the method returns true whenever no exception occurs, even if the reply parsed to an
        /// empty string.
        /// </summary>
        public bool SendUSSD(string USSD_Command)
        {
            int sms_type;
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, "SendUSSD " + USSD_Command + " SMS_Char_Mode(GSM \r\n Message): 1 ");
                string result = "";
                // A null command becomes empty; quotes and line breaks are removed so the code
                // fits inside the quoted AT argument on a single command line.
                string ussdCode = (USSD_Command ?? "").Replace("\"", "").Replace("\r", "").Replace("\n", "");
                MS_SMS_BAN temp = smsBan_SMS;
                bool isLocked = false;
                try
                {
                    Monitor.Enter(temp, ref isLocked);
                    sms_type = 0;
                    smsBan_SMS.Res_AT_Delay(5000);
                    smsBan_SMS.SMS_Char_Mode(1);
                    // The device writes a type value into sms_type, which is only logged.
                    result = smsBan_SMS.GSM_Send_AT("AT+CUSD=1,\"" + ussdCode + "\",15", ref sms_type);
                    smsBan_SMS.SMS_Char_Mode(6);
                    result = adjustUSSDAnswer(result);
                    Log.Instance.WriteNew(LogMesssageType.Information, string.Format("{0}type={1}", result, sms_type));
                }
                finally
                {
                    if (isLocked)
                    {
                        Monitor.Exit(temp);
                    }
                }
                NorleRiaNewUSSDReceivedEventArgs ARGS = new NorleRiaNewUSSDReceivedEventArgs();
                ARGS.Message = result;
                NorleRiaNewUSSDReceivedEventhandler handler = NewUSSDReceived;
                if (handler != null)
                    handler.BeginInvoke(this, ARGS, new AsyncCallback((IAsyncResult ar) => { }), null);
                return true;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                return false;
            }
        }

        /// <summary>
        /// Takes the second line of the reply and returns its second comma-separated field without
        /// quotes. For example a reply of OK, a line break, then +CUSD: 0,"Hi",15 gives Hi; a
        /// one-line reply or a line without a comma gives empty, and text containing a comma is cut
        /// at that comma.
        /// </summary>
        string adjustUSSDAnswer(string result)
        {
            string[] results = result.Split('\n');

            if (results.Length > 1)
            {
                string[] results2 = results[1].Split(',');

                if (results2.Length > 1)
                {
                    return (results2[1].Replace("\"", ""));
                }
            }

            return "";
        }
        /// <summary>
        /// Two deletes at index 0 with the two enum modes, each result ignored; the listener calls
        /// this after each batch of new messages while still holding the lock.
        /// </summary>
        public void AdapterSMS_ClearUnusedMessages()
        {
            AdapterSMS_Delete(0, norleRiaMessageDeleteType.ReadedAndSendedAndNotSendedMessages);
            AdapterSMS_Delete(0, norleRiaMessageDeleteType.ReadedAndSendedMessages);
        }

        /// <summary>
        /// Endless poll loop: each cycle holds the component lock for the whole pass, so caller
        /// requests wait until it ends. An exception in a cycle is logged and the loop sleeps and
        /// continues, so one failing device call does not stop polling.
        /// </summary>
        private void ListenSamsung()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "ListenSamsung thread started");
            while (true)
            {
                try
                {
                    MS_SMS_BAN sms_ban;
                    sms_ban = smsBan_SMS;
                    bool isLocked = false;
                    try
                    {
                        Monitor.Enter(sms_ban, ref isLocked);


                        // IsReady evaluates Status, which also raises the connection events on
                        // this thread; its nested locks succeed because Monitor is reentrant.
                        if (IsReady)
                        {
                            Log.Instance.WriteNew(LogMesssageType.Information, "SMS is Ready");
                            // Diagnostic dump logged on every ready cycle, before messages are
                            // read.
                            Log.Instance.WriteNew(LogMesssageType.Warning,
                                                  "\r\n GSM_Product_SN=" + smsBan_SMS.GSM_Product_SN() +
                                                  "\r\n R_GSM_Date_Time=" + smsBan_SMS.R_GSM_Date_Time() +
                                                  string.Format("\r\n GSM_POW={0}", smsBan_SMS.R_GSM_POW()) +
                                                  "\r\n R_GSM_Ver=" + smsBan_SMS.R_GSM_Ver() +
                                                  "\r\n GSM_CCDID=" + smsBan_SMS.GSM_CCDID() +
                                                  "\r\n GSM_CIMI=" + smsBan_SMS.GSM_CIMI() +
                                                  string.Format("\r\n GSM_Get_Device_NO={0}", smsBan_SMS.GSM_Get_Device_NO()) +
                                                  "\r\n GSM_Signal=" + smsBan_SMS.GSM_Signal() +
                                                  "\r\n R_IMEI=" + smsBan_SMS.R_IMEI() +
                                                  "\r\n R_Product_Name=" + smsBan_SMS.R_Product_Name() +
                                                  "\r\n R_Service_Center=" + smsBan_SMS.R_Service_Center() +
                                                  "\r\n SIM.R_SIM_ID=" + smsBan_SMS.R_SIM_ID() +
                                                  "\r\n R_SIM_PIN=" + smsBan_SMS.R_SIM_PIN() +
                                                  "\r\n R_SMS_Center=" + smsBan_SMS.R_SMS_Center() +
                                                  "\r\n R_SMS_Ref=" + smsBan_SMS.R_SMS_Ref() +
                                                  "\r\n");

                            // The refs come back as first index and count; for number 3 and count
                            // 2 the loop visits indices 3 and 4.
                            int number = 1, count = 0;
                            if (smsBan_SMS.Recieved_New_SMS(ref number, ref count))
                            {
                                try
                                {
                                    Log.Instance.WriteNew(LogMesssageType.Information, string.Format("First={0} Count={1}", number, count));
                                    for (int i = number; i < number + count; i++)
                                    {
                                        NorleRiaMessageNoInbox messge = new NorleRiaMessageNoInbox(this, i);
                                        Log.Instance.WriteNew(LogMesssageType.Debug, "NorleRiaMessageNoInbox", messge);
                                        // Only status reports raise an event here; received
                                        // messages are left without action in this loop, and other
                                        // types are logged as warnings.
                                        switch (messge.MessageType)
                                        {

                                            case enMessageType.SMS_RECEIVED:
                                                break;
                                            case enMessageType.SMS_STATUS_REPORT:
                                                try
                                                {
                                                    // Copied to a local before the null check so an
                                                    // unsubscribe between check and call cannot null it.
                                                    // Sent and delivery times both come from the
                                                    // report's TimeStamp and TimeZone, and Status is
                                                    // true only for Delivered.
                                                    NorleRiaNewDeliveryReportEventHandler temp = NewDeliveryReport;
                                                    if (temp != null)
                                                        temp(this, new NorleRiaNewDeliveryReportEventArgs()
                                                        {
                                                            DeliveryTimeStamp = messge.TimeStamp,
                                                            DeliveryTimeZone = messge.TimeZone,
                                                            MessageReference = messge.ReferenceNumber,
                                                            Phone = messge.Phone,
                                                            SentTimeStamp = messge.TimeStamp,
                                                            SentTimeZone = messge.TimeZone,
                                                            Status = messge.StatusType == enStatusType.Delivered
                                                        });

                                                }
                                                catch (Exception ex)
                                                {
                                                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                                                }
                                                break;
                                            default:
                                                Log.Instance.WriteNew(LogMesssageType.Warning, "Unknown Message Type: ", messge);
                                                break;
                                        }
                                    }
                                    // Runs once after the whole range is processed, inside the
                                    // same lock hold, so stored messages are cleared before the
                                    // next cycle.
                                    AdapterSMS_ClearUnusedMessages();

                                }
                                catch (Exception ex)
                                {
                                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                                }


                            }
                        }
                        else
                        {
                            // When not ready, logs connection and readiness diagnostics instead of
                            // reading messages.
                            Log.Instance.WriteNew(LogMesssageType.Warning,
                                                  string.Format("\r\n House.IsConnected={0}", smsBan_SMS.GSM_Test_Connect()) +
                                                  string.Format(" , GSM_Ready={0}", smsBan_SMS.GSM_Ready()) +
                                                  "\r\n GSM_Product_SN=" + smsBan_SMS.GSM_Product_SN() +
                                                  "\r\n R_GSM_Date_Time=" + smsBan_SMS.R_GSM_Date_Time() +
                                                  string.Format("\r\n S_Ready_Modem={0}", smsBan_SMS.S_Ready_Modem()) +
                                                  "\r\n");
                            AdapterClearSMSS();
                        }
                    }
                    finally
                    {
                        if (isLocked)
                        {
                            Monitor.Exit(sms_ban);
                        }
                    }
                    // Sleeps after the finally has released the lock, so callers can reach the
                    // device between polls.
                    Thread.Sleep(10000);
                }
                catch (Exception e)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, e);
                    Thread.Sleep(10000);
                }
            }
        }
    }
}
