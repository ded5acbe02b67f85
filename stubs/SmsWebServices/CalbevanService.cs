// Stand-in for the SOAP proxy Sms.DAL.DordeLio.CalbevanService of the SMS gateway web service (its WSDL and server
// can't be had). Members as Sms.DAL (WebServiceCalbevan) and Sms.Design call them. It keeps every message sent to it
// (in this process) with a new id, reports them delivered (status 1), counts them for GetStauseMessage, and has no
// incoming messages. Result -2 is "done", as the callers expect; a user or password that is empty gives 1 (error).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Sms.DAL.DordeLio
{
    public class CalbevanService
    {
        public class SentMessage
        {
            public long Id;
            public string Number;
            public string Text;
            public DateTime SendDate;
        }

        private static readonly List<SentMessage> sent = new List<SentMessage>();
        private static long lastId;

        public bool IsAvailable()
        {
            return true;
        }

        private static long Check(string user, string pass)
        {
            return string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pass) ? 1 : -2;
        }

        public long GetInfo(string user, string pass, string provider, bool https, out long charge, out long creditA, out long creditB,
            out long chargeSimcard, out string lineNumber, out int countA, out string infoA, out int countB, out string infoB,
            out string infoC, out int leaseRemain)
        {
            charge = creditA = creditB = chargeSimcard = 0;
            lineNumber = infoA = infoB = infoC = "";
            lock (sent) countA = sent.Count;
            countB = leaseRemain = 0;
            return Check(user, pass);
        }

        public long SendSms(string user, string pass, string provider, bool https, string[] messages, string[] numbers, out long[] ids, out string msg)
        {
            return SendByDeley(user, pass, provider, https, messages, numbers, DateTime.Now, out ids, out msg);
        }

        public long SendByDeley(string user, string pass, string provider, bool https, string[] messages, string[] numbers, DateTime sendDate, out long[] ids)
        {
            string msg;
            return SendByDeley(user, pass, provider, https, messages, numbers, sendDate, out ids, out msg);
        }

        private long SendByDeley(string user, string pass, string provider, bool https, string[] messages, string[] numbers, DateTime sendDate, out long[] ids, out string msg)
        {
            ids = new long[numbers.Length];
            long result = Check(user, pass);
            msg = result == -2 ? "" : "user or password is empty";
            if (result != -2)
                return result;
            lock (sent)
                for (int i = 0; i < numbers.Length; i++)
                {
                    ids[i] = ++lastId;
                    sent.Add(new SentMessage { Id = ids[i], Number = numbers[i], Text = messages[messages.Length == 1 ? 0 : i], SendDate = sendDate });
                }
            return result;
        }

        public long GetReceivedSms2(string user, string pass, string provider, bool https, out string[] messages, out string[] numbers,
            out string[] senders, out long[] ids, out DateTime[] dates)
        {
            messages = numbers = senders = new string[0];
            ids = new long[0];
            dates = new DateTime[0];
            return Check(user, pass);
        }

        public long GetMessageStatus(string user, string pass, string provider, bool https, long[] ids, out int[] status)
        {
            lock (sent)
                status = ids.Select(id => sent.Any(m => m.Id == id) ? 1 : 0).ToArray();
            return Check(user, pass);
        }

        public long GetSmsCost(string user, string pass, string provider, bool https, string message, out int cost)
        {
            cost = string.IsNullOrEmpty(message) ? 0 : (message.Length + 69) / 70;
            return Check(user, pass);
        }

        /// <summary>Counts by delivery status (index 0 unknown, 1 delivered, 2 not delivered, … 8 at the operator).</summary>
        public long GetStauseMessage(string user, string pass, string provider, bool https, DateTime from, DateTime to, ref int[] counts)
        {
            counts = new int[9];
            lock (sent)
                counts[1] = sent.Count(m => m.SendDate >= from && m.SendDate <= to);
            return Check(user, pass);
        }

        /// <summary>The service providers the gateway offers: columns Name and Tag.</summary>
        public DataTable GetNameWebservice()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Tag", typeof(string));
            table.Rows.Add("Calbevan", "Calbevan");
            return table;
        }
    }
}
