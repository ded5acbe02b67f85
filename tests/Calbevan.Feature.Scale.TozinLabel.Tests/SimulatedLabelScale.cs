/*
 * Simulates a label scale over TCP: a background thread accepts connections and gives each its own
 * thread, which decodes UTF-8 text into lines, splits them on tabs and hands them to Handle.
 * Handle records every line in Received, answers UPL requests through Upload and stores downloaded
 * rows in the public tables, which tests fill beforehand (AddPlu, AddInvoice) and inspect
 * afterwards. The tables, the client list and Open are touched under one lock, which WaitFor also
 * takes, so a test's condition never sees a half-applied line. Dispose stops the listener and
 * closes every accepted client, which ends all threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Calbevan.Feature.Scale.TozinLabel.Tests
{
    /// <summary>
    /// A simulated CyveVel label scale on 127.0.0.1: answers the tab-text protocol the way ScaleConnector reads it
    /// (UPL INF/TIM/PLU/SCP/REP) and keeps what is downloaded (DWL PLU/SCP/TMT/TMS/TIM, CLR PLU/REP).
    /// "CLR PLU 0" clears the whole table, as 028 uses it.
    /// </summary>
    public sealed class SimulatedLabelScale : IDisposable
    {
        private readonly TcpListener listener;
        /// <summary>
        /// Guards the tables, invoiceText, clients and Open across the accept, serve and test
        /// threads.
        /// </summary>
        private readonly object sync = new object();
        private readonly List<TcpClient> clients = new List<TcpClient>();
        /// <summary>
        /// Set by Dispose and read by the accept thread without the lock, hence volatile.
        /// </summary>
        private volatile bool stopped;

        /// <summary>
        /// Keyed by PLU number; each array holds a row's fields without the leading "PLU" tag, and
        /// the sorted order makes uploads list PLUs by ascending number.
        /// </summary>
        public readonly SortedDictionary<int, string[]> Plus = new SortedDictionary<int, string[]>();
        public readonly Dictionary<string, int> HotKeys = new Dictionary<string, int>();
        /// <summary>
        /// {fid, sid} pairs in the order added; a REP upload sends only the first pair's text, and
        /// CLR REP removes pairs by fid.
        /// </summary>
        public readonly List<int[]> Invoices = new List<int[]>();
        private readonly Dictionary<int, string> invoiceText = new Dictionary<int, string>();
        /// <summary>
        /// Each nonblank received line with its fields joined by spaces.
        /// </summary>
        public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();
        public string Mac = "00-1A-2B-3C-4D-5E", StoreName = "Shop", DeviceName = "Scale", Version = "LS2V3.05";
        /// <summary>
        /// Open counts connections currently being served: up on accept, down when Serve ends.
        /// </summary>
        public int DeviceNumber = 1, Open;
        public DateTime Clock = new DateTime(2020, 1, 1);
        /// <summary>
        /// When not null, sent verbatim as the whole PLU upload, header and trailer included.
        /// </summary>
        public string PluReply;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>
        /// A new listener is made on each attempt; once the 90 s deadline passes, the exception
        /// filter is false and the SocketException propagates.
        /// </summary>
        public SimulatedLabelScale(int port)
        {
            // The engine dials a fixed port: wait while another test run holds it.
            var deadline = DateTime.Now.AddSeconds(90);
            while (true)
            {
                listener = new TcpListener(IPAddress.Loopback, port);
                try { listener.Start(); break; }
                catch (SocketException) when (DateTime.Now < deadline) { Thread.Sleep(500); }
            }
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Ends each line with CRLF, e.g. Lines("a", "b") gives "a\r\nb\r\n".
        /// </summary>
        public static string Lines(params string[] lines) => string.Concat(lines.Select(l => l + "\r\n"));

        public void AddPlu(int no, string code, string barcode, int unit, int price, string name)
        {
            // 65 fields default to "0", enough for the highest index UploadLine reads (59); fields
            // 15 to 21 are left empty.
            var f = Enumerable.Repeat("0", 65).ToArray();
            f[0] = no.ToString(); f[1] = code; f[2] = barcode; f[3] = unit.ToString(); f[4] = price.ToString(); f[14] = name;
            for (var i = 15; i < 22; i++) f[i] = "";
            lock (sync) Plus[no] = f;
        }

        /// <summary>One receipt: REE header then one RES line per item {plu, amount in grams, unit price}.</summary>
        public void AddInvoice(int fid, int sid, DateTime time, params int[][] items)
        {
            // The year has two digits; fid and sid follow the time, then a fixed 3.
            var text = $"REE\t{time:yy}\t{time.Month}\t{time.Day}\t{time.Hour}\t{time.Minute}\t{time.Second}\t{fid}\t{sid}\t3\t\r\n";
            var sub = 0;
            foreach (var i in items)
            {
                // The product is computed as long so grams times price cannot overflow int, and
                // integer division truncates: 750 * 12345 / 1000 = 9258.
                var total = (long)i[1] * i[2] / 1000;
                // Numbers are written as "value,decimals": the amount with ",3", so 750 reads as
                // 0.750, and totals and prices with ",0".
                text += $"RES\t{++sub}\t{total},0\t{i[0]}\t0\t1\t0,0\t{i[1]},3\t4\t0\t0,0\t\t\t\t\t{i[2]},0\t0\tPLU{i[0]}\t\r\n";
            }
            lock (sync) { Invoices.Add(new[] { fid, sid }); invoiceText[fid] = text; }
        }

        /// <summary>
        /// Polls every 50 ms under the lock and checks once more after the deadline, so a condition
        /// met at the last moment still counts.
        /// </summary>
        public bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < deadline)
            {
                lock (sync) if (condition()) return true;
                Thread.Sleep(50);
            }
            lock (sync) return condition();
        }

        private void Accept()
        {
            while (!stopped)
            {
                TcpClient client;
                // Dispose's listener.Stop makes this call throw, which ends the thread.
                try { client = listener.AcceptTcpClient(); }
                catch { return; }
                // Clients are kept so Dispose can close them and unblock their reads.
                lock (sync) { clients.Add(client); Open++; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            // A Decoder keeps state between reads, so a UTF-8 character split across two reads
            // still decodes correctly.
            var decoder = Encoding.UTF8.GetDecoder();
            var buffer = new byte[65536];
            var chars = new char[65536];
            var pending = new StringBuilder();
            string block = null;
            try
            {
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(chars, 0, decoder.GetChars(buffer, 0, n, chars, 0));
                    int end;
                    // Only complete lines are handled; a partial line stays in pending until its
                    // '\n' arrives, and TrimEnd removes the CR of CRLF endings.
                    while ((end = pending.ToString().IndexOf('\n')) >= 0)
                    {
                        var line = pending.ToString(0, end).TrimEnd('\r');
                        pending.Remove(0, end + 1);
                        // block is per connection: the table named by the last DWL on this
                        // connection, or null after END.
                        var reply = Handle(line.Split('\t'), ref block);
                        if (reply != null)
                        {
                            var bytes = Encoding.UTF8.GetBytes(reply);
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
            }
            catch
            {
            }
            client.Close();
            // Reached on a closed stream or any I/O error, since the catch swallows them.
            lock (sync) Open--;
        }

        private string Handle(string[] f, ref string block)
        {
            // Blank lines, such as the gap before a DWL header, are neither recorded nor answered.
            if (f[0].Length == 0) return null;
            Received.Enqueue(string.Join(" ", f).Trim());
            lock (sync)
            {
                switch (f[0])
                {
                    case "UPL": return Upload(f[1]);
                    // DWL and END only set or clear the current block; PLU, SCP and TIM rows below
                    // count only inside their own block, while TMT and TMS rows count anywhere.
                    case "DWL": block = f[1]; return null;
                    case "END": block = null; return null;
                    case "CLR":
                        // "CLR PLU 0" empties the table, any other number removes that PLU, and
                        // "CLR REP n" removes invoice n from both lists.
                        if (f[1] == "PLU" && f[2] == "0") Plus.Clear();
                        else if (f[1] == "PLU") Plus.Remove(int.Parse(f[2]));
                        else if (f[1] == "REP") { Invoices.RemoveAll(i => i[0] == int.Parse(f[2])); invoiceText.Remove(int.Parse(f[2])); }
                        return null;
                }
                // f[1] is the PLU number and becomes index 0 of the stored row, matching AddPlu's
                // layout.
                if (f[0] == "PLU" && block == "PLU") Plus[int.Parse(f[1])] = f.Skip(1).ToArray();
                // Two key fields are joined with '/' so one string keys the hot key; Upload splits
                // them again.
                if (f[0] == "SCP" && block == "SCP") HotKeys[f[1] + "/" + f[2]] = int.Parse(f[3]);
                if (f[0] == "TMT" && f[1] == "0") StoreName = f[2];
                if (f[0] == "TMT" && f[1] == "1") DeviceName = f[2];
                if (f[0] == "TMS" && f[1] == "40") DeviceNumber = int.Parse(f[2]);
                if (f[0] == "TIM" && block == "TIM")
                    Clock = new DateTime(2000 + int.Parse(f[1]), int.Parse(f[2]), int.Parse(f[3]), int.Parse(f[4]), int.Parse(f[5]), int.Parse(f[6]));
                return null;
            }
        }

        private string Upload(string table)
        {
            // Every reply is a DWL header starting with CRLF, the rows, then an END line naming
            // the same table.
            var head = "\r\nDWL\t" + table + "\t\r\n";
            var tail = "END\t" + table + "\t\r\n";
            switch (table)
            {
                case "INF":
                    return head + Lines($"INM\t{Mac}\t", $"INF\t{StoreName}\t{DeviceName}\t{DeviceNumber}\t{Version}\t") + tail;
                case "TIM":
                    return head + Lines($"TIM\t{Clock:yy}\t{Clock.Month}\t{Clock.Day}\t{Clock.Hour}\t{Clock.Minute}\t{Clock.Second}\t") + tail;
                case "REP":
                    // Only the first stored invoice is sent; with none, the block is empty.
                    return head + (Invoices.Count > 0 ? invoiceText[Invoices[0][0]] : "") + tail;
                case "SCP":
                    return head + string.Concat(HotKeys.Select(k => $"SCP\t{k.Key.Replace('/', '\t')}\t{k.Value}\t\r\n")) + tail;
                case "PLU":
                    return PluReply ?? head + string.Concat(Plus.Values.Select(UploadLine)) + tail;
            }
            // An unknown table gets an empty block.
            return head + tail;
        }

        // The upload line has the download's fields without three of its unused ones (as GetPLU reads it); prices as "value,decimals".
        private static string UploadLine(string[] d)
        {
            // 67 upload fields: the first 26 copy the row, four later fields are taken from
            // shifted positions, and the rest stay "0".
            var u = Enumerable.Repeat("0", 67).ToArray();
            Array.Copy(d, u, 26);
            u[4] = d[4] + ",0";
            u[5] = d[5] + ",0";
            // A decimal string moves its point into the decimals count: "12.50" has 2 digits after
            // index 2 in length 5, giving "1250,2"; "7" gives "7,0".
            u[6] = d[6].Contains(".") ? d[6].Replace(".", "") + "," + (d[6].Length - d[6].IndexOf('.') - 1) : d[6] + ",0";
            u[26] = d[27];
            u[31] = d[33];
            u[56] = d[58];
            u[57] = d[59];
            return "PLU\t" + string.Join("\t", u) + "\t\r\n";
        }

        public void Dispose()
        {
            // stopped is set before Stop so the accept loop exits; closing the clients ends their
            // reads and so their Serve threads.
            stopped = true;
            listener.Stop();
            lock (sync) foreach (var c in clients) c.Close();
        }
    }
}
