/*
 * Wraps two web service proxies, one for text messages and one for voice messages, behind methods
 * that read account credentials from Settings.Default. Each method checks that a user name and
 * password are stored, decrypts the password with CommonFunc.Decrypt on every call, calls the
 * proxy, and turns its numeric result into a flag, an output array or an error message. Text
 * methods treat a result of -2 as success. Most methods log exceptions and return defaults instead
 * of throwing. WebServiceSendSms is the exception: it logs and then rethrows.
 */
using System;

using System.Linq;
using System.Windows.Forms;
using Sms.DAL;
using Sms.Common;
using Sms.DAL.DordeLio;
using Sms.Common.Exceptions;
using Calbevan.Loger;
using Sms.DAL.FenvoBex;

namespace Sms.DAL
{
    /// <summary>
    /// Holds one text proxy and one voice proxy. Both are created in the constructor and used by
    /// every method below.
    /// </summary>
    public class WebServiceCalbevan : IDisposable
    {
        /// <summary>
        /// Public proxy for the text message service. Callers may also reach it directly.
        /// </summary>
        public CalbevanService WebServiceInstanceCalbevan;
        public VoiceMessage VoiceServiceInstanceCalbevan;


        public WebServiceCalbevan()
        {
            WebServiceInstanceCalbevan = new CalbevanService();
            VoiceServiceInstanceCalbevan = new VoiceMessage();
        }

        #region IDisposable Members

