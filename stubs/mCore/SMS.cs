// Stand-in for the mCore .NET SMS library (commercial, not served here), written from its callers in 021
// (Calbevan.Feature.Communication.Gsm). It opens the modem's serial port and drives it with the text-mode AT commands
// of 3GPP TS 27.005/27.007: +CMGS sends, +CUSD asks USSD, +CMGL/+CMGD read and delete the SIM inbox, +CSCA? reads the
// SMS centre; the modem's +CMTI, +CDS and +CUSD indications raise NewMessageReceived, NewDeliveryReport and NewUSSDReceived.
// With Encoding.Unicode the character set is UCS2: phone numbers, texts and USSD strings travel as hex.
// Sending is done at once (the queue flag is kept); a pseudo-terminal, which has no modem lines, is opened as a plain file,
// once to read and once to write (a FileStream's one buffer is not shared safely by the reader thread and a command).
// ISMS is the interface Sms.DAL (051 ModemCalbevan) drives the same object through.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace mCore
{
    public interface ISMS
    {
        event SMS.NewDeliveryReportEventHandler NewDeliveryReport;
        event SMS.NewUSSDReceivedEventhandler NewUSSDReceived;
        string Port { get; set; }
        BaudRate BaudRate { get; set; }
        DataBits DataBits { get; set; }
        StopBits StopBits { get; set; }
        Parity Parity { get; set; }
        FlowControl FlowControl { get; set; }
        Encoding Encoding { get; set; }
        LongMessage LongMessage { get; set; }
        bool DeliveryReport { get; set; }
        bool NewMessageIndication { get; set; }
        bool NewMessageConcatenate { get; set; }
        bool AutoDeleteNewMessage { get; set; }
        bool NewUSSDIndication { get; set; }
        bool IsConnected { get; }
        string SMSC { get; }
        Queue Queue();
        bool Connect();
        bool Disconnect();
        string SendSMS(string phone, string text, bool alert);
        void SendUSSD(string code);
        Inbox inbox();
    }

    public class SMS : ISMS
    {
        public delegate void NewMessageReceivedEventHandler(object sender, NewMessageReceivedEventArgs e);
        public delegate void NewDeliveryReportEventHandler(object sender, NewDeliveryReportEventArgs e);
        public delegate void NewUSSDReceivedEventhandler(object sender, NewUSSDReceivedEventArgs e);

        public event NewMessageReceivedEventHandler NewMessageReceived;
        public event NewDeliveryReportEventHandler NewDeliveryReport;
        public event NewUSSDReceivedEventhandler NewUSSDReceived;

        public string Port { get; set; }
        public BaudRate BaudRate { get; set; } = BaudRate.BaudRate_9600;
        public DataBits DataBits { get; set; } = DataBits.Eight;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Parity Parity { get; set; }
        public FlowControl FlowControl { get; set; }
        public Encoding Encoding { get; set; }
        public bool DeliveryReport { get; set; }
        public bool NewMessageIndication { get; set; }
        public bool NewMessageConcatenate { get; set; }
        public bool AutoDeleteNewMessage { get; set; }
        public bool NewUSSDIndication { get; set; }
        public LongMessage LongMessage { get; set; }
        public bool IsConnected { get; private set; }

        private readonly Queue queue = new Queue();
        private readonly object commandLock = new object();
        private readonly List<string> replies = new List<string>();
        private SerialPort serial;
        private Stream stream;
        private Stream output;
        private Inbox numberedInbox;

        public Queue Queue() { return queue; }

        public bool Connect()
        {
            try
            {
                serial = new SerialPort(Port, (int)BaudRate, (System.IO.Ports.Parity)Parity, (int)DataBits, (System.IO.Ports.StopBits)StopBits) { Handshake = (Handshake)FlowControl };
                try { serial.Open(); stream = output = serial.BaseStream; }
                catch (IOException)
                {
                    stream = new FileStream(Port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
                    output = new FileStream(Port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
                }
                IsConnected = true;
                new Thread(Read) { IsBackground = true }.Start();
                Command("ATE0");
                Command("AT+CMGF=1");
                Command(Unicode ? "AT+CSCS=\"UCS2\"" : "AT+CSCS=\"IRA\"");
                Command($"AT+CSMP={(DeliveryReport ? 49 : 17)},167,0,{(Unicode ? 8 : 0)}");
                Command($"AT+CNMI=2,{(NewMessageIndication ? 1 : 0)},0,{(DeliveryReport ? 1 : 0)},0");
                return true;
            }
            catch
            {
                Disconnect();
                throw;
            }
        }

        public bool Disconnect()
        {
            IsConnected = false;
            if (serial != null && serial.IsOpen) serial.Close(); else { stream?.Dispose(); output?.Dispose(); }
            stream = output = null;
            return true;
        }

        public string SendSMS(string phone, string text)
        {
            var reply = Command($"AT+CMGS=\"{Encode(phone)}\"", Encode(text), 60000);
            return Fields(reply.First(line => line.StartsWith("+CMGS:")))[0];
        }

        /// <summary>An alert (flash) message goes as a normal one.</summary>
        public string SendSMS(string phone, string text, bool alert) => SendSMS(phone, text);

        public void SendUSSD(string code)
        {
            Command($"AT+CUSD={(NewUSSDIndication ? 1 : 0)},\"{Encode(code)}\",15");
        }

        public string SMSC => Decode(Fields(Command("AT+CSCA?").First(line => line.StartsWith("+CSCA:")))[0]);
        public string Manufacturer => Command("AT+CGMI").LastOrDefault();
        public string Model => Command("AT+CGMM").LastOrDefault();

        public Inbox Inbox() => ReadInbox(new Inbox(this));

        /// <summary>The inbox as last read (Refresh reads it again); its messages count from 1.</summary>
        public Inbox inbox() => numberedInbox ?? (numberedInbox = ReadInbox(new Inbox(this, 1)));

        internal Inbox ReadInbox(Inbox inbox)
        {
            var lines = Command("AT+CMGL=\"ALL\"");
            inbox.Messages.Clear();
            for (var i = 0; i + 1 < lines.Count; i++)
                if (lines[i].StartsWith("+CMGL:"))
                {
                    var f = Fields(lines[i]);
                    inbox.Messages.Add(new Message(this, int.Parse(f[0]), inbox.First + inbox.Messages.Count, Decode(f[2]), Decode(lines[++i]), f.Count > 4 ? TimeStamp(f[4]) : DateTime.MinValue));
                }
            return inbox;
        }

        /// <summary>Runs one AT command (with the text that follows its "> " prompt) and returns its reply lines.</summary>
        internal List<string> Command(string command, string text = null, int timeout = 10000)
        {
            lock (commandLock)
            {
                if (!IsConnected) throw new IOException("The modem on " + Port + " is not connected");
                lock (replies) replies.Clear();
                Write(command + "\r");
                if (text != null)
                {
                    Wait(line => line == ">", timeout, command);
                    Write(text + "\x1a");
                }
                var result = Wait(line => line == "OK" || line.Contains("ERROR"), timeout, command);
                if (result != "OK") throw new IOException(command + ": " + result);
                lock (replies) return replies.Where(line => line != ">" && line != "OK").ToList();
            }
        }

        private string Wait(Func<string, bool> match, int timeout, string command)
        {
            var end = DateTime.Now.AddMilliseconds(timeout);
            lock (replies)
                while (true)
                {
                    var line = replies.FirstOrDefault(match);
                    if (line != null) return line;
                    var left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero || !IsConnected) throw new TimeoutException(command + ": the modem on " + Port + " did not answer");
                    Monitor.Wait(replies, left);
                }
        }

        private void Write(string text)
        {
            var bytes = System.Text.Encoding.ASCII.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }

        private void Read()
        {
            var port = stream;
            var line = new System.Text.StringBuilder();
            var buffer = new byte[256];
            try
            {
                int count;
                while ((count = port.Read(buffer, 0, buffer.Length)) > 0)
                    foreach (var c in System.Text.Encoding.ASCII.GetChars(buffer, 0, count))
                    {
                        if (c != '\r' && c != '\n') line.Append(c);
                        if (c != '\r' && c != '\n' && line.ToString() != "> ") continue;
                        if (line.Length > 0) OnLine(line.ToString().Trim());
                        line.Clear();
                    }
            }
            catch (Exception) { }
            if (stream == port) IsConnected = false;
            lock (replies) Monitor.PulseAll(replies);
        }

        private void OnLine(string line)
        {
            if (line.StartsWith("+CMTI:"))
                Raise(() => OnNewMessage(int.Parse(Fields(line)[1])));
            else if (line.StartsWith("+CDS:"))
                Raise(() => OnDelivery(Fields(line)));
            else if (line.StartsWith("+CUSD:"))
                Raise(() => OnUSSD(Fields(line)));
            else
                lock (replies)
                {
                    replies.Add(line);
                    Monitor.PulseAll(replies);
                }
        }

        // Indications are handled off the reading thread, so their handlers may send commands.
        private static void Raise(Action action)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try { action(); }
                catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
            });
        }

        // +CMTI: <mem>,<index>; the reference number given is the message's place in Inbox().
        private void OnNewMessage(int index)
        {
            var inbox = Inbox();
            var message = inbox.Messages.First(m => m.Location == index);
            NewMessageReceived?.Invoke(this, new NewMessageReceivedEventArgs { Phone = message.Phone, TextMessage = message.Text, TimeStamp = message.TimeStamp, ReferenceNumber = inbox.Messages.IndexOf(message), SequenceNumber = 1, TotalParts = 1 });
            if (AutoDeleteNewMessage) message.Delete();
        }

        // +CDS: <fo>,<mr>,<ra>,<tora>,<scts>,<dt>,<st>; status 0 is "received by the phone".
        private void OnDelivery(List<string> f)
        {
            NewDeliveryReport?.Invoke(this, new NewDeliveryReportEventArgs { MessageReference = int.Parse(f[1]), Phone = Decode(f[2]), SentTimeStamp = TimeStamp(f[4]), DeliveryTimeStamp = TimeStamp(f[5]), SentTimeZone = TimeZone(f[4]), DeliveryTimeZone = TimeZone(f[5]), Status = int.Parse(f[6]) == 0 });
        }

        // +CUSD: <m>[,<str>,<dcs>]
        private void OnUSSD(List<string> f)
        {
            NewUSSDReceived?.Invoke(this, new NewUSSDReceivedEventArgs { Status = (USSDStatus)int.Parse(f[0]), Message = f.Count > 1 ? Decode(f[1]) : "" });
        }

        private static List<string> Fields(string line)
        {
            var fields = new List<string>();
            var field = new System.Text.StringBuilder();
            var quoted = false;
            foreach (var c in line.Substring(line.IndexOf(':') + 1).Trim())
                if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted) { fields.Add(field.ToString()); field.Clear(); }
                else field.Append(c);
            fields.Add(field.ToString());
            return fields;
        }

        private static DateTime TimeStamp(string scts) => DateTime.ParseExact(scts.Substring(0, 17), "yy/MM/dd,HH:mm:ss", CultureInfo.InvariantCulture);

        private static int TimeZone(string scts) => scts.Length > 17 ? int.Parse(scts.Substring(17), CultureInfo.InvariantCulture) : 0;

        private bool Unicode => Encoding == Encoding.Unicode;
        private string Encode(string text) => Unicode ? string.Concat(text.Select(c => ((int)c).ToString("X4"))) : text;
        private string Decode(string text) => Unicode ? new string(Enumerable.Range(0, text.Length / 4).Select(i => (char)Convert.ToInt32(text.Substring(i * 4, 4), 16)).ToArray()) : text;
    }
}
