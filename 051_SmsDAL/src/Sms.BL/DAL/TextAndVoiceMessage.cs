/*
 * Puts outgoing messages into a send queue through DataAccess. Every public SaveMessageInQueue
 * overload turns its input into a list of SmsNumber and an array of texts, then hands off to the
 * list-and-array overload. That overload resolves a stored text id for each text and inserts one
 * queue row per number, all with the same device type, mode and schedule. A private helper inserts
 * a single row and also carries voice, reference and file-path values. The properties describe one
 * message record, with description strings beside the coded device, status and type fields.
 */
using Sms.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sms.DAL
{
    public partial class TextAndVoiceMessage
    {


        #region Property
        public bool Checked { get; set; } = false;
        public int ID { get; set; }
        public int? SMSServiceID { get; set; }
        public int? SMSTextID { get; set; }
        public string MessageText { get; set; }
        public int? PersonID { get; set; }
        public string MobileNum { get; set; }
        public string SendOrRecieveTime { get; set; }
        public string SendOrRecieveDate { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public string SendDeviceType { get; set; }
        public bool? Status { get; set; }
        public int? Type { get; set; }
        public long? RefrenceID { get; set; }
        public long? ScheduleID { get; set; }
        public long? VoiceID { get; set; }
        public string ServiceResultID { get; set; }
        public bool DeliveryStatus { get; set; }
        public string DeliveryTime { get; set; }

        /// <summary>
        /// These text fields sit beside the coded SendDeviceType, Status and Type values above, and
        /// the code here never assigns them.
        /// </summary>
        public string SendDeviceTypeDesc { get; set; }
        public string StatusDesc { get; set; }

        public string TypeDesc { get; set; }
        #endregion

        /// <summary>
        /// Inserts one queue row for a single number and returns whatever InsertSmsQueue returns.
        /// The result starts at -1 but is then always overwritten by the insert's return value. The
        /// device enum is converted to its database code and the mode is narrowed to a byte before
        /// the insert. Unlike the public overloads, it takes a text id that has already been
        /// resolved, plus voice flag, reference id and voice path.
        /// </summary>
        private static int SaveMessageInQueueUtil(SmsNumber Number, int SmsTextId,
            Common.enumSendMessageDeviceType SendDevice,
            enumSendMessageMode Mode, int ScheduleId = 0, bool IsVoice = false, long ref_id = 0, string voicepath = "")
        {
            int res = -1;
            string sendDeviceType = CommonFunc.ConvertEnumDeviceTypeToDbDeviceType(SendDevice);

            var smsMode = (byte)Mode;

            res = DataAccess.InsertSmsQueue(SmsTextId, Number.Number, Number.PersonId, sendDeviceType,
                ScheduleId, smsMode, IsVoice,ref_id, voicepath);
            return res;
        }
        /// <summary>
        /// Save Message To Queue To Send
        /// </summary>
        public static bool SaveMessageInQueue(List<SmsNumber> NumberList, string[] MessageText
            , Sms.Common.enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode,
            int ScheduleId = 0)
        {
            bool res = false;
            string SentDevice = CommonFunc.ConvertEnumDeviceTypeToDbDeviceType(SendDevice);
            var smsMode = (byte)Mode;
            // Text ids are reused. A lookup result of zero or less counts as not stored, so
            // InsertSmsText creates the row. This is done once before the loop, so when there is
            // only one text every number shares this id.
            int smsTextId = DataAccess.GetSmsTextId(MessageText[0]);
            if (!(smsTextId > 0))
                smsTextId = DataAccess.InsertSmsText(MessageText[0]);
            for (int i = 0; i < NumberList.Count; i++)
            {
                // With more than one text, texts are matched to numbers by position. For example,
                // numbers [a, b] with texts [x, y] queue a with x's id and b with y's id, and each
                // text is looked up or inserted again.
                if (MessageText.Length > 1)
                {
                    smsTextId = DataAccess.GetSmsTextId(MessageText[i]);
                    if (!(smsTextId > 0))
                        smsTextId = DataAccess.InsertSmsText(MessageText[i]);
                }
                // One row is inserted per number. The converted device code is passed as-is, and
                // the mode byte is cast once more before the call.
                DataAccess.InsertSmsQueue(smsTextId, NumberList[i].Number, NumberList[i].PersonId, SentDevice,
                    ScheduleId,(byte)smsMode);
            }

            return res;
        }


        /// <summary>
        /// Save Message To Queue To Send
        /// </summary>
        public static bool SaveMessageInQueue(string[] NumberList, string[] MessageText, Common.enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode,
            int ScheduleId = 0)
        {
            bool res = false;
            // Each number string becomes an SmsNumber with only Number set. PersonId is left
            // unassigned, unlike the single-string overloads, which set it to -1.
            List<SmsNumber> mylist = NumberList.Select(r => new SmsNumber() { Number = r  }).ToList();

            res = SaveMessageInQueue(mylist, MessageText, SendDevice, Mode, ScheduleId);
            return res;
        }






        /// <summary>
        /// Save Message To Queue To Send
        /// </summary>
        public static bool SaveMessageInQueue(SmsNumber Number, string[] MessageText, Common.enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode,
            int ScheduleId = 0)
        {
            bool res = false;
            // A single SmsNumber keeps its own PersonId and is wrapped in a one-item list, so the
            // loop runs once.
            List<SmsNumber> mylist = new List<SmsNumber> { Number };
            res = SaveMessageInQueue(mylist, MessageText, SendDevice, Mode,ScheduleId);

            return res;
        }


        /// <summary>
        /// Save Message To Queue To Send
        /// </summary>
        public static bool SaveMessageInQueue(string Number, string[] MessageText, Common.enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode,
            int ScheduleId = 0)
        {
            bool res = false;
            List<SmsNumber> mylist = new List<SmsNumber>();
            // PersonId is set to -1 explicitly for a bare number string.
            mylist.Add(new SmsNumber { Number = Number,PersonId=-1 });

            res = SaveMessageInQueue(mylist, MessageText, SendDevice, Mode, ScheduleId);
            return res;
        }



        /// <summary>
        /// Save Message To Queue To Send
        /// </summary>
        public static bool SaveMessageInQueue(List<SmsNumber> NumberList, string MessageText, Common.enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode,
            int ScheduleId = 0)
        {
            bool res = false;
            // The text is wrapped in a one-element array so the core overload takes its
            // single-text path, where one text id serves every number in the list.
            string[] myArray = new string[] { MessageText };
            res = SaveMessageInQueue(NumberList, myArray, SendDevice, Mode, ScheduleId);
            return res;
        }


        /// <summary>
        /// Save Message To Queue To Send
        /// </summary>
        public static bool SaveMessageInQueue(string[] NumberList, string MessageText, Common.enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode,
            int ScheduleId = 0)
        {
            bool res = false;
            // This combines the string-array number conversion (PersonId left unassigned) with the
            // single-text wrapping used elsewhere.
            List<SmsNumber> mylist = NumberList.Select(r => new SmsNumber() { Number = r}).ToList();
            var messagearray = new string[1];
            messagearray[0] = MessageText;
            res = SaveMessageInQueue(mylist, messagearray, SendDevice, Mode, ScheduleId);
            return res;
        }


        /// <summary>
        /// Save Message To Queue To Send
        /// </summary>
        public static bool SaveMessageInQueue(SmsNumber Number, string MessageText, Common.enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode,
            int ScheduleId = 0)
        {
            bool res = false;
            // The caller's SmsNumber goes in unchanged, and the text becomes a one-element array,
            // so exactly one queue row is added.
            List<SmsNumber> mylist = new List<SmsNumber> { Number  };
            var messagearray = new string[1];
            messagearray[0] = MessageText;
            res = SaveMessageInQueue(mylist, messagearray, SendDevice, Mode,ScheduleId);
            return res;
        }


        /// <summary>
        /// Save Message To Queue To Send
        /// </summary>
        public static bool SaveMessageInQueue(string Number, string MessageText, Common.enumSendMessageDeviceType SendDevice, enumSendMessageMode Mode,
            int ScheduleId = 0)
        {
            bool res = false;
            List<SmsNumber> mylist = new List<SmsNumber>();
            // This is the simplest form: one number string with PersonId set to -1 and one text,
            // both passed on to the list-and-array overload.
            mylist.Add(new SmsNumber { Number = Number, PersonId = -1 });
            var messagearray = new string[1];
            messagearray[0] = MessageText;
            
            res = SaveMessageInQueue(mylist, messagearray, SendDevice, Mode,ScheduleId);
            return res;
        }
    }
}