        /// <summary>
        /// Releases nothing: the try block is empty, so the catch only keeps the IDisposable
        /// contract.
        /// </summary>
        public void Dispose()
        {
            try
            {
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        #endregion

        /// <summary>
        /// Returns true only when the service reports a result of -2. The raw result is left in
        /// flag, which is -100 if the service was never called. When pUser is empty, all four
        /// connection values come from Settings; otherwise the given password is used as passed,
        /// without decryption.
        /// </summary>
        public bool WebServiceCheckConnection(ref int flag, string pUser = "", string pPassword = "", string pServiceProviderName = "", bool pHttps = false)
        {
            bool Connect;
            flag = -100;
            try
            {
                if (WebServiceInstanceCalbevan.IsAvailable())
                {
                    // An empty pUser means the stored account is tested, so the stored password is
                    // decrypted here.
                    if (pUser == "")
                    {
                        pUser = Settings.Default.User;
                        pPassword = CommonFunc.Decrypt(Settings.Default.Pass, true);
                        pServiceProviderName = Settings.Default.ServiceProviderName;
                        pHttps = Settings.Default.https;
                    }
                    // A missing user or password yields false without any call to the service.
                    if (pUser == "" || pPassword == "")
                    {
                        Connect = false;
                    }
                    else
                    {
                        long id = WebServiceInstanceCalbevan.GetInfo(pUser, pPassword, pServiceProviderName, pHttps, out _, out _,
                            out _, out _, out _, out _, out _, out _, out _, out _, out _);

                        // The long result goes through invariant text into an int. A value outside
                        // the int range makes TryParse fail and set flag to 0. Example: -2 gives
                        // flag -2 and true, while 5000000000 gives flag 0 and false.
                        int.TryParse(id.ToString(System.Globalization.CultureInfo.InvariantCulture), out flag);
                        Connect = flag == -2;
                    }

                }
                else
                {
                    Connect = false;
                }
            }
            catch (Exception ex)
            {
                Connect = false;
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            return Connect;
        }

        /// <summary>
        /// arrResultSend is first sized to the message count. It stays all zeros when there are no
        /// messages, no stored credentials or no available service. Otherwise the proxy's own
        /// output array replaces it.
        /// </summary>
        public void WebServiceSendSms(out long[] arrResultSend, string[] arrMessages, string[] arrNumbers)
        {
            arrResultSend = new long[arrMessages.Length];
            if (arrMessages.Length == 0)
            {
                return;
            }
            try
            {
                if (Settings.Default.User != "" && Settings.Default.Pass != "")
                {
                    long SendSmsWindowsServiceId;
                    string msg = "";
                    if (WebServiceInstanceCalbevan.IsAvailable())
                    {
                        // The service id and the message it returns are written to the log through
                        // CommonFunc.SaveLog before the result is checked.
                        SendSmsWindowsServiceId = WebServiceInstanceCalbevan.SendSms(Settings.Default.User, CommonFunc.Decrypt(Settings.Default.Pass, true),
                            Settings.Default.ServiceProviderName, Settings.Default.https, arrMessages, arrNumbers, out arrResultSend, out msg);
                        CommonFunc.SaveLog(string.Format("Send Sms {0} {1}", SendSmsWindowsServiceId, msg));
                    }
                    else
                    {
                        return;
                    }

                    // Any result other than -2 is raised as ExceptionWebServiceError carrying that
                    // result and the message. The catch below logs it and rethrows it to the
                    // caller.
                    if (SendSmsWindowsServiceId != -2)
                    {
                        throw new ExceptionWebServiceError(SendSmsWindowsServiceId, msg);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
                throw ex;
            }
        }

        /// <summary>
        /// All outputs start as null and Connect starts as false. They stay that way if credentials
        /// are missing or the service is unavailable. On success the arrays are cleaned element by
        /// element. On any exception they are all reset to null and Connect to false.
        /// </summary>
        public void WebServiceReceiveSms(out string[] arrMessages, out string[] arrNumbers, out string[] arrDate, out string[] arrTime, out bool? Connect)
        {
            try
            {
                DateTime[] dteResultReceive;

                Connect = false;
                arrMessages = null;
                arrNumbers = null;
                arrDate = null;
                arrTime = null;
                int ReceiveResult = -100;
                long ReceiveSmsWindowsServiceId;

                if (Settings.Default.User == "" || Settings.Default.Pass == "")
                {
                    return;
                }

                if (WebServiceInstanceCalbevan.IsAvailable())
                {
                    ReceiveSmsWindowsServiceId = WebServiceInstanceCalbevan.GetReceivedSms2(Settings.Default.User, CommonFunc.Decrypt(Settings.Default.Pass, true),
                        Settings.Default.ServiceProviderName, Settings.Default.https, out arrMessages, out arrNumbers,
                        out _, out _, out dteResultReceive);
                }
                else
                {
                    return;
                }

                // Same long-to-int conversion as WebServiceCheckConnection: only a result of
                // exactly -2 sets Connect to true.
                int.TryParse(ReceiveSmsWindowsServiceId.ToString(System.Globalization.CultureInfo.InvariantCulture), out ReceiveResult);

                Connect = ReceiveResult == -2;

                // An empty batch, or a first message that is null, returns with Connect set but
                // with the raw proxy arrays untouched.
                if (arrMessages == null || arrMessages.Length == 0 || arrMessages[0] == null)
                {
                    return;
                }
                // Each number passes through CommonFunc.FilterNumber and each message through
                // CommonFunc.EditCharacters. Date and time are both taken from the same received
                // DateTime array.
                arrNumbers = (from num in arrNumbers select CommonFunc.FilterNumber(num)).ToArray();
                arrMessages = (from msg in arrMessages select CommonFunc.EditCharacters(msg)).ToArray();
                arrDate = (from dt in dteResultReceive select CommonFunc.MiladiToShamsi(dt)).ToArray();
                // TimeOfDay.ToString gives the time as hours, minutes and seconds, e.g. "14:05:30"
                // for a message received at 2:05:30 PM.
                arrTime = (from dt in dteResultReceive select dt.TimeOfDay.ToString()).ToArray();
            }
            catch (Exception ex)
            {
                Connect = false;
                arrMessages = null;
                arrNumbers = null;
                arrDate = null;
                arrTime = null;
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// Schedules messages for SendDate. The proxy's return value is not inspected. Unlike
        /// WebServiceSendSms, it does not check IsAvailable, and exceptions are only logged, so
        /// callers see a zero-filled or proxy-filled arrResultSend.
        /// </summary>
        public void WebServiceSendSmsByDelay(out long[] arrResultSend, string[] arrMessages, string[] arrNumbers, DateTime SendDate)
        {
            arrResultSend = new long[arrMessages.Length];
            if (arrMessages.Length == 0)
            {
                return;
            }
            try
            {
                if (Settings.Default.User != "" && Settings.Default.Pass != "")
                {
                    WebServiceInstanceCalbevan.SendByDeley(Settings.Default.User, CommonFunc.Decrypt(Settings.Default.Pass, true),
                        Settings.Default.ServiceProviderName, Settings.Default.https, arrMessages, arrNumbers, SendDate, out arrResultSend);
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// arrResultStatus is pre-sized to the id count and stays all zeros when there are no ids
        /// or no credentials. Otherwise GetMessageStatus fills it. Errors are logged and not
        /// rethrown.
        /// </summary>
        public void WebServiceDeliveryReport(out int[] arrResultStatus, long[] arrMessagesIDs)
        {
            arrResultStatus = new int[arrMessagesIDs.Length];
            if (arrMessagesIDs.Length == 0)
            {
                return;
            }
            try
            {

                if (Settings.Default.User != "" && Settings.Default.Pass != "")
                {
                    WebServiceInstanceCalbevan.GetMessageStatus(Settings.Default.User, CommonFunc.Decrypt(Settings.Default.Pass, true),
                                                        Settings.Default.ServiceProviderName, Settings.Default.https, arrMessagesIDs, out arrResultStatus);
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        /// <summary>
        /// Returns the cost reported through GetSmsCost's out parameter, or 0 when credentials are
        /// missing. Failures are logged only.
        /// </summary>
        public int WebServiceGetSmsCost(string Message)
        {
            int x = 0;
            try
            {
                if (Settings.Default.User != "" && Settings.Default.Pass != "")
                {
                    WebServiceInstanceCalbevan.GetSmsCost(Settings.Default.User, CommonFunc.Decrypt(Settings.Default.Pass, true),
                                       Settings.Default.ServiceProviderName, Settings.Default.https, Message, out x);
                }
                else
                {
                    x = 0;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            return x;
        }

        #region "Voice"

        /// <summary>
        /// Defaults to true. It stays true when voice credentials are missing or when the call
        /// throws, so only an explicit false from voice_expiry_date yields false.
        /// </summary>
        public bool VoiceWebServiceExpiredDateCheck()
        {
            bool Credit = true;
            try
            {
                if (Settings.Default.UserVoice != "" && Settings.Default.PassVoice != "")
                {
                    Credit = VoiceServiceInstanceCalbevan.voice_expiry_date(Settings.Default.UserVoice, CommonFunc.Decrypt(Settings.Default.PassVoice, true), Settings.Default.VoiceServiceProviderName, Settings.Default.httpsVoice, out _);
                }
                else
                {
                    Credit = true;
                }

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            return Credit;
        }

        /// <summary>
        /// Returns the voice file id from the service, or -1 when voice credentials are missing or
        /// the upload call throws. ErrorMessage is set only for the negative results -1, -10, -20
        /// and -30. Any other negative result is returned with an empty message.
        /// </summary>
        public long UploadAndSaveVoiceFile(string filePath, string fileTitle, ref string ErrorMessage)
        {
            long resultFileId = -1;
            ErrorMessage = "";
            try
            {
                if (Settings.Default.UserVoice != "" && Settings.Default.PassVoice != "")
                {
                    // The whole file is read into memory and sent as one byte array, so a missing
                    // file throws here and is only logged.
                    byte[] bufferFile = System.IO.File.ReadAllBytes(filePath);
                    resultFileId = VoiceServiceInstanceCalbevan.UploadFile(Settings.Default.UserVoice, CommonFunc.Decrypt(Settings.Default.PassVoice, true), Settings.Default.VoiceServiceProviderName, Settings.Default.httpsVoice, fileTitle, bufferFile);
                    ErrorMessage = "";

                    bool isFailed = resultFileId < 0;
                    if (isFailed)
                    {
                        bool isError = resultFileId == -1;
                        if (isError)
                        {
                            ErrorMessage = "در آپلود فایل خطایی رخ داده است.";
                            return resultFileId;
                        }

                        bool isCreditError = resultFileId == -10;
                        if (isCreditError)
                        {
                            ErrorMessage = "حساب شما اعتبار کافی ندارد لطفا در اسرع وقت شارژ کنید!";
                            return resultFileId;
                        }
                        bool isSpamDetected = resultFileId == -20;
                        if (isSpamDetected)
                        {
                            ErrorMessage = "به علت تعداد بالای درخواست ها دسترسی شما به مدت 1 ساعت قطع شده است.";
                            return resultFileId;
                        }
                        bool isDailyRequestError = resultFileId == -30;
                        if (isDailyRequestError)
                        {
                            ErrorMessage = "به علت تعداد بالای درخواست ها دسترسی شما به مدت 1 ساعت قطع شده است.";
                            return resultFileId;
                        }
                        return resultFileId;
                    }

                    // On success a VoiceFiles folder beside the executable is created if needed.
                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\VoiceFiles"))
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\VoiceFiles");

                    string newPath = "";
                    // The copy's name is the id placed in front of the original file name.
                    // Example: id 57 and C:\a\hello.wav give ...\VoiceFiles\57hello.wav.
                    newPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\VoiceFiles\"
                        + resultFileId.ToString() + System.IO.Path.GetFileName(filePath);


                    // File.Copy does not overwrite. If the target already exists it throws, the
                    // catch logs it, the id is still returned and the database insert below is
                    // skipped.
                    System.IO.File.Copy(filePath, newPath);


                    // Records the service id, the title, the source path and the local copy's path
                    // through DataAccess.InsertVoiceFile.
                    DataAccess.InsertVoiceFile(resultFileId, fileTitle, filePath, newPath);
                }
            }
            catch (Exception exception)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, exception);
            }
            return resultFileId;
        }

        /// <summary>
        /// Like the expiry check, this defaults to true when credentials are missing or the call
        /// throws. Only a false from Credit_Voice_send reports insufficient credit for CountOfNum
        /// recipients.
        /// </summary>
        public bool VoiceWebServiceCreditCheck(int CountOfNum)
        {
            bool Credit = true;
            try
            {
                if (Settings.Default.UserVoice != "" && Settings.Default.PassVoice != "")
                {
                    Credit = VoiceServiceInstanceCalbevan.Credit_Voice_send(Settings.Default.UserVoice, CommonFunc.Decrypt(Settings.Default.PassVoice, true), Settings.Default.VoiceServiceProviderName, Settings.Default.httpsVoice, CountOfNum);
                }
                else
                {
                    Credit = true;
                }



            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            return Credit;
        }

        /// <summary>
        /// Returns -1 with arrResultSend null when there are no numbers or no voice credentials. It
        /// returns 0 with ErrorMessage set for the results -1, -10, -20, -30, -40 and -50. Any
        /// other result, including other negatives, is returned unchanged with an empty message.
        /// </summary>
        public long VoiceWebServiceSendSms(out MessageState[] arrResultSend, string MessageTitle, string[] arrNumbers, string SendTime, long UploadedFileId, out string ErrorMessage)
        {
            long SendVoiceWindowsServiceId = -1;
            string NumberList;
            ErrorMessage = "";
            arrResultSend = null;
            if (arrNumbers.Length == 0)
            {
                return SendVoiceWindowsServiceId;
            }
            // Numbers go to the service as one semicolon-separated string, e.g. ["0912", "0935"]
            // becomes "0912;0935".
            NumberList = string.Join(";", arrNumbers);

            try
            {
                if (Settings.Default.UserVoice != "" && Settings.Default.PassVoice != "")
                {
                    // The UI culture setting and the current local time are sent along with the
                    // message. The literals 1 and 10 are passed unchanged on every call.
                    SendVoiceWindowsServiceId = VoiceServiceInstanceCalbevan.SendVoice_Message(Settings.Default.UserVoice,
                                                                                CommonFunc.Decrypt(Settings.Default.PassVoice, true),
                                                                                Settings.Default.VoiceServiceProviderName,
                                                                                Settings.Default.httpsVoice,
                                                                                MessageTitle, NumberList, 1,
                                                                                10, SendTime, Settings.Default.UICultureInfo,
                                                                                UploadedFileId, DateTime.Now, out arrResultSend);

                    // From here on, each recognized code returns 0 rather than the code itself.
                    // Callers must read ErrorMessage to tell the failures apart.
                    bool ConnectionError = (SendVoiceWindowsServiceId == -1);
                    if (ConnectionError)
                    {

                        ErrorMessage = "در اتصال به وب سرویس خطایی رخ داده است.";
                        return 0;
                    }
                    bool IsCreditError = SendVoiceWindowsServiceId == -10;
                    if (IsCreditError)
                    {
                        ErrorMessage = "حساب شما اعتبار کافی ندارد لطفا در اسرع وقت شارژ نمایید.";
                        return 0;
                    }

                    bool IsDailyRequestError = SendVoiceWindowsServiceId == -30;
                    if (IsDailyRequestError)
                    {
                        ErrorMessage = "به علت تعداد بالای درخواست ها دسترسی شما به مدت 1 ساعت قطع شده است.";
                        return 0;
                    }

                    bool IsSpamDetected = SendVoiceWindowsServiceId == -20;
                    if (IsSpamDetected)
                    {
                        ErrorMessage = "به علت تعداد بالای درخواست ها دسترسی شما به مدت 1 ساعت قطع شده است .";
                        return 0;
                    }

                    bool IsMaximumCountOfSmsInQueue = SendVoiceWindowsServiceId == -50;
                    if (IsMaximumCountOfSmsInQueue)
                    {
                        ErrorMessage = "به علت زیاد بودن صف ارسال شما ، درحال حاضر ارسال پیامک ممکن نیست.";
                        return 0;
                    }

                    bool IserrorInAutomaticVoiceFile = SendVoiceWindowsServiceId == -40;
                    if (IserrorInAutomaticVoiceFile)
                    {
                        ErrorMessage = "  این شماره در صف ارسال شما موجود است.";
                        return 0;
                    }
                }
                else
                {
                    return SendVoiceWindowsServiceId;
                }
            }
            catch (Exception ex)
            {
                // If SendVoice_Message itself throws, the id is still -1 and arrResultSend may be
                // null. That value is returned after logging.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
            return SendVoiceWindowsServiceId;
        }
        #endregion
    }
}
