// Test peer (not a test): a simulated Calbevan "Plus" scale (model 40, MDS20000, firmware 12) that connects from its own loopback
// address to the PC's listener, as the real LAN scale does, and speaks the SolriVel protocols: it answers the first protocol's
// ReadScaleVersionModel (how the PC finds its model) and the new protocol's commands the feature sends (clock, firmware,
// model, serial number, weight, products, sales).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Calbevan.Feature.Scale.Calbevan.Tests
{
    public sealed class SimulatedScale : IDisposable
    {
        public const byte Model = 40, Firmware = 12;

        public readonly string Address;
        /// <summary> The products the scale holds: memory → the _SetKala record (data bytes after the command) </summary>
        public readonly ConcurrentDictionary<int, byte[]> Products = new ConcurrentDictionary<int, byte[]>();
        /// <summary> Sales not yet taken by the PC, 20-byte records </summary>
        public readonly ConcurrentQueue<byte[]> Sales = new ConcurrentQueue<byte[]>();
        /// <summary> Every command the PC sent, in the order received ("old:45", "new:70" …) </summary>
        public readonly BlockingCollection<string> Commands = new BlockingCollection<string>();
        public volatile int Weight;
        /// <summary> The date and clock the PC set: year, month, day, hour, minute </summary>
        public int[] Clock;

        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly Thread reader;
        private List<byte[]> lastSales = new List<byte[]>();

        public SimulatedScale(string address, int port)
        {
            Address = address;
            // The host may not be listening yet, so connecting is retried for up to 60 s.
            var until = DateTime.Now.AddSeconds(60);
            while (true)
            {
                // Bound to Address so the listener sees the per-test loopback peer that the ARP
                // table maps to its MAC. A closed TcpClient cannot be reused, so each attempt
                // makes a new one.
                client = new TcpClient(new IPEndPoint(IPAddress.Parse(Address), 0));
                try
                {
                    client.Connect(IPAddress.Loopback, port);
                    break;
                }
                catch (SocketException)
                {
                    client.Close();
                    if (DateTime.Now > until)
                        throw;
                    Thread.Sleep(200);
                }
            }
            stream = client.GetStream();
            reader = new Thread(Read) { IsBackground = true };
            reader.Start();
        }

        public static byte Bsd(byte[] bytes, int from, int to)
        {
            byte b = 0;
            for (int i = from; i < to; i++)
                b = (byte)((b >> 1) + ((b & 1) << 7) + bytes[i]);
            return b;
        }

        /// <summary> A first-protocol packet: header block and the data in blocks of four, each closed by its CRC </summary>
        public static byte[] FirstProtocol(byte command, params byte[] data)
        {
            // A 5-byte header block plus 5 bytes for each started group of four data bytes: 0
            // bytes give 5, 3 give 10. packet[0] stays 0, which is how Read tells this protocol
            // from the new one.
            var packet = new byte[5 + (data.Length + 3) / 4 * 5];
            packet[2] = command;
            // The data count, not the packet size.
            packet[3] = (byte)data.Length;
            for (int i = 0; i < data.Length; i++)
                packet[5 + i / 4 * 5 + i % 4] = data[i];
            for (int block = 0; block < packet.Length; block += 5)
                packet[block + 4] = Bsd(packet, block, block + 4);
            return packet;
        }

        /// <summary> A new-protocol packet: code, BSD of the rest, length, command, data </summary>
        public static byte[] NewProtocol(byte code, byte command, params byte[] data)
        {
            var packet = new byte[4 + data.Length];
            packet[0] = code;
            // Counts the 4 header bytes too; a total over 255 does not fit the byte.
            packet[2] = (byte)packet.Length;
            packet[3] = command;
            data.CopyTo(packet, 4);
            // Computed last, over the length, command and data.
            packet[1] = Bsd(packet, 2, packet.Length);
            return packet;
        }

        /// <summary> A sale record: weighed (0) or counted (1), memory, time, Persian date, factor, unit price, grams or count </summary>
        public static byte[] Sale(byte type, short memory, DateTime time, int year, byte month, byte day, short factor, int unitPrice, int amount)
        {
            // 1 + 2 + 5 + 2 + 2 + 4 + 4 = 20 bytes, with the numbers in BitConverter's byte order.
            var record = new List<byte> { type };
            record.AddRange(BitConverter.GetBytes(memory));
            record.AddRange(new[] { (byte)time.Hour, (byte)time.Minute, (byte)time.Second, day, month });
            record.AddRange(BitConverter.GetBytes((short)year));
            record.AddRange(BitConverter.GetBytes(factor));
            record.AddRange(BitConverter.GetBytes(unitPrice));
            record.AddRange(BitConverter.GetBytes(amount));
            return record.ToArray();
        }

        public string Name(int memory) => Encoding.GetEncoding(1256).GetString(Products[memory], 3, 30).TrimEnd('\0');
        public int Price(int memory) => BitConverter.ToInt32(Products[memory], 48);
        /// <summary>
        /// 0xAA marks an active memory. Command 71 rewrites this byte, and an unknown memory reads
        /// back 0xFF.
        /// </summary>
        public bool Active(int memory) => Products[memory][2] == 0xAA;

        /// <summary> The next command the PC sent with this name, or null after the timeout </summary>
        public string WaitFor(string command, int timeoutMilliseconds = 30000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            // The remaining time is recomputed on each take, so skipped commands do not extend the
            // wait. They are consumed.
            while (Commands.TryTake(out var next, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds)))
                if (next == command)
                    return next;
            return null;
        }

        private void Read()
        {
            var received = new List<byte>();
            var chunk = new byte[1024];
            try
            {
                int count;
                while ((count = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    for (int i = 0; i < count; i++)
                        received.Add(chunk[i]);
                    // A leading 0 marks the first protocol, whose length needs the 5-byte header
                    // (count at index 3). The new protocol needs 3 bytes (length at index 2).
                    while (received.Count > 0 && received.Count >= (received[0] == 0 ? 5 : 3))
                    {
                        // E.g. a first-protocol count of 3 gives 5 + 1 × 5 = 10 bytes.
                        int length = received[0] == 0 ? 5 + (received[3] + 3) / 4 * 5 : received[2];
                        if (received.Count < length)
                            break;
                        var packet = received.GetRange(0, length).ToArray();
                        received.RemoveRange(0, length);
                        var answer = packet[0] == 0 ? AnswerFirstProtocol(packet) : AnswerNewProtocol(packet);
                        // Every packet is answered. Commands with nothing to return get the 0xAA
                        // acknowledgement.
                        stream.Write(answer, 0, answer.Length);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private byte[] AnswerFirstProtocol(byte[] packet)
        {
            Commands.Add("old:" + packet[2]);
            // Only 45 (ReadScaleVersionModel) gets a real answer: 46 with model, firmware, 5.
            return packet[2] == 45 ? FirstProtocol(46, Model, Firmware, 5) : FirstProtocol(0x55);
        }

        private byte[] AnswerNewProtocol(byte[] packet)
        {
            byte code = packet[0], command = packet[3];
            var data = new byte[packet.Length - 4];
            Array.Copy(packet, 4, data, 0, data.Length);
            Commands.Add("new:" + command);
            switch (command)
            {
                case 3: // _SetDateClock: day, month, year, mode, second, minute, hour
                    // Seconds and mode are not kept.
                    Clock = new int[] { BitConverter.ToInt16(data, 2), data[1], data[0], data[7], data[6] };
                    break;
                case 7:
                    return NewProtocol(code, command, BitConverter.GetBytes(Weight));
                case 12:
                    return NewProtocol(code, command, Firmware, 0);
                case 13:
                    return NewProtocol(code, command, Model, 0);
                case 15: // "123456-789" in the scale's digit codes, two blanks
                    return NewProtocol(code, command, 0x41, 0x3B, 0x6B, 0x4D, 0x6E, 0x7E, 0x08, 0x43, 0x7F, 0x6F, 0, 0);
                case 51:
                    Products.Clear();
                    break;
                case 59:
                    var memory = BitConverter.ToInt16(data, 0);
                    if (!Products.TryGetValue(memory, out var record))
                    {
                        // An unknown memory answers with a 92-byte record that holds only its
                        // number and a 0xFF status, so it reads as inactive.
                        record = new byte[92];
                        Array.Copy(data, record, 2);
                        record[2] = 0xFF;
                    }
                    return NewProtocol(code, command, record);
                case 70:
                    // Stores the received array itself, which command 71 later changes in place.
                    Products[BitConverter.ToInt16(data, 0)] = data;
                    break;
                case 71:
                    if (Products.TryGetValue(BitConverter.ToInt16(data, 0), out var product))
                        product[2] = data[2];
                    break;
                case 100: // _SendFactorItems: count, active (170: the last ones again)
                    // 170 resends the previous batch without dequeuing, so an answer the PC lost
                    // can be asked for again.
                    if (data[1] != 170)
                    {
                        lastSales = new List<byte[]>();
                        while (lastSales.Count < data[0] && Sales.TryDequeue(out var sale))
                            lastSales.Add(sale);
                    }
                    // A count byte, then that many 20-byte records.
                    var items = new List<byte> { (byte)lastSales.Count };
                    lastSales.ForEach(items.AddRange);
                    return NewProtocol(code, command, items.ToArray());
            }
            return NewProtocol(code, command, 0xAA);
        }

        public void Dispose()
        {
            // Closing makes the blocked Read end with IOException or ObjectDisposedException. The
            // join is bounded at 5 s.
            client.Close();
            reader.Join(5000);
        }
    }
}
