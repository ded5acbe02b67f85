/*
 * Runs a card payment through the native PcPos.dll over the network. The constructor splits
 * "host:port" into the device address. Pay calls the exported Pos_Payment function on the caller's
 * thread, and the native side reports the result through a callback that fills the response
 * fields. The getters read those fields, and HaveError folds the native status, the device code
 * and any caught exception into one number. Pay clears the previous response before each call, so
 * the getters only describe the latest payment, and an owner window, when given, gets a posted
 * message after every Pay that reaches the call.
 */
using System;
using System.Runtime.InteropServices;

namespace Pos
{
    public class AsanPardakht_VX520 : IPos
    {
        #region Declare

        /// <summary>
        /// Members take implicit values 0 to 13 in declaration order, and Pay casts the native
        /// return value straight to this type. Reordering or inserting members therefore changes
        /// which name GetPosErrorMessage reports for a given native code.
        /// </summary>
        public enum ResponseResult
        {
            PAY_SUCCESS,
            ERR_PAY_INEXECUTION,
            ERR_PAY_INEQUALPAYMENTANDBILLS,
            ERR_PAY_OUTOFRANGEBILLCOUNT,
            ERR_PAY_OUTOFRANGESHEBACOUNT,
            ERR_PAY_INVALIDPAYMENTSUM,
            ERR_PAY_TIMEOUT,
            ERR_PAY_CANCELED,

            ERR_CLIENTSOCKET_INIT,
            ERR_CLIENTSOCKET_CONNECT,
            ERR_CLIENTSOCKET_SEND,

            ERR_SERVERSOCKET_INIT,
            ERR_SERVERSOCKET_CREATE,
            ERR_SERVERSOCKET_SEND,
        };

        /// <summary>
        /// Set once in the constructor to 60000, which is 60 seconds, and passed unchanged to every
        /// Pos_Payment call.
        /// </summary>
        private int _timeout; //in ms
        private int _devicePort;
        private string _deviceIP;
        /// <summary>
        /// Handle to notify when Pay finishes; IntPtr.Zero turns the notification off.
        /// </summary>
        private IntPtr _ownerWindow;

        /// <summary>
        /// Shape of the native callback. aText arrives as an ANSI (LPStr) string, which PayResult
        /// hands to SetResponse.
        /// </summary>
        public delegate void ProgressCallback([MarshalAs(UnmanagedType.LPStr)] string aText, IntPtr aProcCallback);

        #endregion

        #region Response Data

        private string _cardNumber;
        private string _merchantId;
        private string _terminalId;
        private string _transactionDate;

        /// <summary>
        /// Incremented before every payment and sent as the native message id, so successive
        /// payments use 1, 2, 3 and so on. clearData does not reset it, and GetBatchNumber reports
        /// its current value.
        /// </summary>
        private int _messageId;
        private ResponseResult _posResult;
        private string _rrn;
        /// <summary>
        /// Holds 1 while Pay is running and 0 otherwise; Pay returns 0 at once when it is already
        /// 1.
        /// </summary>
        private int _isBusy;
        private string _sysError;
        private string _stan;
        private string _deviceErrorCode;
        private string _deviceErrorMessage;

        #endregion

        #region Function Declear

        [DllImport(@"PcPos.dll", CharSet = CharSet.Ansi)]
        public static extern int Pos_BillPayment(int aMessageID,
            string aPaymentIDs, string aBillIDs, string aDateTime,
            string aIPAddress, int aPortNo, int aTimeout, ref int aSocketLastError,
            [MarshalAs(UnmanagedType.FunctionPtr)] ref ProgressCallback aProcCallback, IntPtr aCallbackParam);

        /// <summary>
        /// Blocking payment call. Strings are marshalled as ANSI, aSocketLastError is written back
        /// through ref, and Pay casts the int result to ResponseResult.
        /// </summary>
        [DllImport(@"PcPos.dll", CharSet = CharSet.Ansi)]
        public static extern int Pos_Payment(int aMessageID, int aPaymentAmount,
            string aTashim, string aInvoiceNumber, string aDateTime,
            string aIPAddress, int aPortNo, int aTimeout, ref int aSocketLastError,
            ProgressCallback aProcCallback, IntPtr aCallbackParam);

        #endregion

        #region Constructor

