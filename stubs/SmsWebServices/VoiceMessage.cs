// Stand-in for the voice-message SOAP service that the proxy Sms.DAL.FenvoBex.VoiceMessage (051 Backup/Sms.DAL/FenvoBex.cs)
// calls; that service can't be had. Members as Sms.DAL (WebServiceCalbevan) calls them: it keeps the uploaded files
// (in this process), each with a new id. As a billing stand-in it answers unpaid: the account has
// expired and has no credit, so voice sending stops at the expiry check that guards it, and a send without that check
// (the queue's send loop) gets the credit error (-10): nothing is sent.
using System;
using System.Collections.Generic;

namespace Sms.DAL.FenvoBex
{
    public class MessageState
    {
        public string Number { get; set; }
        public long MessageId { get; set; }
        public int State { get; set; }
    }

    public class VoiceMessage
    {
        private static readonly Dictionary<long, byte[]> files = new Dictionary<long, byte[]>();
        private static long lastId;

        private static bool Valid(string user, string pass)
        {
            return !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pass);
        }

        /// <summary>true when the voice account has expired: it has.</summary>
        public bool voice_expiry_date(string Username, string Password, string NameAcc, bool Https, out DateTime date)
        {
            date = DateTime.Today.AddDays(-1);
            return true;
        }

        /// <summary>The credit of the voice account (1 = done, -2 = wrong user or password), as the proxy's get_Creidt_cost.</summary>
        public long get_Creidt_cost(string Username, string Password, string NameAcc, bool Https, out long credit)
        {
            credit = 0;
            return Valid(Username, Password) ? 1 : -2;
        }

        /// <summary>The voice service providers (Name, Tag), as the proxy's GetNameWebserviceVoice.</summary>
        public System.Data.DataTable GetNameWebserviceVoice()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Tag", typeof(string));
            table.Rows.Add("Calbevan", "Calbevan");
            return table;
        }

        /// <summary>true when the account's credit covers CountNumber voice messages: it has no credit.</summary>
        public bool Credit_Voice_send(string Username, string Password, string NameAcc, bool Https, int CountNumber)
        {
            return false;
        }

        public long UploadFile(string username, string Password, string nameAcc, bool https, string Title, byte[] FileArray)
        {
            if (!Valid(username, Password) || FileArray == null)
                return -1;
            lock (files)
            {
                files[++lastId] = FileArray;
                return lastId;
            }
        }

        public long SendVoice_Message(string Username, string Password, string NameAcc, bool Https, string Title, string Numbers, int MaxTryCount,
            int MinuteBitweenTries, string StartTime, string EndTime, long MessageId, DateTime DateSend, out MessageState[] messgestate)
        {
            messgestate = new MessageState[0];
            lock (files)
                return Valid(Username, Password) && files.ContainsKey(MessageId) ? -10 : -1;
        }
    }
}
