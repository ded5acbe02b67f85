/*
 * Runs a simulated GSM modem on a raw pseudo-terminal. A background thread reads bytes, splits
 * them into CR-ended commands, or Ctrl-Z-ended message text after AT+CMGS, and answers through
 * Send. Sent, Inbox and UssdReplies are shared between that thread and the test. Receive and
 * Deliver write unsolicited lines from the test's thread, and Write serializes all output with a
 * lock. Once AT+CSCS="UCS2" is seen, numbers and texts on the wire are 4-hex-digit UCS2, so Encode
 * and Decode apply to every quoted field after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Calbevan.Feature.Communication.Gsm.Tests
{
    /// <summary>
    /// A simulated GSM modem on a pseudo-terminal (PortName is its /dev/pts/N side). It answers the text-mode AT commands
    /// of 3GPP TS 27.005/27.007, keeps a SIM inbox, the sent messages with their references and a table of USSD replies,
    /// and raises +CMTI (new message) and +CDS (delivery report) when the test says so.
    /// </summary>
    public sealed class ModemOnPty : IDisposable
    {
        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc")] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] private static extern int poll(long[] fds, int count, int timeout);
        [DllImport("libc")] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int close(int fd);

        /// <summary>
        /// This one timestamp goes into every +CMGL listing and both times of each +CDS report.
        /// </summary>
        public const string Time = "24/03/20,10:15:00+14";
        public string PortName { get; }
        public string Smsc = "+989350001500";
        /// <summary>
        /// Each entry is the reference the modem answered with, the decoded recipient and the
        /// decoded text, in the order the texts were sent.
        /// </summary>
        public readonly List<Tuple<int, string, string>> Sent = new List<Tuple<int, string, string>>();
        /// <summary>
        /// Keyed by SIM index. The sorted order makes AT+CMGL list messages by ascending index,
        /// which sets the order the feature numbers them in.
        /// </summary>
        public readonly SortedDictionary<int, Tuple<string, string>> Inbox = new SortedDictionary<int, Tuple<string, string>>();
        /// <summary>
        /// Keyed by the decoded USSD code from AT+CUSD. A code that is not in the table gets OK but
        /// no +CUSD reply.
        /// </summary>
        public readonly Dictionary<string, string> UssdReplies = new Dictionary<string, string>();

        private readonly int fd;
        private readonly Thread reader;
        private volatile bool closed;
        /// <summary>
        /// Set by AT+CSCS="UCS2" only. No shown command clears it, so it holds for the life of this
        /// modem.
        /// </summary>
        private bool ucs2;
        /// <summary>
        /// Non-null while message text is being typed after AT+CMGS. It changes how Read treats CR
        /// and Ctrl-Z.
        /// </summary>
        private string recipient;

        public ModemOnPty()
        {
            fd = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
            if (fd < 0 || grantpt(fd) != 0 || unlockpt(fd) != 0) throw new InvalidOperationException("no pseudo-terminal");
            // The 256-byte buffer is taken to be large enough for the platform's termios. Raw mode
            // keeps the terminal from echoing commands or changing line endings, so the feature
            // reads exactly what Send writes.
            var termios = new byte[256];
            tcgetattr(fd, termios);
            cfmakeraw(termios);
            tcsetattr(fd, 0, termios);
            PortName = Marshal.PtrToStringAnsi(ptsname(fd));
            reader = new Thread(Read) { IsBackground = true };
            reader.Start();
        }

        /// <summary>A message reaches the SIM: it is stored at the first free place and announced with +CMTI.</summary>
        public int Receive(string phone, string text)
        {
            int index;
            lock (Inbox)
            {
                // Takes the lowest free index from 1 to 100. With 1 and 2 taken it picks 3. When
                // all 100 are taken, First throws InvalidOperationException.
                index = Enumerable.Range(1, 100).First(i => !Inbox.ContainsKey(i));
                Inbox[index] = Tuple.Create(phone, text);
            }
            Send($"+CMTI: \"SM\",{index}");
            return index;
        }

        /// <summary>The network reports the delivery of a sent message (status 0 = delivered).</summary>
        public void Deliver(int reference, int status)
        {
            // First throws if no sent message has that reference, so Deliver must follow a send
            // that got this reference.
            var phone = Sent.First(s => s.Item1 == reference).Item2;
            Send($"+CDS: 6,{reference},\"{Encode(phone)}\",145,\"{Time}\",\"{Time}\",{status}");
        }

        private void Handle(string command)
        {
            // This is checked before the reply, so the OK for this command and every later field
            // already use UCS2.
            if (command == "AT+CSCS=\"UCS2\"") ucs2 = true;
            // AT+CMGS gets only the "> " prompt and no OK. The +CMGS reply comes from Text once
            // Ctrl-Z ends the message.
            if (command.StartsWith("AT+CMGS="))
            {
                recipient = Decode(Quoted(command)[0]);
                Write("\r\n> ");
                return;
            }
            var reply = new List<string>();
            if (command == "AT+CGMI") reply.Add("PTY");
            else if (command == "AT+CGMM") reply.Add("GSM modem on a pseudo-terminal");
            else if (command == "AT+CSCA?") reply.Add($"+CSCA: \"{Encode(Smsc)}\",145");
            else if (command == "AT+CMGL=\"ALL\"")
                lock (Inbox)
                    foreach (var m in Inbox)
                    {
                        reply.Add($"+CMGL: {m.Key},\"REC READ\",\"{Encode(m.Value.Item1)}\",\"\",\"{Time}\"");
                        reply.Add(Encode(m.Value.Item2));
                    }
            else if (command == "AT+CMGD=1,4") lock (Inbox) Inbox.Clear();
            else if (command.StartsWith("AT+CMGD="))
            {
                lock (Inbox)
                    if (!Inbox.Remove(int.Parse(command.Substring(8)))) reply.Add("+CMS ERROR: 321");
            }
            else if (!(command == "ATE0" || command.StartsWith("AT+CMGF=") || command.StartsWith("AT+CSCS=") || command.StartsWith("AT+CSMP=") || command.StartsWith("AT+CNMI=") || command.StartsWith("AT+CUSD=")))
                reply.Add("ERROR");
            // OK is added to any reply that has no ERROR line, including plain set-up commands
            // that produce no other line.
            if (!reply.Any(r => r.Contains("ERROR"))) reply.Add("OK");
            Send(reply.ToArray());

            string answer;
            // The +CUSD line is sent after the command's OK, as a separate unsolicited reply, and
            // only if the decoded code has an entry.
            if (command.StartsWith("AT+CUSD=") && UssdReplies.TryGetValue(Decode(Quoted(command)[0]), out answer))
                Send($"+CUSD: 0,\"{Encode(answer)}\",72");
        }

        private void Text(string text)
        {
            int reference;
            lock (Sent)
            {
                // References count from 1 by position, so the third message sent gets reference 3.
                reference = Sent.Count + 1;
                Sent.Add(Tuple.Create(reference, recipient, Decode(text)));
            }
            Send($"+CMGS: {reference}", "OK");
        }

        private void Read()
        {
            var buffer = new byte[512];
            var line = new StringBuilder();
            var pollfd = new[] { (long)fd | (1L << 32) }; // struct pollfd { int fd; short events = POLLIN; short revents; }
            while (!closed)
            {
                // The 100 ms poll timeout lets the loop notice closed soon after Dispose sets it,
                // even with no input.
                if (poll(pollfd, 1, 100) <= 0) continue;
                var count = (int)read(fd, buffer, (IntPtr)buffer.Length);
                if (count <= 0) { Thread.Sleep(50); continue; }
                foreach (var c in Encoding.ASCII.GetString(buffer, 0, count))
                {
                    // During text entry CR is not a terminator and is kept in the text. Only
                    // Ctrl-Z ends it and clears recipient. LF is dropped in both modes.
                    if (c == '\x1a' && recipient != null) { Text(line.ToString()); recipient = null; line.Clear(); }
                    else if (c == '\r' && recipient == null) { if (line.Length > 0) Handle(line.ToString()); line.Clear(); }
                    else if (c != '\n') line.Append(c);
                }
            }
        }

        private void Send(params string[] lines)
        {
            Write(string.Concat(lines.Select(l => "\r\n" + l + "\r\n")));
        }

        private void Write(string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            // The reader thread and test calls such as Receive and Deliver both write, so the lock
            // keeps one reply's lines from mixing with another's.
            lock (reader) write(fd, bytes, (IntPtr)bytes.Length);
        }

        private static string[] Quoted(string command)
        {
            // Splitting on quotes puts the quoted contents at odd positions. AT+CMGS="X" splits
            // into "AT+CMGS=", "X" and "", which gives just X.
            return command.Split('"').Where((part, i) => i % 2 == 1).ToArray();
        }

        private string Encode(string text)
        {
            // In UCS2 mode each character becomes four hex digits, so 'A' (0x41) is written as
            // 0041.
            return ucs2 ? string.Concat(text.Select(c => ((int)c).ToString("X4"))) : text;
        }

        private string Decode(string text)
        {
            // Reads four hex digits per character. Trailing digits short of a full group of four
            // are ignored.
            return ucs2 ? new string(Enumerable.Range(0, text.Length / 4).Select(i => (char)Convert.ToInt32(text.Substring(i * 4, 4), 16)).ToArray()) : text;
        }

        /// <summary>Unplugs the modem: reads on the port side fail (EIO).</summary>
        public void Dispose()
        {
            if (closed) return;
            closed = true;
            // The reader stops within about one poll timeout, and it is joined before the
            // descriptor is closed so it does not read from a closed descriptor.
            reader.Join(2000);
            close(fd);
        }
    }
}
