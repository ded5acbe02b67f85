/*
 * Wraps a GSM modem behind one of two driver objects, picked by port name: a SMSBan instance when
 * the port is com4, otherwise an mCore SMS instance set up for a serial port. ConfigModem builds
 * and wires the chosen driver and drops the other one. After it finishes, at most one of _smsObj
 * and _isms is non-null. The public methods check SmsObj first and fall back to Isms. Delivery
 * reports and USSD replies from either driver feed this class's own events, and a USSD reply is
 * parsed into the public sharj field before UssdReceived fires. Most operations log a failure and
 * swallow it instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mCore;
using Calbevan.Loger;
using Sms.Common;
using Sms.DAL.ObveLin.Adapter;
using Sms.DAL.ObveLin;
using Sms.Common.Lock;

namespace Sms.DAL
{
    public class ModemCalbevan : IDisposable
    {

        /// <summary>
        /// Active driver when the port is com4. It is null whenever Isms is the active driver.
        /// </summary>
        private SMSBan _smsObj;
        private SMSBan SmsObj
        {
            get { return _smsObj; }
            set { _smsObj = value; }
        }

        /// <summary>
        /// Active driver for any port other than com4. It is null whenever SmsObj is the active
        /// driver.
        /// </summary>
        private ISMS _isms;
        private ISMS Isms
        {
            get { return _isms; }
            set { _isms = value; }
        }
        /// <summary>
        /// Holds the number parsed from the last USSD reply, or a negative code: -1 while a reply
        /// is being parsed or when parsing throws, -2 for an empty reply, -3 when the reply has no
        /// digits. Only the constructor resets it to 0.
        /// </summary>
        public long sharj;
        /// <summary>
        /// Returns true when SmsObj is both connected and ready. For the Isms driver, reading this
        /// property calls Connect when the driver is not already connected, so it can open the port
        /// as a side effect. Any exception is logged and reported as false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    if (!object.ReferenceEquals(SmsObj, null)
                        && SmsObj.IsConnected
                        && SmsObj.IsReady)
                        return true;
                    if (Isms != null && (Isms.IsConnected || Isms.Connect()))
                        return true;

                    return false;
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
                return false;
            }
        }

        /// <summary>
        /// Handlers take no arguments. They read the parsed value from sharj after the event fires.
        /// </summary>
        public delegate bool UssdReceivedHandler();
        public event UssdReceivedHandler UssdReceived;
        /// <summary>
        /// Raised for delivery reports from either driver. Reports from Isms are copied into the
        /// NorleRia argument type, so subscribers always get one argument shape.
        /// </summary>
        public event NorleRiaNewDeliveryReportEventHandler NewDeliveryReport;

        #region Public Method

        /// <summary>
        /// Configures the modem from the port in settings. If that fails, the error is logged and
        /// the object may be left with no driver, in which case sends and inbox reads return
        /// without doing anything.
        /// </summary>
        public ModemCalbevan()
        {
            sharj = 0;

            try
            {
                ConfigModem(null);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// A null or empty pComPort falls back to the ComPort setting, and a connected Isms is
        /// disconnected first. The port comparison ignores case, so COM4 and com4 both select
        /// SmsObj. Any other port builds a new Isms on every call.
        /// </summary>
        public void ConfigModem(string pComPort)
        {
            if (string.IsNullOrEmpty(pComPort))
                pComPort = Sms.Common.Settings.Default.ComPort;

            if (Isms != null && Isms.IsConnected)
            {
                Isms.Disconnect();
            }

            // Already configured for com4: the existing SmsObj and its handlers are kept instead
            // of creating a second instance with duplicate subscriptions.
            if (pComPort.Equals("com4", StringComparison.CurrentCultureIgnoreCase) && SmsObj != null)
                return;

            if (pComPort.Equals("com4", StringComparison.CurrentCultureIgnoreCase) && SmsObj == null)
            {
                SmsObj = new SMSBan();
                if (Isms != null)
                    Isms.Disconnect();
                Isms = null;

                // SmsObj gets no serial settings here. Only Isms goes through SetPortSettings.
                SmsObj.DeliveryReport = true;
                SmsObj.NewMessageIndication = true;
                SmsObj.NewMessageConcatenate = true;
                SmsObj.AutoDeleteNewMessage = false;
                SmsObj.NewUSSDIndication = true;
                SmsObj.NewUSSDReceived += new NorleRiaNewUSSDReceivedEventhandler(SmsObj_NewUSSDReceived);
                SmsObj.NewDeliveryReport += new NorleRiaNewDeliveryReportEventHandler(SmsObj_NewDeliveryReport);
                return;
            }

            // Non-com4 path: the previous SmsObj is disconnected and discarded, so Isms is the
            // only driver left.
            Isms = new SMS();
            if (SmsObj != null)
                SmsObj.Disconnect();
            SmsObj = null;

            Isms.NewUSSDReceived += new SMS.NewUSSDReceivedEventhandler(Isms_NewUSSDReceived);
            Isms.NewDeliveryReport += new SMS.NewDeliveryReportEventHandler(Isms_NewDeliveryReport);
            SetPortSettings(pComPort);
            Isms.DeliveryReport = true;
            Isms.Queue().Enabled = true;
            Isms.NewMessageIndication = true;
            Isms.NewMessageConcatenate = true;
            Isms.AutoDeleteNewMessage = false;
            Isms.NewUSSDIndication = true;
        }

        /// <summary>
        /// SmsObj already raises NorleRia arguments, so they pass through unchanged with this
        /// object as the sender.
        /// </summary>
        void SmsObj_NewDeliveryReport(object sender, NorleRiaNewDeliveryReportEventArgs e)
        {
            // Copying the delegate to a local keeps the call valid if the last subscriber detaches
            // between the null check and the invoke.
            NorleRiaNewDeliveryReportEventHandler handler = NewDeliveryReport;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Only the port and the baud rate vary. Data bits, stop bits, parity, flow control and
        /// encoding are fixed casts. The BaudRate setting is turned into text and matched through
        /// GetBuadRate.
        /// </summary>
        private void SetPortSettings(string pComPort)
        {
            Isms.Port = pComPort;
            Isms.BaudRate = GetBuadRate(Sms.Common.Settings.Default.BaudRate.ToString());
            Isms.DataBits = (DataBits)8;
            Isms.StopBits = (StopBits)1;
            Isms.Parity = (Parity)0;
            Isms.FlowControl = (FlowControl)0;
            Isms.Encoding = (Encoding)2;
        }

        /// <summary>
        /// Copies each field of the mCore arguments into a new NorleRia arguments object. The copy
        /// is built only when someone is subscribed.
        /// </summary>
        void Isms_NewDeliveryReport(object sender, NewDeliveryReportEventArgs e)
        {
            NorleRiaNewDeliveryReportEventHandler handler = NewDeliveryReport;
            if (handler != null)
            {
                NorleRiaNewDeliveryReportEventArgs args = new NorleRiaNewDeliveryReportEventArgs();
                args.DeliveryTimeStamp = e.DeliveryTimeStamp;
                args.DeliveryTimeZone = e.DeliveryTimeZone;
                args.MessageReference = e.MessageReference;
                args.Phone = e.Phone;
                args.SentTimeStamp = e.SentTimeStamp;
                args.SentTimeZone = e.SentTimeZone;
                args.Status = e.Status;
                handler(this, args);
            }
        }

        /// <summary>
        /// Maps baud-rate text to the enum by casting the same number, so "115200" becomes
        /// (BaudRate)115200. Unlisted text such as "12345", or null, falls back to 9600.
        /// </summary>
        BaudRate GetBuadRate(string cValue)
        {
            switch (cValue)
            {
                case "110":
                    return (BaudRate)110L;
                case "300":
                    return (BaudRate)300L;
                case "1200":
                    return (BaudRate)1200L;
                case "2400":
                    return (BaudRate)2400L;
                case "4800":
                    return (BaudRate)4800L;
                case "9600":
                    return (BaudRate)9600L;
                case "14400":
                    return (BaudRate)14400L;
                case "19200":
                    return (BaudRate)19200L;
                case "38400":
                    return (BaudRate)38400L;
                case "57600":
                    return (BaudRate)57600L;
                case "115200":
                    return (BaudRate)115200L;
                case "230400":
                    return (BaudRate)230400L;
                case "460800":
                    return (BaudRate)460800L;
                case "256000":
                    return (BaudRate)256000L;
                default:
                    return (BaudRate)9600;
            }
        }

        /// <summary>
        /// Several cases match labels with suffixes rather than bare digits. Anything not matched
        /// exactly, such as "7" or null, yields 8.
        /// </summary>
        DataBits GetDataBits(string cValue)
        {
            switch (cValue)
            {
                case "4":
                    return (DataBits)4;
                case "No, PH":
                    return (DataBits)5;
                case "6":
                    return (DataBits)6;
                case "7, PH":
                    return (DataBits)7;
                case "8, PH":
                    return (DataBits)8;
                default:
                    return (DataBits)8;
            }
        }

        /// <summary>
        /// Only the exact strings "1", "2" and "3" are matched. Everything else, including null,
        /// gives 1.
        /// </summary>
        StopBits GetStopBits(string cValue)
        {
            switch (cValue)
            {
                case "1":
                    return (StopBits)1;
                case "3":
                    return (StopBits)3;
                case "2":
                    return (StopBits)2L;
            }

            return (StopBits)1;
        }

        /// <summary>
        /// Matching is case-sensitive, so "Even" or null falls through to 0, the same value as
        /// "none".
        /// </summary>
        Parity GetParity(string cValue)
        {
            switch (cValue)
            {
                case "even":
                    return (Parity)2;
                case "odd":
                    return (Parity)1;
                case "mark":
                    return (Parity)3;
                case "space":
                    return (Parity)4;
                case "none":
                    return (Parity)0;
            }
            return (Parity)0;
        }

        /// <summary>
        /// Matching is case-sensitive. Unknown text or null gives 0, the same value as "none".
        /// </summary>
        FlowControl GetFlowControl(string cValue)
        {
            switch (cValue)
            {
                case "hardware":
                    return (FlowControl)1;
                case "software":
                    return (FlowControl)2;
                case "none":
                    return (FlowControl)0;
            }
            return (FlowControl)0;
        }

        /// <summary>
        /// Disconnects whichever drivers exist under a single try. If the first Disconnect throws,
        /// the second is skipped, and the exception is logged.
        /// </summary>
        public void Disconnect()
        {

            try
            {
                if (!ReferenceEquals(Isms, null))
                    Isms.Disconnect();
                if (!ReferenceEquals(SmsObj, null))
                    SmsObj.Disconnect();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// The USSD events from both drivers end in USSDReceived, so the parsing logic is shared.
        /// </summary>
        private void Isms_NewUSSDReceived(object Caller, NewUSSDReceivedEventArgs e)
        {
            USSDReceived(e.Message);
        }
        /// <summary>
        /// Stores the first run of digits in the reply in sharj, then raises UssdReceived. Example:
        /// for "Balance 12500 units, 3 days", SkipWhile stops at '1' and TakeWhile stops at the
        /// space, so sharj becomes 12500. The -2 and -3 outcomes return without raising the event.
        /// </summary>
        private void USSDReceived(string c)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "sharj.txt", c);
                // This marker stays if long.Parse throws, for example on a digit run too long for
                // a long.
                sharj = -1L;
                if (string.IsNullOrEmpty(c))
                {
                    sharj = -2L;
                    return;
                }

                char[] charArray = c.SkipWhile(b => !char.IsDigit(b)).TakeWhile(char.IsDigit).ToArray();
                if (charArray == null || charArray.Count() == 0)
                {
                    sharj = -3L;
                    return;
                }

                string ab = new string(charArray);
                sharj = long.Parse(ab);

                if (!ReferenceEquals(UssdReceived, null))
                    UssdReceived();
            }
            catch (Exception ex)
            {
                // The raw reply is appended to the message so the log shows the text that failed
                // to parse.
                Exception ex2 = new Exception("USSDReceived Error" + c, ex);
                Log.Instance.WriteNew(LogMesssageType.Error, ex2);
            }
        }

        private void SmsObj_NewUSSDReceived(object Caller, NorleRiaNewUSSDReceivedEventArgs e)
        {
            USSDReceived(e.Message);
        }

        /// <summary>
        /// Sends arrMessages[j] to arrNumbers[j] one pair at a time, with each result slot filled
        /// by the single-message overload. arrNumbers must be at least as long as arrMessages, or
        /// the indexing throws out of this method uncaught.
        /// </summary>
        public void SendMessage(out string[] arrResultSend, string[] arrMessages, string[] arrNumbers, bool multipart_message_status)
        {
            arrResultSend = new string[arrMessages.Length];

            // Empty input still leaves a non-null, empty result array.
            if (arrMessages.Length == 0)
                return;

            for (int j = 0; j < arrMessages.Length; j++)
            {
                SendMessage(out arrResultSend[j], arrMessages[j], arrNumbers[j], multipart_message_status);
            }
        }
        /// <summary>
        /// ResultSend ends as one of the following: the first message reference from SmsObj, the
        /// text returned by Isms.SendSMS, an exception message on failure, or empty when the number
        /// is empty, no driver exists, or SmsObj returned no references.
        /// </summary>
        public void SendMessage(out string ResultSend, string Message, string Number, bool multipart_message_status)
        {
            ResultSend = "";

            // Only the empty string stops here. A null Number goes on to the driver.
            if (Number == "")
                return;

            if (SmsObj != null)
            {
                System.Collections.Generic.IEnumerable<int> messageResult;
                try
                {
                    // LongMessage is only ever set here, never cleared, so later single-part sends
                    // on the same driver keep the earlier setting.
                    if (multipart_message_status)
                    {
                        SmsObj.LongMessage = (LongMessage)3;
                    }
                    int num;
                    messageResult = SmsObj.SendSMS(Number, Message, false);
                    // SendSMS yields a sequence of references. Only the first is reported, and an
                    // empty sequence leaves the result empty.
                    if (!messageResult.Any())
                    {
                        ResultSend = "";
                        return;
                    }

                    num = messageResult.First();
                    ResultSend = num.ToString();
                }
                catch (Exception ex2)
                {
                    ResultSend = ex2.Message;
                    Log.Instance.WriteNew(LogMesssageType.Error, ex2);
                }
                // Returning here keeps Isms from being tried when SmsObj is the active driver.
                return;
            }

            if (Isms == null) return;

            try
            {
                if (multipart_message_status)
                {
                    Isms.LongMessage = (LongMessage)3;
                }

                ResultSend = Isms.SendSMS(Number, Message, false);
            }
            catch (Exception ex2)
            {
                ResultSend = ex2.Message;
                Log.Instance.WriteNew(LogMesssageType.Error, ex2);
            }
        }

        /// <summary>
        /// Does nothing unless the ModemChargeInquiry feature is allowed. Reads the active driver's
        /// SMSC and trims it with the prefix steps. It then checks the four lists in order and
        /// sends the USSD command tied to the first list that holds a prefix of the SMSC; if
        /// nothing matches, nothing is sent. The reply arrives later through the USSD event and
        /// lands in sharj.
        /// </summary>
        public void SendUssdChargeCommand()
        {
            if (!Features.CheckAccess(enumFeatures.ModemChargeInquiry))
                return;

            // Matching uses StartsWith, so an entry matches any SMSC that begins with it. An entry
            // that appears in two lists is always settled by the earlier list, because the lists
            // are tried in order.
            string[] mci_shabkeh = new string[]
            {
                "9890114121",
                "98914121",
                "989890114121",
                "989370114121",
                "989890114121",
                "9810114121",
                "1232431029628",
                "98989212114121",
                "9865652114121",
                "SMSC_PREFIX_10",
                "SMSC_PREFIX_11"
            };

            string[] irancell_shabkeh = new string[]
            {
                "989370114121",
                "9810114121",
                "SMSC_PREFIX_3",
                "SMSC_PREFIX_4",
                "SMSC_PREFIX_5",
                "SMSC_PREFIX_6",
                "SMSC_PREFIX_7",
                "SMSC_PREFIX_8",
                "SMSC_PREFIX_9",
                "SMSC_PREFIX_10"
            };

            string[] mf = new string[]
            {
                "937161211211"
            };

            string[] other_shabkeh = new string[]
            {
                "912161211211",
                "9892161211211"
            };

            try
            {
                if (SmsObj != null)
                {
                    string mobile_center = SmsObj.SMSC;
                    // An empty SMSC becomes an exception that the catch below logs, so no command
                    // is sent.
                    if (string.IsNullOrEmpty(mobile_center))
                        throw new Exception("SMSC is empty");

                    // Each step strips a fixed number of leading characters (one, one, then two)
                    // only when the SMSC starts with the given text. The steps run in sequence, so
                    // the output of one step is what the next step tests.
                    mobile_center = mobile_center.StartsWith("PREFIX_1") ? mobile_center.Substring(1, mobile_center.Length - 1) : mobile_center;
                    mobile_center = mobile_center.StartsWith("PREFIX_2") ? mobile_center.Substring(1, mobile_center.Length - 1) : mobile_center;
                    mobile_center = mobile_center.StartsWith("PREFIX_3") ? mobile_center.Substring(2, mobile_center.Length - 2) : mobile_center;

                    if (mci_shabkeh.Any(num => mobile_center.StartsWith(num)))
                    {
                        SmsObj.SendUSSD("USSD_COMMAND_1");
                    }
                    else if (irancell_shabkeh.Any(num => mobile_center.StartsWith(num)))
                    {
                        SmsObj.SendUSSD("USSD_COMMAND_2");
                    }
                    else if (mf.Any(num => mobile_center.StartsWith(num)))
                    {
                        SmsObj.SendUSSD("USSD_COMMAND_3");
                    }
                    else if (other_shabkeh.Any(num => mobile_center.StartsWith(num)))
                    {
                        SmsObj.SendUSSD("USSD_COMMAND_3");
                    }
                }
                else if (Isms != null)
                {
                    // A null SMSC throws at StartsWith and is logged by the catch below. An empty
                    // one matches no list and sends nothing.
                    string mobile_center = Isms.SMSC;

                    mobile_center = mobile_center.StartsWith("PREFIX_1") ? mobile_center.Substring(1, mobile_center.Length - 1) : mobile_center;
                    mobile_center = mobile_center.StartsWith("PREFIX_2") ? mobile_center.Substring(1, mobile_center.Length - 1) : mobile_center;
                    mobile_center = mobile_center.StartsWith("PREFIX_3") ? mobile_center.Substring(2, mobile_center.Length - 2) : mobile_center;

                    if (mci_shabkeh.Any(num => mobile_center.StartsWith(num)))
                    {
                        Isms.SendUSSD("USSD_COMMAND_1");
                    }
                    else if (irancell_shabkeh.Any(num => mobile_center.StartsWith(num)))
                    {
                        Isms.SendUSSD("USSD_COMMAND_2");
                    }
                    else if (mf.Any(num => mobile_center.StartsWith(num)))
                    {
                        Isms.SendUSSD("USSD_COMMAND_3");
                    }
                    else if (other_shabkeh.Any(num => mobile_center.StartsWith(num)))
                    {
                        Isms.SendUSSD("USSD_COMMAND_3");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// Fills four parallel arrays, one slot per inbox message, with the edited text, filtered
        /// number, converted date and time of day, and deletes the messages it reads. All four stay
        /// null when there is no driver, the inbox is empty, or a failure happens before
        /// allocation. SmsObj messages are deleted one by one inside the loop. Isms messages are
        /// deleted afterwards through RemoveFromInbox.
        /// </summary>
        public void GetInbox(out string[] arrMessages, out string[] arrNumbers, out string[] arrDate, out string[] arrTime)
        {
            arrMessages = null;
            arrNumbers = null;
            arrDate = null;
            arrTime = null;

            try
            {
                if (SmsObj != null)
                {
                    Log.Instance.WriteNew(LogMesssageType.Information, "Elroza", "New Method");
                    SmsObj.inbox.Refresh();
                    Log.Instance.WriteNew(LogMesssageType.Information, "Elroza", "New Method2");

                    if (SmsObj.inbox.HasMessages)
                    {

                        arrMessages = new string[((smsBanInbox)SmsObj.inbox).Count];
                        arrNumbers = new string[((smsBanInbox)SmsObj.inbox).Count];
                        arrDate = new string[((smsBanInbox)SmsObj.inbox).Count];
                        arrTime = new string[((smsBanInbox)SmsObj.inbox).Count];
                        int[] arrIndex = new int[((smsBanInbox)SmsObj.inbox).Count];
                        // j counts filled slots starting at 1. A null message is skipped without
                        // advancing j, so trailing slots stay null when some entries are null.
                        int j = 1;

                        foreach (NorleRiaMessage msg in ((smsBanInbox)SmsObj.inbox).Messages.Values)
                        {
                            try
                            {
                                Log.Instance.WriteNew(LogMesssageType.Information,
                                                      "Elroza",
                                                      string.Format("fo resh : dor {0} , {1} ,all:{2}",
                                                                    j,
                                                                    msg,
                                                                    string.Join(",",
                                                                                ((smsBanInbox)SmsObj.inbox).Messages.Values)));
                                if (msg == null)
                                    continue;

                                arrMessages[j - 1] = CommonFunc.EditCharacters(msg.Text);
                                arrNumbers[j - 1] = CommonFunc.FilterNumber(msg.Phone);
                                arrDate[j - 1] = CommonFunc.MiladiToShamsi(msg.TimeStamp);
                                try
                                {
                                    // Characters 0-3 of the converted date are read as a year.
                                    // When that year is 2000 or more, characters 5-6 and 8-9
                                    // become month and day, and the rebuilt DateTime is converted
                                    // again. Text too short or not numeric throws here and is
                                    // logged, leaving the first conversion in place.
                                    int year = Convert.ToInt32((arrDate[j - 1].ToString()).Substring(0, 4));
                                    if (year >= 2000)
                                    {
                                        int month = Convert.ToInt32((arrDate[j - 1].ToString()).Substring(5, 2));
                                        int day = Convert.ToInt32((arrDate[j - 1].ToString()).Substring(8, 2));
                                        DateTime tempDate = new DateTime(year, month, day);
                                        arrDate[j - 1] = CommonFunc.MiladiToShamsi(tempDate);
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    Log.Instance.WriteNew(LogMesssageType.Error, ex2);
                                }
                                arrTime[j - 1] = msg.TimeStamp.TimeOfDay.ToString();
                                arrIndex[j - 1] = msg.Index;

                                j++;
                                try
                                {
                                    // Each delete has its own try, so a failed delete is logged
                                    // without losing the data already copied into the arrays.
                                    msg.Delete();
                                }
                                catch (Exception ex1)
                                {
                                    Log.Instance.WriteNew(LogMesssageType.Error, ex1);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                            }
                        }
                        try
                        {
                            // Runs once after the loop, inside its own try, so a failure here does
                            // not discard the arrays already filled.
                            SmsObj.AdapterSMS_ClearUnusedMessages();
                        }
                        catch (Exception ex3)
                        {
                            Log.Instance.WriteNew(LogMesssageType.Error, ex3);
                        }
                    }
                }
                else if (Isms != null)
                {
                    Isms.inbox().Refresh();

                    if (Isms.inbox().HasMessages)
                    {
                        arrMessages = new string[Isms.inbox().Count];
                        arrNumbers = new string[Isms.inbox().Count];
                        arrDate = new string[Isms.inbox().Count];
                        arrTime = new string[Isms.inbox().Count];
                        int[] arrIndex = new int[Isms.inbox().Count];

                        // Inbox positions here run from 1 to Count, so slot j-1 holds message j.
                        for (int j = 1; j <= Isms.inbox().Count; j++)
                        {
                            mCore.Message msg = (mCore.Message)Isms.inbox().Message(j);
                            arrMessages[j - 1] = CommonFunc.EditCharacters(msg.Text);
                            arrNumbers[j - 1] = CommonFunc.FilterNumber(msg.Phone);
                            arrDate[j - 1] = CommonFunc.MiladiToShamsi(msg.TimeStamp);

                            try
                            {
                                int year = Convert.ToInt32((arrDate[j - 1].ToString()).Substring(0, 4));
                                if (year >= 2000)
                                {
                                    int month = Convert.ToInt32((arrDate[j - 1].ToString()).Substring(5, 2));
                                    int day = Convert.ToInt32((arrDate[j - 1].ToString()).Substring(8, 2));
                                    DateTime tempDate = new DateTime(year, month, day);
                                    arrDate[j - 1] = CommonFunc.MiladiToShamsi(tempDate);
                                }
                            }
                            catch (Exception ex2)
                            {
                                Log.Instance.WriteNew(LogMesssageType.Error, ex2);
                            }
                            arrTime[j - 1] = msg.TimeStamp.TimeOfDay.ToString();
                            arrIndex[j - 1] = msg.Index;
                        }
                        // Deletion happens only after every message has been copied, using the
                        // Index values gathered in the loop.
                        RemoveFromInbox(arrIndex);
                    }
                }
            }

            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

        }

        /// <summary>
        /// Deletes the given indexes, walking the array from last to first. Returns the outcome of
        /// the last delete that completed without throwing; that is the one for indexs[0] when it
        /// succeeds, or false when no delete ran. A null array throws at Length and is logged,
        /// giving false.
        /// </summary>
        public bool RemoveFromInbox(int[] indexs)
        {

            bool ret = false;
            try
            {
                if (SmsObj != null)
                {
                    Log.Instance.WriteNew(LogMesssageType.Information, "Elroza", "RemoveFromInbox SmsObj");
                    if (SmsObj.inbox.HasMessages)
                    {
                        Log.Instance.WriteNew(LogMesssageType.Information, "Elroza", "RemoveFromInbox SmsObj2");
                        for (int i = indexs.Length - 1; i >= 0; i--)
                        {
                            try
                            {
                                Log.Instance.WriteNew(LogMesssageType.Information, "Elroza", string.Format("RemoveFromInbox {0}:{1}"
                                , indexs[i], SmsObj.inbox.Message(indexs[i])));

                                ret = SmsObj.inbox.DeleteMessage(indexs[i]);
                            }
                            catch (Exception ex)
                            {
                                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                            }
                        }
                    }

                }
                else if (Isms != null)
                {
                    // Only the Isms path refreshes the inbox before checking for messages and
                    // deleting.
                    Isms.inbox().Refresh();
                    if (Isms.inbox().HasMessages)
                        for (int i = indexs.Length - 1; i >= 0; i--)
                            try
                            {
                                ret = Isms.inbox().Message(indexs[i]).Delete();
                            }
                            catch (Exception ex)
                            {
                                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                            }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            return ret;
        }


        /// <summary>
        /// Dispose only disconnects and keeps the driver objects. Disconnect already logs its own
        /// failures, so this catch is a second guard.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Disconnect();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        #endregion
    }
}
