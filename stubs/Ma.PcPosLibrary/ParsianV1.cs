// Stand-in for the Parsian PC-POS library Ma.PcPosLibrary (not served here). Only the members Pos (048) calls.
// There is no terminal: send_transaction() answers as the terminal would for a sale. It reports the swiped card through
// PosInfoEvent ("CardNo;<card>;TerminalID;<terminal>;MerchantID;<merchant>"), then the response through GetResponse:
// RS 00 with terminal, trace number, date and time for a positive amount, RS 64 (wrong price) for any other amount.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Ma.PcPosLibrary
{
    public delegate void ResponseEventHandler(string response);

    public class ParsianV1
    {
        public enum cnType { cnRS232, cnTCPIP }

        const string TerminalID = "61000123", MerchantID = "000000610001234";
        static int lastTrace;

        public cnType ConnectionType { get; set; }
        public string ComPort { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        public string Amount { get; set; }
        public PosResponse Response { get; } = new PosResponse();

        public event ResponseEventHandler GetResponse;
        public event ResponseEventHandler PosInfoEvent;

        public void send_transaction()
        {
            if (string.IsNullOrEmpty(ConnectionType == cnType.cnRS232 ? ComPort : Ip))
                throw new InvalidOperationException("The terminal is not connected");
            PosInfoEvent?.Invoke("CardNo;603799******1234;TerminalID;" + TerminalID + ";MerchantID;" + MerchantID);
            long amount;
            string code = long.TryParse(Amount, NumberStyles.None, CultureInfo.InvariantCulture, out amount) && amount > 0 ? "00" : "64";
            var now = DateTime.Now;
            GetResponse?.Invoke("RS=" + code + ";TI=" + TerminalID + ";TN=" + (code == "00" ? Interlocked.Increment(ref lastTrace).ToString("D6") : "")
                + ";DT=" + now.ToString("yyyyMMdd") + ";TM=" + now.ToString("HHmmss"));
        }
    }

    public class PosResponse
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();

        // Reads the terminal's response and returns it as lines, the first one "RS = <response code>".
        public string GetParsedResp(string response)
        {
            fields.Clear();
            foreach (var part in response.Split(';'))
            {
                var pair = part.Split(new[] { '=' }, 2);
                fields[pair[0]] = pair.Length > 1 ? pair[1] : "";
            }
            return "RS = " + fields["RS"] + "\r\nTerminalID = " + GetTerminalID() + "\r\nTraceNo = " + GetTraceNo()
                + "\r\nDate = " + GetTrxnDate() + "\r\nTime = " + GetTrxnTime();
        }

        string Get(string key)
        {
            string value;
            return fields.TryGetValue(key, out value) ? value : "";
        }

        public string GetTerminalID() { return Get("TI"); }
        public string GetTraceNo() { return Get("TN"); }
        public string GetTrxnDate() { return Get("DT"); }
        public string GetTrxnTime() { return Get("TM"); }
    }
}