        /// <summary>
        /// connectionInfo must be "host:port", with both parts trimmed. For example, " dev : 8888"
        /// gives _deviceIP "dev" and _devicePort 8888. Without a ':' the str[1] access throws
        /// IndexOutOfRangeException, and a non-numeric port throws FormatException from int.Parse;
        /// both leave the constructor. Any text after a second ':' is ignored.
        /// </summary>
        internal AsanPardakht_VX520(string connectionInfo, IntPtr ownerWindow)
        {
            this._timeout = 60000;
            this._ownerWindow = ownerWindow;
            string[] str = connectionInfo.Split(':');
            this._deviceIP = str[0].Trim();
            this._devicePort = int.Parse(str[1].Trim());
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetAccountNumber()
        {
            return this.GetCardNumber();
        }

        /// <summary>
        /// Rebuilds the string from the parsed parts, so spaces trimmed by the constructor do not
        /// reappear.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetAssignedPort()
        {
            return this._deviceIP + ":" + this._devicePort;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetBatchNumber()
        {
            return this._messageId.ToString();
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetBIN()
        {
            return "";
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetCardNumber()
        {
            return this._cardNumber;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetDeviceResposeCode()
        {
            return this._deviceErrorCode;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetDeviceResposeMessage()
        {
            return this._deviceErrorMessage;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetMerchantID()
        {
            return this._merchantId;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetPAN()
        {
            return "";
        }

        /// <summary>
        /// Returns the member name, for example ERR_PAY_TIMEOUT for native code 6. A value outside
        /// 0 to 13 has no member, so Enum.GetName returns null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetPosErrorMessage()
        {
            return Enum.GetName(typeof(ResponseResult), this._posResult);
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public int GetPosType()
        {
            // Fixed type code 7 that identifies this class to callers.
            return 7;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetReferenceNumber()
        {
            return this._rrn;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetSystemErrorMessage()
        {
            return this._sysError;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetTerminalNumber()
        {
            return this._terminalId;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetTraceNumber()
        {
            return this._stan;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetTransactionDate()
        {
            return this._transactionDate;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetTransactionTime()
        {
            return this._transactionDate;
        }

        /// <summary>
        /// Reports the first failure it finds, in a fixed order. A nonzero native status is
        /// returned as its own value. Otherwise a device code other than "0" gives -1, then a
        /// stored exception message gives -2, and 0 means success. For example, native status 0
        /// with device code "51" returns -1. If the callback never fired, the device code stays ""
        /// (or null before any Pay), so the result is -1, and -2 is reached only when the device
        /// code is exactly "0".
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        public int HaveError()
        {
            if (this._posResult != ResponseResult.PAY_SUCCESS)
                return (int)this._posResult;
            if (this._deviceErrorCode != "0")
                return -1;
            if (this._sysError != "")
                return -2;
            return 0;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public int IsBusy()
        {
            return this._isBusy;
        }

        /// <summary>
        /// Runs on the caller's thread and returns 1 only when Pos_Payment returns 0. It returns 0
        /// when busy, on any nonzero native status, or when an exception is caught. Empty strings
        /// are sent for aTashim and aInvoiceNumber.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        public int Pay([MarshalAs(UnmanagedType.I4)] int amount, [MarshalAs(UnmanagedType.BStr)] string printMessage)
        {
            // Re-entry guard: a call made while a payment is in progress returns here, before the
            // try block. It does not touch the previous response and posts no message.
            if (this._isBusy != 0)
                return 0;

            this._isBusy = 1;

            int ret;
            int successfullyProcessed;
            ProgressCallback callbackDelegate;
            string dateTime;

            try
            {
                // Clearing first means fields from an earlier payment cannot survive if this
                // call's callback never fires.
                this.clearData();

                ret = 0;
                successfullyProcessed = 0;
                // The local time becomes 14 digits: year, month, day, then hours on a 24-hour
                // clock, minutes and seconds.
                dateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                // An instance delegate, so the native callback writes into this object's fields.
                callbackDelegate = PayResult;
                // Incremented before the call, so the first payment on a new instance sends id 1.
                this._messageId++;

                // The native result is cast and stored in _posResult before the comparison. Only 0
                // (PAY_SUCCESS) counts as processed.
                if ((this._posResult = (ResponseResult)AsanPardakht_VX520.Pos_Payment(this._messageId, amount, "", "", dateTime,
                    this._deviceIP, this._devicePort, this._timeout, ref ret, callbackDelegate, IntPtr.Zero)) == 0)
                    successfullyProcessed = 1;
                else
                    successfullyProcessed = 0;

                return successfullyProcessed;
            }
            catch (Exception ex)
            {
                // _posResult stays at its cleared PAY_SUCCESS value unless the exception came
                // after the native call returned.
                this._sysError = ex.Message;
                return 0;
            }
            finally
            {
                // Runs after every path that entered the try block. It clears the busy flag first,
                // then posts message 2025 with zero parameters when a window was given, so the
                // window is told whether the payment succeeded, failed or threw.
                this._isBusy = 0;
                if (_ownerWindow != IntPtr.Zero)
                    Utility.PostMessage(this._ownerWindow, 2025u, IntPtr.Zero, IntPtr.Zero);
            }
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Resets every response field except _messageId. Putting _posResult back to PAY_SUCCESS
        /// makes HaveError depend only on the new call.
        /// </summary>
        private void clearData()
        {
            this._sysError = "";
            this._cardNumber = "";
            this._merchantId = "";
            this._terminalId = "";
            this._transactionDate = "";
            this._posResult = ResponseResult.PAY_SUCCESS;
            this._rrn = "";
            this._stan = "";
            this._deviceErrorCode = "";
            this._deviceErrorMessage = "";
        }

        /// <summary>
        /// Callback target matching ProgressCallback. Each call overwrites the response fields with
        /// the parsed text.
        /// </summary>
        private void PayResult([MarshalAs(UnmanagedType.LPStr)] string aText, IntPtr aProcCallback)
        {
            this.SetResponse(aText);
        }

        /// <summary>
        /// Capability flags; this class returns 0 for every optional feature listed below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        public int SupportBillPayment()
        {
            return 0;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public int SupportCardSwapNotify()
        {
            return 0;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public int SupportMultiPayment()
        {
            return 0;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public int SupportPrinting()
        {
            return 0;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public int SupportRefund()
        {
            return 0;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public int SupportTransfer()
        {
            return 0;
        }

        /// <summary>
        /// Expects a comma-separated record with at least nine values. Index 1 is the device code,
        /// 3 the reference number, 4 the trace number, 5 the date, 6 the merchant, 7 the terminal
        /// and 8 the card number; indexes 0 and 2 are skipped. Fewer values throw
        /// IndexOutOfRangeException. A non-numeric code throws FormatException from int.Parse after
        /// the other fields have already been stored.
        /// </summary>
        private void SetResponse(string text)
        {
            string[] values = text.Split(',');
            this._deviceErrorCode = values[1];
            this._rrn = values[3];
            this._stan = values[4];
            this._transactionDate = values[5];
            this._merchantId = values[6];
            this._terminalId = values[7];
            this._cardNumber = values[8];

            this._deviceErrorMessage = GetErrorMessage(int.Parse(this._deviceErrorCode));
        }

        /// <summary>
        /// Maps device codes to fixed Persian texts. Any code not listed, including negative codes,
        /// falls through to the default text.
        /// </summary>
        private string GetErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case 0: return "تراکنش موفق";
                case 3: return "پذيرنده فروشگاهي نامعتبر";
                case 777: return "زمان انتظار به اتمام رسيد";
                case 5: return "از انجام تراکنش صرف نظر شد";
                case 6: return "بروز خطا";
                case 12: return "تراکنش نامعتبر";
                case 51: return "موجودي کافي نمي باشد";
                case 55: return "رمز کارت نامعتبر است";
                case 56: return "کارت نامعتبر است";
                case 61: return "مبلغ تراکنش بيش از حد مجاز مي باشد";
                case 84: return "بانک صادر کننده کارت پاسخ نميدهد";
                case 400: return "پوز جوابي از سوئيچ دريافت نکرده است";
                case 402: return "عدم برقراري ارتباط با سوئيچ";
                case 403: return "ارسال ناموفق پوز";
                case 410: return "چاپ رسيد ناموفق پوز";
                case 412: return "خطا در تجزيه درخواست توسط پوز";
                case 500: return "لغو پرداخت قبض";
                case 501: return "عدم انجام پيش نيازها در پوز:لاگين، تسويه و برگشت";
                default: return "تراکنش ناموفق";
            }
        }

        #endregion
    }
}
