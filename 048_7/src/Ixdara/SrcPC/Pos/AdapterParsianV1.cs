/*
 * Wraps a Parsian PC-POS library object behind the COM-visible IPos interface, so a native host
 * can start a card payment and read the results afterwards. The constructor configures a serial or
 * TCP/IP link and subscribes to two library events. Pay sends the amount and marks the adapter
 * busy. The card-info event then clears and fills the card fields, and the response event parses
 * the result and clears busy. Both events post WM_PosEvent to the owner window, which then calls
 * the getters. Failures are not thrown to the host; they are collected in systemError and reported
 * through HaveError.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Ma.PcPosLibrary;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;




namespace Pos
{
	[ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public partial class AdapterParsianV1 : IPos
	{
        
        /// <summary>
        /// Window that receives WM_PosEvent notifications; IntPtr.Zero means no notification is
        /// posted.
        /// </summary>
        IntPtr ownerWindow;
        string batchNumber;
        string cardNumber;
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
        string responseMessage;        
        /// <summary>
        /// True from a Pay call until the response event arrives, so a second Pay cannot start over
        /// a pending one.
        /// </summary>
        bool busy;      
        /// <summary>
        /// Numeric form of responseCode; 0 means success, and any nonzero value is returned as-is
        /// by HaveError.
        /// </summary>
        int returnCode;
        /// <summary>
        /// Port used when the LAN address has no ":port" part.
        /// </summary>
        const int LanPort = 1362;
        Ma.PcPosLibrary.ParsianV1 parsian = new Ma.PcPosLibrary.ParsianV1();
        /// <summary>
        /// Maps response codes to Persian message text; filled once by CreateErrors.
        /// </summary>
        Dictionary<int, string > errors = new Dictionary<int, string>();

        public AdapterParsianV1(string IPorSerial, ConnectionType connectionType, IntPtr ownerWindow)
	    {
            
            // A null address becomes "", so the LAN branch reaches its "invalid IP" path instead
            // of a NullReferenceException.
            IPorSerial = IPorSerial ?? "";
            this.ownerWindow = ownerWindow;
			// Fields are cleared before the switch, so an error recorded below survives until the
			// next card-info event clears it again.
			ClearFields();
			CreateErrors();

            switch (connectionType)
            {
                case ConnectionType.Serial:
                    // Configuration errors are caught and stored in systemError rather than
                    // thrown, so construction succeeds and the host finds the failure through
                    // HaveError.
                    try
                    {   
                        parsian.ConnectionType = Ma.PcPosLibrary.ParsianV1.cnType.cnRS232;
                        parsian.ComPort = IPorSerial;
                    }
                    catch (Exception ex) 
                    {
                        systemError = ex.Message;
                    }
                    break;

                case ConnectionType.Lan:
                    try
                    {
                       
                        parsian.ConnectionType = Ma.PcPosLibrary.ParsianV1.cnType.cnTCPIP;
                        string ip = "";
                        int port = LanPort;
                        string [] parts = IPorSerial.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                        if(parts.Length > 0)
                        {
                            ip = parts[0];
                            if(parts.Length>1)
                            {
                                try
                                {
                                    // Convert.ToInt16 throws for non-numeric text and for anything
                                    // outside -32768..32767. Either case is rethrown as
                                    // PortIsInvalidException, and the outer catch turns that into
                                    // systemError.
                                    port = Convert.ToInt16(parts[1]);   
                                }
                                catch
                                {
                                    throw new PortIsInvalidException("پورت وارد شده در فرمت صحیح نمی باشد ");
                                }
                                                                
                            }                                                             
                        }else
                        {
                            throw new ParameterIsInvalidException("آدرس ای پی وارد شده اشتباه می باشد = " + IPorSerial + "!");
                        }
                        
                      

                        parsian.Ip = ip;
                        parsian.Port = port;                                               
                    }
                    catch (Exception ex)
                    {
                        systemError = ex.Message;
                    }
                    break;
            }
            // The handlers are attached even when configuration failed above.
            parsian.GetResponse += parsian_TransactionDoneEvent;
            parsian.PosInfoEvent += parsian_PosInfoEvent;
           
            
        }

        /// <summary>
        /// Writes to the Windows event log under a fixed source and creates the source on first
        /// use. If anything there throws, such as missing rights to create the source, the line
        /// goes to a timestamped log file in the current directory instead.
        /// </summary>
        private void ConsoleWriteLine(EventLogEntryType type, string v)
        {
            try
            {
                string eventLogName = "PosDeviceLog";
                if (!EventLog.Exists("CalbevanPosDevice"))
                    EventLog.CreateEventSource("CalbevanPosDevice", eventLogName);
                else
                    eventLogName = EventLog.LogNameFromSourceName("CalbevanPosDevice", ".");
                var log = new EventLog();

                log.Source = "CalbevanPosDevice";
                log.Log = eventLogName;
                log.WriteEntry(v, type, 1000, 1);
            }
            catch
            {
                File.AppendAllText(Path.Combine(Environment.CurrentDirectory, "Calbevan.Pos.Log"), string.Format("[{0}]", DateTime.Now) + v + Environment.NewLine);

            }
        }

        /// <summary>
        /// Handles the device's final response. The first parsed line holds the result code; for
        /// example, "RS = 51" gives responseCode "51", returnCode 51 and the mapped message for 51.
        /// An empty code counts as 0. Fields from the card-info event are not cleared here.
        /// </summary>
        public void parsian_TransactionDoneEvent(String response)
        {
            ConsoleWriteLine(EventLogEntryType.Information, "parsian_TransactionDoneEvent(" + response + ")");
            try
            {
                // Cleared before parsing, so a malformed response still lets the next Pay run.
                busy = false;
                string[] lines = parsian.Response.GetParsedResp(response).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                responseCode = lines[0];
                responseCode = responseCode.Replace("RS =", "").Trim();
                terminalNumber = parsian.Response.GetTerminalID();
                traceNumber = parsian.Response.GetTraceNo();
                transactionDate = parsian.Response.GetTrxnDate();
                transactionTime = parsian.Response.GetTrxnTime();
                // Non-numeric codes make Convert.ToInt32 throw, which lands in the catch below.
                returnCode = Convert.ToInt32(String.IsNullOrEmpty(responseCode)?"0":responseCode);
                responseMessage = GetErrorText(returnCode);

            }
            catch (Exception ex)
            {
                // Errors are appended on a new line rather than overwriting earlier ones.
                if (systemError == null)
                    systemError = "";
                if (systemError.Trim() != "")
                    systemError += "\r\n";
                systemError += ex.Message;
                ConsoleWriteLine(EventLogEntryType.Error, systemError ?? "");
            }
            finally
            {
                if (ownerWindow != IntPtr.Zero)
                {

                    // wParam 0 tells the host that the transaction result is ready. PostMessage
                    // queues it without waiting for the window.
                    Utility.PostMessage(ownerWindow, (uint)(Utility.WM_PosEvent), (IntPtr)0, IntPtr.Zero);
                    ConsoleWriteLine(EventLogEntryType.Information, "parsian_TransactionDoneEvent:Sended event signal to calbevan");
                }
                else
                    ConsoleWriteLine(EventLogEntryType.Information, "parsian_TransactionDoneEvent:Handle from calbevan didnt send!");

            }

        }

        /// <summary>
        /// Handles the card-info message from the device. It expects at least six ';'-separated
        /// fields: card number at index 1, terminal at 3 and merchant at 5. With fewer fields, the
        /// fields read before the failing index keep their values and the IndexOutOfRangeException
        /// text goes to systemError.
        /// </summary>
        private void parsian_PosInfoEvent(string cardno)
        {
            try
            {
                // This starts a new transaction's data: every field, including systemError and
                // returnCode, is reset first.
                ClearFields();
                string[] lines = cardno.Split(';');
                cardNumber = lines[1].Trim();
                terminalNumber = lines[3].Trim();
                merchantID = lines[5].Trim();
                // Longer numbers are cut to 16 characters, the only length GetPAN and GetBIN
                // accept.
                if (cardNumber.Length > 16)
                    cardNumber = cardNumber.Substring(0, 16);

            }
            catch (Exception ex)
            {

                if (systemError == null)
                    systemError = "";
                if (systemError.Trim() != "")
                    systemError += "\r\n";
                systemError += ex.Message;
            }
            finally
            {
                // wParam 1 distinguishes the card-info notification from the result notification,
                // which uses wParam 0.
                if (ownerWindow != IntPtr.Zero)
                    Utility.PostMessage(ownerWindow, (uint)(Utility.WM_PosEvent), (IntPtr)1, IntPtr.Zero);          
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so adding a code already present, including an
        /// enum value such as 50 or 64, makes the constructor fail.
        /// </summary>
        void CreateErrors()
        {
            errors.Add(-1, "پیغام تعریف نشده");
            errors.Add((int)ParsainV1Messages.Success, "تراکنش موفق");
            errors.Add(12, "تراکنش نامعتبر است");
           
            errors.Add((int)ParsainV1Messages.NetworkError, "عدم برقراری ارتباط با مرکز");
            errors.Add(51, "موجودی کافی نمی باشد");
            errors.Add(54, "تاریخ انقضای کارت سپری شده است");
            errors.Add(55, "رمز کارت اشتباه است");
            errors.Add(56, "کارت نامعتبر است");
            errors.Add(58, "پایانه غیر مجاز است");
            errors.Add(61, "مبلغ تراکنش بیش از حد مجاز می باشد");
            errors.Add((int)ParsainV1Messages.WrongPrice, "مبلغ تراکنش مجاز نمی باشد");
            errors.Add(65, "تعداد دفعات ورود رمز غلط بیش از حد مجاز است");
            errors.Add((int)ParsainV1Messages.Cancel, "لغو درخواست");
        }

        /// <summary>
        /// Unknown codes fall back to the -1 entry. The catch is only reached if the -1 entry
        /// itself is absent.
        /// </summary>
        string GetErrorText(int code)
        {
            try
            {
                if (errors.ContainsKey(code))
                    return errors[code];
                return errors[-1];
            }
            catch
            {
                return "کد خطا نامعتبر است";
            }
        }


        /// <summary>
        /// Sets every string to "" so the getters return empty text rather than null.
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
            responseMessage = "";
            posError = "";
            systemError = "";
			
			cardNumber = "";
			refrenceNumber = "";
            merchantID = "";
			returnCode = 0;
        }

		/// <summary>
		/// Returns the last four digits of a 16-character card number, for example
		/// "1234567812345678" gives "5678". Any other length gives "".
		/// </summary>
		public string GetPAN()
		{	
            if (cardNumber.Length == 16)
                return cardNumber.Substring(12, 4);
            return "";
		}
		/// <summary>
		/// Returns the first six characters of a 16-character card number, for example "123456";
		/// any other length gives "".
		/// </summary>
		public string GetBIN()
		{
            if (cardNumber.Length == 16)
                return cardNumber.Substring(0, 6);
            return "";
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
            return cardNumber;
        }

		public string GetDeviceResposeCode()
		{
			return responseCode;
		}
		public string GetDeviceResposeMessage()
		{
			return responseMessage;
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
		/// Returns 0 when there is no error. A device failure returns its response code, for
		/// example 51. A system error with returnCode 0 returns -1.
		/// </summary>
		public int HaveError()
		{
            if (systemError != "" || returnCode != 0)
                return returnCode != 0 ? returnCode : -1;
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

        public int GetPosType()
        {
            return (int)(PosType.Parsian);
        }

        public int IsBusy()
        {           
            return busy ? 1 : 0;
        }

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
        /// Returns 1 once the request is handed to the library; the outcome arrives later through
        /// the response event. Returns 0 if a payment is already pending or sending throws.
        /// </summary>
        public int Pay(int amount, string printMessage)
        {
            if (busy) return 0;
            // Set before sending so that re-entry during send_transaction is refused.
            busy = true;
            try
            {
                // Formatted with the invariant culture, so 150000 is sent as "150000" whatever the
                // host's locale.
                parsian.Amount = amount.ToString(CultureInfo.InvariantCulture);
                parsian.send_transaction();   
            }
            catch (Exception ex)
            {
                systemError = ex.Message;
                // Sending failed, so no response event will clear busy; it is cleared here.
                // systemError is overwritten, not appended.
                busy = false;
                return 0;
            }            
            return 1;            
        }

        public void Dispose()
        {
            
        }
    }
}
