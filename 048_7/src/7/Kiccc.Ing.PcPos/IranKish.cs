/*
 * Runs card sales over a serial port through SerialIngenico. The constructor splits a
 * ';'-separated string into the port, serial, terminal and acceptor values. Pay queues the sale
 * with the delegate's BeginInvoke and returns at once. The background work opens the service,
 * calls Sale and parses the XML reply into the result fields. When the busy flag clears and the
 * owner window's message arrives, callers can read the getters and HaveError, which derive their
 * answers from responseCode, returnCode and systemError.
 */
using Kiccc.Ing.PcPos;
using Kiccc.Ing.PcPos.Core;
using Kiccc.Ing.PcPos.Serial;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;


namespace Pos
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class IranKish : IPos
    {
        /// <summary>
        /// Makes Dispose act only on its first call.
        /// </summary>
        private bool isDisposed = false;
        SerialIngenico _driver;
        private IntPtr ownerWindow;

        string batchNumber;
        string transactionDate;
        string transactionTime;
        string accountNumber;
        string terminalNumber;
        string refrenceNumber;
        string responseCode;
        string merchantID;
        string traceNumber;
        string posError;
        string systemError;
        /// <summary>
        /// Set by Pay on the caller's thread and cleared by the background work in its finally
        /// block, so both threads read and write it.
        /// </summary>
        bool busy;
        /// <summary>
        /// Holds 0 on success, the parsed RespCode when the device reports failure, and -999 when
        /// the reply has no RespCode. HaveError may overwrite it with 501 or 502.
        /// </summary>
        int returnCode;
        String CustomerPan;
        string Assignport = "";
        string Serial = "";
        string Terminal = "";
        string Acceptor = "";
        /// <summary>
        /// Table from code to text, filled once by CreateErrors and read by GetErrorText.
        /// </summary>
        Dictionary<int, string> errors = new Dictionary<int, string>();

        /// <summary>
        /// port needs at least four ';'-separated parts, none of them trimmed. For example,
        /// "COM3;S1;T1;A1" gives Assignport "COM3", Serial "S1", Terminal "T1" and Acceptor "A1".
        /// With fewer parts the list indexer throws ArgumentOutOfRangeException out of the
        /// constructor.
        /// </summary>
        internal IranKish(string port,IntPtr ownerWindow)
        {
            var connectionInfo = port.Split(';');
            List<string> lstPortInfo = new List<string>();
            lstPortInfo.AddRange(connectionInfo);
            Assignport = lstPortInfo[0].ToString();
            Serial = lstPortInfo[1].ToString();
            Terminal = lstPortInfo[2].ToString();
            Acceptor = lstPortInfo[3].ToString();
            _driver = new SerialIngenico();
            this.ownerWindow = ownerWindow;
            // Setting every result string to "" means the getters return "" rather than null
            // before the first Pay.
            ClearFields();
            CreateErrors();
        }

        public string GetAssignedPort()
        {
            return "";
        }

        /// <summary>
        /// Called once from the constructor; a second call would throw ArgumentException, because
        /// Dictionary.Add rejects duplicate keys.
        /// </summary>
        void CreateErrors()
        {
            errors.Add(0, "تراکنش موفق");
            errors.Add(-1, "کنسل شدن عملیات توسط مشتری");
            errors.Add(-100, "داده نامعتبر");
            errors.Add(-200, "تراکنش نامعتبر");
            errors.Add(-201, "شماره سریال نامعتبر");
            errors.Add(-202, " ترمینال نامعتبر");
            errors.Add(-203, " پذیرنده نامعتبر");
            errors.Add(-999, "خطای نامشخص");
            errors.Add(-998, "پاسخ در زمان مناسب از مرکز دریافت نشد");
            errors.Add(51, "موجودی کافی نیست");
            errors.Add(55, "رمز کارت اشتباه است");
            errors.Add(13, "مبلغ بیش از حد مجاز می باشد");
        }

        /// <summary>
        /// A null or blank code gives "". A numeric code in the table gives its text, and an
        /// unknown numeric code falls back to the -200 entry. A non-numeric or overflowing code is
        /// caught and gets a fixed text. For example, "51" finds its entry, "99" gets the -200 text
        /// and "abc" lands in the catch.
        /// </summary>
        string GetErrorText(string code)
        {
            if (code == null || code.Trim() == "")
            {
                return "";
            }
            try
            {
                if (errors.ContainsKey(int.Parse(code)))
                {
                    return errors[int.Parse(code)];
                }
                else
                {
                    return errors[-200];
                }
            }
            catch
            {
                return "کد خطا نامعتبر است";
            }
        }

        /// <summary>
        /// Setting XmlResolver to null stops the parser from resolving external resources. A
        /// missing Response/RespCode gives -999. A present code is handled by the branches below,
        /// and a malformed document throws from LoadXml, which Pay's catch records in systemError.
        /// </summary>
        void interpretRespons(string Respons)
        {
            XmlDocument xdoc = new XmlDocument();  //XmlDocument classindan obje üretiliyor.
            xdoc.XmlResolver = null;
            xdoc.LoadXml(Respons);
            string query = "Response/RespCode";
            XmlNodeList nodes = xdoc.SelectNodes(query);  //Nodes objesine xml daki veri notasyonu ile birlikte aktarılıyor.
            string xmlText = "";
            if (nodes.Count > 0)
            {
                xmlText = nodes[0].InnerText;
                // Only the exact text "00" counts as success. Each optional element is then copied
                // when present and otherwise left at the "" set by ClearFields.
                if (xmlText == "00")
                {
                    responseCode = "0";
                    returnCode = 0;

                    query = "Response/RRN";
                    nodes = xdoc.SelectNodes(query);  //Nodes objesine xml daki veri notasyonu ile birlikte aktarılıyor.
                    xmlText = "";
                    if (nodes.Count > 0)
                    {
                        xmlText = nodes[0].InnerText;
                        refrenceNumber = xmlText;
                    }

                    query = "Response/TerminalId";
                    nodes = xdoc.SelectNodes(query);  //Nodes objesine xml daki veri notasyonu ile birlikte aktarılıyor.
                    xmlText = "";
                    if (nodes.Count > 0)
                    {
                        xmlText = nodes[0].InnerText;
                        terminalNumber = xmlText;
                    }

                    query = "Response/Pan";
                    nodes = xdoc.SelectNodes(query);  //Nodes objesine xml daki veri notasyonu ile birlikte aktarılıyor.
                    xmlText = "";
                    if (nodes.Count > 0)
                    {
                        xmlText = nodes[0].InnerText;
                        CustomerPan = xmlText;
                    }

                    query = "Response/TraceNo";
                    nodes = xdoc.SelectNodes(query);  //Nodes objesine xml daki veri notasyonu ile birlikte aktarılıyor.
                    xmlText = "";
                    if (nodes.Count > 0)
                    {
                        xmlText = nodes[0].InnerText;
                        traceNumber = xmlText;
                    }

                    query = "Response/TransactionTime";
                    nodes = xdoc.SelectNodes(query);  //Nodes objesine xml daki veri notasyonu ile birlikte aktarılıyor.

                    xmlText = "";
                    if (nodes.Count > 0)
                    {
                        xmlText = nodes[0].InnerText;
                        transactionTime = xmlText;
                    }

                    query = "Response/TransactionDate";
                    nodes = xdoc.SelectNodes(query);  //Nodes objesine xml daki veri notasyonu ile birlikte aktarılıyor.
                    xmlText = "";
                    if (nodes.Count > 0)
                    {
                        xmlText = nodes[0].InnerText;
                        transactionDate = xmlText;
                    }
                }
                else
                {
                    // Any other code is kept as text and parsed. For example, "51" gives 51, while
                    // "0" gives returnCode 0, which HaveError treats as no error even though no
                    // detail fields were copied.
                    responseCode = xmlText;
                    // int.Parse throws FormatException on a non-numeric code after responseCode is
                    // already set, and the exception ends up in systemError.
                    returnCode = int.Parse(xmlText);
                }
            }
            else
            {
                // The reply had no RespCode element, so it is reported as -999, which GetErrorText
                // maps to its unknown-error text.
                responseCode = "-999";
                returnCode = -999;
            }
        }

        /// <summary>
        /// Resets only the result fields; busy and the connection values are not touched.
        /// </summary>
        void ClearFields()
        {
            batchNumber = "";
            transactionDate = "";
            transactionTime = "";
            accountNumber = "";
            terminalNumber = "";
            traceNumber = "";
            responseCode = "";
            posError = "";
            systemError = "";
            refrenceNumber = "";
            merchantID = "";
            returnCode = 0;
            CustomerPan = "";
        }

        public string GetPAN()
        {
            return CustomerPan;
        }

        public string GetBIN()
        {
            return this.CustomerPan;
        }

        public string GetTransactionDate()
        {
            return transactionDate;
        }

        public string GetTransactionTime()
        {
            return transactionTime;
        }

        public string GetAccountNumber()
        {
            return accountNumber;
        }

        public string GetTerminalNumber()
        {
            return terminalNumber;
        }

        public string GetTraceNumber()
        {
            return traceNumber;
        }

        public string GetReferenceNumber()
        {
            return refrenceNumber;
        }

        public string GetCardNumber()
        {
            return this.CustomerPan;
        }

        public string GetDeviceResposeCode()
        {
            return responseCode;
        }

        /// <summary>
        /// The text is worked out on every call from the current responseCode.
        /// </summary>
        public string GetDeviceResposeMessage()
        {
            return GetErrorText(responseCode);
        }

        public string GetPosErrorMessage()
        {
            return posError;
        }

        public string GetSystemErrorMessage()
        {
            return systemError;
        }

        /// <summary>
        /// Returns 0 only when no exception was recorded and returnCode is 0. Otherwise device code
        /// "3" becomes 501, "51" and "55" become 502, and other codes pass through unchanged. An
        /// exception with returnCode still 0 gives -999, for example a serial failure before any
        /// reply. The remap is written back into returnCode, so repeated calls return the same
        /// value. While a payment is running the fields are cleared, so this returns 0 until the
        /// background work ends.
        /// </summary>
        public int HaveError()
        {
            if (systemError != "" || returnCode != 0)
            {
                if (responseCode == "3")
                {
                    returnCode = 501;
                }
                else if (responseCode == "51")
                {
                    returnCode = 502;
                }
                else if (responseCode == "55")
                {
                    returnCode = 502;
                }
                return returnCode != 0 ? returnCode : -999;
            }
            return 0;
        }

        public string GetBatchNumber()
        {
            return batchNumber;
        }

        public string GetMerchantID()
        {
            return merchantID;
        }

        public void SetPort(string port)
        {

        }

        public int GetPosType()
        {
            // Fixed type code 6 that identifies this class to callers.
            return 6;
        }

        public int IsBusy()
        {
            return busy == true ? 1 : 0;
        }

        /// <summary>
        /// Capability flags: card-swap notify, multi-payment and printing return 0, while refund,
        /// bill payment and transfer return 1.
        /// </summary>
        public int SupportCardSwapNotify()
        {
            return 0;
        }

        public int SupportMultiPayment()
        {
            return 0;
        }

        public int SupportRefund()
        {
            return 1;
        }

        public int SupportBillPayment()
        {
            return 1;
        }

        public int SupportTransfer()
        {
            return 1;
        }

        public int SupportPrinting()
        {
            return 0;
        }

        /// <summary>
        /// The return value only says whether work was queued: 1 when started, 0 when a payment is
        /// already running. The payment's own outcome arrives later through HaveError and the
        /// getters.
        /// </summary>
        public int Pay(int amount, string printMessage)
        {
            Action<int> action = (input) =>
            {
                try
                {
                    // Opens the serial link for every payment at 115200 baud, with 8 data bits,
                    // one stop bit and no parity.
                    _driver.InitiateService(Serial, Acceptor, Terminal, Assignport, 115200, 8, SerialPortStopBit.One, SerialPortParity.None, 200);

                    // The invariant culture keeps the amount as plain digits whatever the
                    // machine's locale, and the text Sale returns is parsed as XML next.
                    var res = _driver.Sale(Convert.ToString(amount, CultureInfo.InvariantCulture));

                    interpretRespons(res);

                }
                catch (Exception ex)
                {
                    // Joins the outer and inner exception messages, leaving the second part empty
                    // when there is no inner exception. HaveError then reports a nonzero value.
                    systemError = string.Format("Exception : {0}\r\nInner Exception : {1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : string.Empty);
                }
                finally
                {
                    // busy is cleared before the message is posted, so a handler reacting to
                    // message 2025 sees IsBusy return 0 and the final fields.
                    busy = false;
                    if (ownerWindow != IntPtr.Zero)
                        Utility.PostMessage(this.ownerWindow, 2025u, IntPtr.Zero, IntPtr.Zero);
                }
            };
            // The check, the field reset and setting busy all happen on the caller's thread before
            // the work is queued, so a second Pay made meanwhile is refused and the worker never
            // sees the previous results.
            if (busy) return 0;
            ClearFields();
            busy = true;

            // BeginInvoke runs the lambda on a thread-pool thread, and Pay returns without
            // waiting; the lambda's own try/catch is what records failures.
            var task = action.BeginInvoke(0, null, null);
            return 1;
        }

        /// <summary>
        /// Acts only on its first call: it disposes the serial driver and clears busy.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;
                _driver.Dispose();
                busy = false;
            }
        }
    }
}
