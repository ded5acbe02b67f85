/*
 * Wraps one stored SMS read from an SMSBan device by slot index. The indexed constructor fills the
 * string fields through one AdapterR_SMS4 call, logs the raw values, then parses message type,
 * timestamp, part numbers and status into typed properties. Each parse runs in its own try block,
 * so a bad field is logged and its default kept while later fields are still parsed. Delete and
 * equality both key on Index together with the content fields.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Calbevan.Loger;

namespace Sms.DAL.ObveLin.Adapter
{
    public class NorleRiaMessageNoInbox : IEquatable<NorleRiaMessageNoInbox>
    {
        private string phone = "DefaultPhone";
        /// <summary>
        /// Stays at the construction time unless a timestamp is parsed or copied in through Update.
        /// </summary>
        private DateTime timeStamp = DateTime.Now;
        private string timeStampRFC;
        private string smsc = "DefaultSmsc";
        private string text = "DefaultText";
        private int totalParts;
        private int referenceNumber;
        private int sequenceNumber;
        private int messageIndex;
        private int timeZone;
        private enMessageType messageType = enMessageType.NONE;

        #region Properties
         /// <summary>
         /// Fields passed by ref start with placeholder values, so any value the device call leaves
         /// unset keeps its placeholder.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
public NorleRiaMessageNoInbox(SMSBan device, int index)
        {
            Device = device;
            Index = index;

            string sTimeReceived = "DefaultTimeReceived";
            string strMessageType = "DefaultMessageType";

            string ReceiverNo = "";
            string strPduType = "";
            string SenderNo = "";
            string ckSumStr = "";
            string StatusStr = "";

            string ReferenceNumberStr = "DefaultNumber";
            string TotalPartsStr = "DefaultParts";
            string SequenceNumberStr = "DefaultParts";

            Device.AdapterR_SMS4(true, index, ref smsc, ref strMessageType, ref phone, ref sTimeReceived, ref ReceiverNo, ref text, ref strPduType, ref SenderNo, ref ckSumStr, ref StatusStr, ref ReferenceNumberStr, ref TotalPartsStr, ref SequenceNumberStr);

            // Logs the raw strings before any parsing, so values that fail to parse later can
            // still be found in the debug log.
            Log.Instance.WriteNew(LogMesssageType.Debug, "NorleRiaMessageNoInbox", "Message read", index, SMSC, strMessageType, Phone, sTimeReceived, ReceiverNo, Text, ReferenceNumberStr, TotalPartsStr, SequenceNumberStr);

            try
            {
                // An empty type ends construction here, so the timestamp, part numbers and status
                // stay at their defaults.
                if (string.IsNullOrEmpty(strMessageType))
                {
                    MessageType = enMessageType.NONE;
                    return;
                }
                // Spaces become underscores so multi-word type names can match enum member names;
                // for example "A B" is looked up as "A_B". An unknown name throws, is logged, and
                // leaves the type as NONE, but parsing of the other fields still goes on.
                MessageType = (enMessageType)Enum.Parse(typeof(enMessageType), strMessageType.Replace(' ', '_'));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

            try
            {
                // Only the first 19 characters are used, with '-' turned into spaces. A shorter
                // string makes Substring throw, and the error is caught below.
                TimeStamp = DateTime.ParseExact(sTimeReceived.Substring(0, 19).Replace('-', ' '), "TimeReceivedFormat", new CultureInfo("TimeReceivedCulture"));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

            try
            {
                // The same pattern repeats for the sequence number and part count: a value that is
                // not numeric leaves the field at 0.
                ReferenceNumber = Convert.ToInt32(ReferenceNumberStr ?? "DefaultNumber");
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

            try
            {
                SequenceNumber = Convert.ToInt32(SequenceNumberStr ?? "DefaultNumber");
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

            try
            {
                TotalParts = Convert.ToInt32(TotalPartsStr ?? "DefaultNumber");
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }

            try
            {
                // The integer is cast straight to the enum, so numbers with no named member are
                // still stored as they are.
                StatusType = (enStatusType)Convert.ToInt32(StatusStr ?? "DefaultStatus");
            }
            catch (Exception ex)
            {
                // Unlike the other fields, a status failure sets an explicit Error value instead
                // of keeping the default.
                StatusType = enStatusType.Error;
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }


        /// <summary>
        /// Creates an empty message that is bound only to a device, with every field at its
        /// initializer value. Update can fill it later.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
public NorleRiaMessageNoInbox(SMSBan device)
        {
            Device = device;
        }

        /// <summary>
        /// Copies every public value, Index included, from another instance. The Device of this
        /// instance is kept, so a later Delete targets this device at the copied index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
internal void Update(NorleRiaMessageNoInbox value)
        {
            SMSC = value.SMSC;
            Phone = value.Phone;
            TimeStamp =value.TimeStamp;
            TimeStampRFC = value.TimeStampRFC;
            TimeZone = value.TimeZone;
            ReferenceNumber = value.ReferenceNumber;
            SequenceNumber = value.SequenceNumber;
            Index = value.Index;
            Text = value.Text;
            TotalParts =value.TotalParts;
            MessageType = value.MessageType;
            StatusType = value.StatusType;
        }

        public int Index
        {
            get { return messageIndex; }
            set { messageIndex = value; }
        }

        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        public string TimeStampRFC
        {
            get { return timeStampRFC; }
            set { timeStampRFC = value; }
        }

        public int TimeZone
        {
            get { return timeZone; }
            set { timeZone = value; }
        }

        public string SMSC
        {
            get { return smsc; }
            set { smsc = value; }
        }

        private SMSBan Device { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public int TotalParts
        {
            get { return totalParts; }
            private set { totalParts = value; }
        }

        public int ReferenceNumber
        {
            get { return referenceNumber; }
            private set { referenceNumber = value; }
        }

        public int SequenceNumber
        {
            get { return sequenceNumber; }
            private set { sequenceNumber = value; }
        }

        public enMessageType MessageType
        {
            get { return messageType; }
            internal set { messageType = value; }
        }

        public enStatusType StatusType { get; internal set; }

        /// <summary>
        /// Removes whatever the device now holds at Index. After Update changes Index, a different
        /// slot is deleted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
public bool Delete()
        {
            return Device.AdapterDeleteMessage(Index);
        }

        #endregion
        
        /// <summary>
        /// Matches on phone, index, type and text only. Timestamp, SMSC, part numbers and status
        /// are ignored, and a null argument gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
public bool Equals(NorleRiaMessageNoInbox other)
        {
            if (other != null && other.Phone == this.Phone && other.Index == this.Index && other.MessageType == this.MessageType && other.Text == this.Text)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Formats index, type, text, phone, parsed timestamp and TimeStampRFC on tab-indented
        /// lines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
public override string ToString()
        {
            return string.Format("SMSBan id :{0} type :{1} have {2} characters message\r\n\t" +
                                 " sended from {3}, with sending time :  {4}, with local time {5} \r\n\t",
 Index, MessageType, Text, Phone, TimeStamp, TimeStampRFC);
                          
        }
    }
}
