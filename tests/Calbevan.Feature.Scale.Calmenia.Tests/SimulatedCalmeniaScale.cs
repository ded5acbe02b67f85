// Simulated Calmenia scale the tests talk to. It speaks the text protocol "@S<name>,I<command>,A<argument>,D<data>,$"
// and answers in the reply formats that 008 ThreadPoolTCPServerAndSerial.cs reads. As a network scale it connects to the
// PC's listener (127.0.0.1:8080) from its own loopback address; as a serial scale it talks on one end of a pty pair.
// It keeps its products, clock, weight and invoices (unread until acknowledged with I204).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Calbevan.Feature.Scale.Calmenia.Tests
{
    /// <summary>
    /// A test double for a scale. The constructor starts a reader thread, and that thread parses
    /// each '$'-ended frame, records it in Requests and writes back a reply. Tests set Products,
    /// Invoices, Display and Clock to shape the replies. They can set Override to change or
    /// suppress a reply, and they call WaitForRequest to see what the PC sent.
    /// </summary>
    public sealed class SimulatedCalmeniaScale : IDisposable
    {
        /// <summary>
        /// One encoding is used both to decode incoming bytes in Run and to encode replies in
        /// Answer, so stored product text goes back out in the encoding it came in.
        /// </summary>
        private static readonly Encoding Text = Encoding.GetEncoding(1256);
        private readonly Stream stream;
        private readonly TcpClient tcp;

        /// <summary> memory number → "[price][name][type][code][barcode]" </summary>
        public readonly SortedDictionary<int, string> Products = new SortedDictionary<int, string>();
        /// <summary>
        /// I200 looks up an invoice by memory, I206 returns the first one not yet read, and I204
        /// sets Read on every invoice with that memory.
        /// </summary>
        public readonly List<Invoice> Invoices = new List<Invoice>();
        /// <summary>
        /// Sent verbatim as the D field of the I100 reply.
        /// </summary>
        public string Display = "[1.250][120000][150000]";
        /// <summary>
        /// Reported by I101 and I99 as yy/MM/dd HH:mm:ss; I99 replaces it with seconds set to 0.
        /// </summary>
        public DateTime Clock = new DateTime(2026, 1, 2, 3, 4, 0);
        /// <summary> Every request the scale received, in order </summary>
        public readonly BlockingCollection<string> Requests = new BlockingCollection<string>();
        /// <summary> (command, argument) → the reply to send instead ("" = stay silent), or null to answer as the scale does </summary>
        public Func<string, string, string> Override;

        public class Invoice
        {
            public int Memory;
            public string Data;
            public bool Read;
        }

        /// <summary>
        /// Binding the local end to localAddress with port 0 lets the OS pick the port, so the PC
        /// side sees the connection come from that address.
        /// </summary>
        public static SimulatedCalmeniaScale ConnectTo(int port, string localAddress)
        {
            var tcp = new TcpClient(new IPEndPoint(IPAddress.Parse(localAddress), 0));
            tcp.Connect(IPAddress.Loopback, port);
            return new SimulatedCalmeniaScale(tcp.GetStream(), tcp);
        }

        public SimulatedCalmeniaScale(Stream stream, TcpClient tcp = null)
        {
            this.stream = stream;
            this.tcp = tcp;
            new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Text is collected in pending because a read can hold part of a frame or several frames.
        /// Text after the last '$' waits for the next read. Example: "A@S1,I100,A0,$" gives the
        /// frame "A@S1,I100,A0,", and the probe byte before '@' is dropped.
        /// </summary>
        private void Run()
        {
            var buffer = new byte[1024];
            var pending = "";
            try
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending += Text.GetString(buffer, 0, read);
                    int end;
                    while ((end = pending.IndexOf('$')) >= 0)
                    {
                        var frame = pending.Substring(0, end);
                        pending = pending.Substring(end + 1);
                        var start = frame.IndexOf('@'); // the PC's liveness probe "A" comes between frames
                        if (start >= 0)
                            Answer(frame.Substring(start));
                    }
                }
            }
            catch (Exception) when (disposed)
            {
            }
        }

        private void Answer(string frame)
        {
            Requests.Add(frame + "$");
            var fields = frame.Substring(1).Split(',');
            var name = fields.First(f => f.StartsWith("S")).Substring(1);
            var command = fields.First(f => f.StartsWith("I")).Substring(1);
            var argument = fields.FirstOrDefault(f => f.StartsWith("A"))?.Substring(1) ?? "0";
            var data = frame.Substring(frame.IndexOf(",D") + 2);
            var reply = Override?.Invoke(command, argument) ?? Reply(name, command, argument, data.TrimEnd(','));
            if (reply == "")
                return;
            Thread.Sleep(20); // a scale answers after the PC has started to wait
            var bytes = Text.GetBytes(reply);
            lock (stream)
            {
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
            }
        }

        /// <summary>
        /// If the argument does not parse, memory stays 0. Command 8 stays silent for an unknown
        /// memory, and I200 and I206 stay silent when no invoice matches.
        /// </summary>
        private string Reply(string name, string command, string argument, string data)
        {
            var head = $"@S{name},I{command},";
            int memory;
            int.TryParse(argument, out memory);
            // Products is locked for the whole switch, so a test that locks it before reading sees
            // no half-applied command.
            lock (Products)
                switch (command)
                {
                    case "7":
                        Products[memory] = data;
                        break;
                    case "8":
                        return Products.ContainsKey(memory) ? $"{head}A{memory},D{Products[memory]},$" : "";
                    case "9":
                        // The D field is the count. Example: products 3, 5 and 9 with A4,D2 reply
                        // "[5]…[9]…". Data that is not a number makes int.Parse throw.
                        var slice = Products.Where(p => p.Key >= memory).Take(int.Parse(data));
                        return $"{head}A{memory},D{string.Concat(slice.Select(p => $"[{p.Key}]{p.Value}"))},$";
                    case "10":
                        Products.Remove(memory);
                        return $"{head}A{memory},D0,$";
                    case "11":
                        // The search for a free memory starts at 1 or higher. Example: with
                        // memories 1, 2 and 4 and A0, the reply is A3.
                        var blank = Math.Max(1, memory);
                        while (Products.ContainsKey(blank))
                            blank++;
                        return $"{head}A{blank},D0,$";
                    case "12":
                        Products.Clear();
                        break;
                    case "99":
                        // The data is split into year, month, day, hour and minute at '/', '_' and
                        // ':'.
                        var parts = data.Split('/', '_', ':').Select(int.Parse).ToArray();
                        Clock = new DateTime(parts[0], parts[1], parts[2], parts[3], parts[4], 0);
                        return $"{head}A0,D{Clock.ToString("yy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)},$";
                    case "100":
                        return $"{head}A0,D{Display},$";
                    case "101":
                        return $"{head}A0,D{Clock.ToString("yy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)},$";
                    case "200":
                        var invoice = Invoices.FirstOrDefault(i => i.Memory == memory);
                        return invoice == null ? "" : $"{head}A{invoice.Memory},D{invoice.Data},$";
                    case "206":
                        var unread = Invoices.FirstOrDefault(i => !i.Read);
                        return unread == null ? "" : $"{head}A{unread.Memory},D{unread.Data},$";
                    case "204":
                        Invoices.Where(i => i.Memory == memory).ToList().ForEach(i => i.Read = true);
                        break;
                }
            // Commands 7, 12 and 204, and any unknown command, echo the argument text as sent with
            // D0.
            return $"{head}A{argument},D0,$";
        }

        /// <summary> The next request with this command (e.g. "I204"), or null after the timeout </summary>
        public string WaitForRequest(string command, int timeoutMilliseconds = 20000)
        {
            // Each request taken here is removed, including ones that don't match, and the time
            // left is recomputed on every pass. The command must carry its letter: "I204" matches
            // ",I204," in "@S1,I204,A5,D0,$".
            var until = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            while (Requests.TryTake(out var next, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds)))
                if (next.Contains("," + command + ","))
                    return next;
            return null;
        }

        /// <summary>
        /// Set before the connection closes, so the exception filter in Run treats the resulting
        /// read failure as the end of the thread.
        /// </summary>
        private bool disposed;

        public void Dispose()
        {
            disposed = true;
            tcp?.Close();
            stream.Dispose();
        }
    }
}
