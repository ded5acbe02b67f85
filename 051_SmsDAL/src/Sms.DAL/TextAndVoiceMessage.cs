/*
 * A plain message record with five settable properties and no behavior, so nothing here validates
 * or converts the values.
 */
using System;
using System.Web;
using Sms.Common;
using System.Net.Mail;
using System.IO.Ports;
using Sms.Common.Lock;
using System.Windows.Forms;
using Newtonsoft.Json;
using mCoreLib;
using Telegram.Td;
using Telegram.Td.Api;

namespace Sms.DAL
{
    public class TextAndVoiceMessage
    {
        public int ID { set; get; }
        public string MessageText { set; get; }
        public string MobileNum { set; get; }
        /// <summary>
        /// Kept as a string, so its format is whatever the caller stores.
        /// </summary>
        public string SendOrRecieveTime { set; get; }
        /// <summary>
        /// Nullable, so a record may have no Type value.
        /// </summary>
        public int? Type { set; get; }
    }
}
