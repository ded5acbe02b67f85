// The core of the SolriVel scale driver, which the first commit lacks (its other partial files use it): the driver's state,
// the command table of the first protocol, the framing of both protocols, the serial/TCP transport, the receive thread
// with the reply decoder, and the members NewSolriVel (046) and the Calbevan scale feature (026) call. Written from those
// callers, the other partial files and their comments.
//
// First protocol: blocks of five bytes, four data bytes and their CRC. A packet is a header block [0, 0, command, number of
// data bytes, CRC] and one block per four data bytes; the scale answers with 0xAA (done), 0x55 (busy) or the command's
// value packet (commands[].ackNo), big-endian numbers.
// New protocol (the 20000 series and the "Plus" scales): [code, BSD, length, command, data…], code = UniqueCodePC (never 0,
// which starts a first-protocol packet), BSD = the rotate-and-add checksum of bytes 2…, little-endian numbers; the scale
// answers with the same command number: one status byte (0xAA done, 0x55 busy, else refused) or the command's data.
// Sales: a record of 20 bytes (type 0 weighed / 1 counted, memory, hour, minute, second, day, month, year, factor number,
// unit price, weight in grams or count) in a first-protocol 0x14 packet each, closed by 0xAA, or all in the new protocol's
// answer to _SendFactorItems (command 100, data [count, records…]); SalesArray gets ten values per sale for NewSolriVel.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SolriVel
{
    public partial class SolriVel
    {
        /// <summary>
        /// One row of the first-protocol command table, indexed by command number: the data bytes
        /// the command carries, its whole packet length, the command number that answers it, the
        /// answer's data and packet lengths, and an extra wait added to the answer timeout.
        /// </summary>
        private class Command
        {
            /// <summary>
            /// packLen counts the five-byte header block plus one five-byte block per four data
            /// bytes; ackLen is worked out from ackPackLen in FillCommand rather than set on its
            /// own.
            /// </summary>
            public byte commandNo, commandLen, packLen, ackNo, ackLen, ackPackLen;
            public int specialDelay;
        }

        /// <summary>
        /// Milliseconds WaitForResponse waits for an answer, before SpecialDelay is added to it.
        /// </summary>
        private const int ResponseTimeout = 3000;
        /// <summary>
        /// These three texts are what Answer receives for a done, busy or refused status; Status
        /// chooses among them.
        /// </summary>
        private const string AnswerDone = "دستور به درستی اجرا شد";
        private const string AnswerBusy = "ترازو مشغول است";
        private const string AnswerRefused = "مقدار ارسالی نامعتبر است";

        #region state
        public TcpClient tcpClient;
        public NetworkStream netWorkStream;
        public string addressIP = "", addressIPport = "", CommPort = "";
        public string ModelName = "", Version = "", ShopName = "", SerialNumber = "", ErrComment = "";
        public int Version1, Version2, MemoryCapacity, databaseID, SaleNumber;
        public bool isActive, isAvailable, isActiveIPport, isPortOpen, started, FindIPsState;
        public bool isNewProtocol, NewVersion, BeforeStatus, IsProcesssedSale, AppendKalaBusy, GreenStatus;
        /// <summary>
        /// WaitingAck, SAnswered and STimedOut link the sender and the receive thread: sendTOcom
        /// sets WaitingAck, HandlePacket sets SAnswered, and WaitForResponse sets STimedOut when it
        /// gives up.
        /// </summary>
        public bool WaitingAck, SAnswered, STimedOut, ActivationBusy, isBoot, isCommand;
        public short receiveCommandNumber;
        public DateTime lastOnlineCheck;
        public List<object> Answer, SalesArray;

        private SerialPort serialPort;
        private Thread threadCheckScaleAvailibility, threadListenForPackets;
        private System.ComponentModel.Container components1;
        private string ConnectionType, ErrDetail = "", lockCodeProducted = "";
        private int BaudRate, AnswerSerialNumber, ActivateWithoutSaleNumber, LogSerialNumbe;
        private bool NetWork, isNetWork, IPhandlerBusy, WrongAck, InputBusy, SBusy, SValid, OCXBusy;
        private bool protectState, flagWriteDateForScale, terminateCommand, sentNewFrame, receivedSalePacket;
        private byte ErrValue, CurrentCommand, CurrentCommandLen, CurrentAckNo, CurrentAckLen, Model, VersionBord;
        private ushort SpecialDelay;
        /// <summary>
        /// Every new-protocol frame built here starts with UniqueCodePC; because it is not 0,
        /// TakePacket and HandlePacket can tell such a frame from a first-protocol packet, whose
        /// first byte is 0.
        /// </summary>
        private readonly byte UniqueCodePC = 0x01, UniqueCodeServer = 0x02;
        private readonly string PreBar = "MSN";
        /// <summary>
        /// pendingSales collects first-protocol 0x14 sale records until the closing 0xAA arrives;
        /// salesWaiting holds whole batches while SalesArray still holds a batch the caller has not
        /// taken.
        /// </summary>
        private readonly List<object> pendingSales = new List<object>();
        private readonly Queue<List<object>> salesWaiting = new Queue<List<object>>();
        /// <summary>
        /// 256 entries, so any command byte can index the table without a range check.
        /// </summary>
        private readonly Command[] commands = new Command[256], commandsFor20000 = new Command[256];
        /// <summary>
        /// ShopDirTable maps a Windows-1256 byte to the scale's character index; Scale2ShopDir maps
        /// the other way.
        /// </summary>
        private readonly byte[] KeyArray = new byte[48], ShopDirTable = new byte[256], Scale2ShopDir = new byte[256], codelist = new byte[256];
        private readonly string[] _Words = new string[50], _TrueWords = new string[50];
        #endregion

        #region command table, character tables
        /// <summary> The first protocol's commands: data bytes, answer, answer length </summary>
        private void FillCommand()
        {
            // Every entry first gets a default: its own number, a bare five-byte header, answer
            // 0xAA with the plain acknowledgement length, and a 100 ms delay. The calls below then
            // override the commands that carry data or expect a value packet.
            for (int i = 0; i < commands.Length; i++)
                commands[i] = new Command { commandNo = (byte)i, packLen = 5, ackNo = 0xAA, ackPackLen = (byte)NewProtocolCommandLenght._PCCmd_Ack_len, specialDelay = 100 };
            // Arguments are the command, its data bytes, its answer command and its answer packet
            // length. For example, command 2 sends no data and expects packet 3 back.
            FillCommand(2, 0, 3, NewProtocolCommandLenght._PCCmd_ReadLockTimer_Ack_len);
            FillCommand(4, 6, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(5, 0, 6, NewProtocolCommandLenght._PCCmd_ReadLockTimerPass_Ack_len);
            FillCommand(7, 96, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(8, 0, 9, NewProtocolCommandLenght._PCCmd_ReadDiscription_Ack_len);
            FillCommand(10, 2, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(11, 0, 12, NewProtocolCommandLenght._PCCmd_ReadFactorNumber_Ack_len);
            FillCommand(15, 0, 16, NewProtocolCommandLenght._PCCmd_ReadScaleInfo_Ack_len);
            FillCommand(17, 11, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(18, 5, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(19, 2, 20, NewProtocolCommandLenght._PCCmd_ReadScaleMemory_Ack_len);
            FillCommand(21, 35, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(22, 2, 23, NewProtocolCommandLenght._PCCmd_ReadDirectMemory_Ack_len);
            FillCommand(24, 0, 25, NewProtocolCommandLenght._PCCmd_ReadDisplay_Ack_len);
            FillCommand(27, 1, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(28, 0, 29, NewProtocolCommandLenght._PCCmd_ReadClockDate_Ack_len);
            FillCommand(33, 0, 34, NewProtocolCommandLenght._PCCmd_ReadManagerLock_Ack_len);
            FillCommand(35, 0, 36, NewProtocolCommandLenght._PCCmd_ReadWeight_Ack_len);
            FillCommand(37, 0, 38, NewProtocolCommandLenght._PCCmd_ReadVersion_Ack_len);
            FillCommand(43, 48, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(45, 0, 46, NewProtocolCommandLenght._PCCmd_ReadScaleVersionModel_Ack_len);
            FillCommand(47, 1, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            FillCommand(48, 1, 0xAA, NewProtocolCommandLenght._PCCmd_Ack_len);
            // The character tables are built here, so one call to FillCommand prepares both the
            // command table and the text conversion.
            FillShopAndDirectKeyToIndex();
        }

        private void FillCommand(byte command, byte dataLength, byte answer, NewProtocolCommandLenght answerLength)
        {
            var item = commands[command];
            item.commandLen = dataLength;
            // Example: 96 data bytes take (96+3)/4 = 24 blocks, so the packet is 5 + 24*5 = 125
            // bytes; 2 data bytes give 10 bytes; 0 data bytes give the bare 5-byte header.
            item.packLen = (byte)(5 + (dataLength + 3) / 4 * 5);
            item.ackNo = answer;
            item.ackPackLen = (byte)answerLength;
            // Each five-byte block carries four data bytes, and the header block carries none,
            // hence the minus 4. An answer packet of 10 bytes gives 2*4-4 = 4 data bytes.
            item.ackLen = (byte)((int)answerLength / 5 * 4 - 4);
            // Commands answered by a plain 0xAA get 100 ms extra wait; commands answered by a
            // value packet get 30 ms.
            item.specialDelay = answer == 0xAA ? 100 : 30;
        }

        /// <summary> Windows-1256 code → index in the first-protocol scale's character set (the reverse of Scale2ShopDir) </summary>
        private void FillShopAndDirectKeyToIndex()
        {
            // Scale2ShopDir must be filled first, because the reverse loop below reads it.
            FillScal2ShopDir();
            // Any Windows-1256 byte with no scale character falls back to 0x2C, the same code
            // FindCode2 returns for an empty word.
            for (int i = 0; i < ShopDirTable.Length; i++)
                ShopDirTable[i] = 0x2C;
            // Only indexes 0 to 45 are mapped. Walking down means the lowest index wins when two
            // share a code: if [10] and [3] both hold 0x20, [10] is written first and [3]
            // overwrites it.
            for (int index = 45; index >= 0; index--)
                ShopDirTable[Scale2ShopDir[index]] = (byte)index;
        }

        /// <summary> The new protocol's text: the Windows-1256 codes, separated by commas (the Persian yeh, which Windows-1256
        /// lacks, as the Arabic one) </summary>
        private void FillConvertStringToCodeDesimal(string text, ref string codes)
        {
            // The Persian yeh is swapped for the Arabic one before encoding. Each character
            // becomes one byte, so for example "ab" becomes "97,98".
            codes = string.Join(",", Encoding.GetEncoding(1256).GetBytes(text.Replace('\u06CC', '\u064A')));
        }

        /// <summary> The new protocol's barcode: one byte per digit </summary>
        private byte[] FillConvertBarcodeStringToDigit(string barcode)
        {
            var digits = new byte[barcode.Length];
            for (int i = 0; i < barcode.Length; i++)
                digits[i] = char.IsDigit(barcode[i]) ? (byte)(barcode[i] - '0') : (byte)0;
            return digits;
        }

        /// <summary> The code of a letter in the scale's print set </summary>
        private byte FindCode2(byte pass, byte next, byte current, byte previous, string nextWord, string currentWord, string previousWord)
        {
            // Only the first byte of currentWord decides the result; the other arguments do not
            // affect it.
            if (string.IsNullOrEmpty(currentWord))
                return 0x2C;
            return ShopDirTable[Encoding.GetEncoding(1256).GetBytes(currentWord)[0]];
        }

        /// <summary> The key code _SendKey sends: the key's number </summary>
        private byte EnterKey(string key)
        {
            byte code;
            // When key is not a number from 0 to 255 (for example "300" or "A"), TryParse leaves
            // code at 0, and 0 is sent.
            byte.TryParse(key, out code);
            return code;
        }
        #endregion

        #region checksums
        /// <summary> Checksum of a first-protocol block: rotate right and add, over its four bytes </summary>
        private byte CRC(byte b0, byte b1, byte b2, byte b3)
        {
            return BSD(new[] { b0, b1, b2, b3 }, 0, 4);
        }

        private byte BSD(byte[] bytes)
        {
            // HandlePacket checks byte 1 of a new-protocol frame against this value, and
            // _MoveFactorItemsPointer writes it there, so sending and receiving use the same
            // computation.
            return BSD(bytes, "");
        }
        #endregion

        #region transport
        public bool ActiveSerialPort()
        {
            // Over TCP this only reports whether the client is connected; it opens nothing.
            if (addressIP.Length > 0)
                return tcpClient != null && tcpClient.Connected;
            try
            {
                if (serialPort == null)
                    serialPort = new SerialPort(CommPort, BaudRate > 0 ? BaudRate : 9600, Parity.None, 8, StopBits.One);
                if (!serialPort.IsOpen)
                    serialPort.Open();
                isPortOpen = true;
                // The receive thread is started only on the first successful open;
                // threadListenForPackets stays set after that, so reopening does not start a
                // second thread.
                if (threadListenForPackets == null)
                    StartThreadListenForPackets();
                SetErrComment("ActiveSerialPort", 0);
                return true;
            }
            catch (Exception ex)
            {
                // On failure the port counts as closed, so TransportStream will try to open it
                // again on the next send.
                isPortOpen = false;
                SaveLog(ex.Message);
                SetErrComment("ActiveSerialPort", 1);
                return false;
            }
        }

        /// <summary>
        /// Closes the port but keeps the SerialPort object, so a later ActiveSerialPort reopens the
        /// same object.
        /// </summary>
        public void DeActiveSerialPort()
        {
            isPortOpen = false;
            try
            {
                serialPort?.Close();
            }
            catch (Exception ex)
            {
                SaveLog(ex.Message);
            }
        }

        private Stream TransportStream()
        {
            // Over TCP, netWorkStream is used when it is set; otherwise the client's own stream
            // while it is connected; otherwise null. Over serial, the port is opened on demand.
            if (addressIP.Length > 0)
                return netWorkStream ?? (tcpClient != null && tcpClient.Connected ? tcpClient.GetStream() : null);
            return isPortOpen || ActiveSerialPort() ? serialPort.BaseStream : null;
        }

        private bool sendTOcom(byte len, char[] data)
        {
            try
            {
                // The characters are turned back into bytes with Windows-1256, the code page
                // SendCommand and _MoveFactorItemsPointer used to make them. At most len
                // characters are sent.
                byte[] frame = Encoding.GetEncoding(1256).GetBytes(data, 0, Math.Min(len, data.Length));
                var stream = TransportStream();
                if (stream == null)
                {
                    SetErrComment("sendTOcom", 3);
                    return false;
                }
                // The first byte records which protocol was sent (0 means first protocol).
                // HandlePacket accepts as the answer only a packet of that same protocol.
                sentNewFrame = frame[0] != 0;
                STimedOut = false;
                SAnswered = false;
                // The flags are reset and WaitingAck is set before the write, so an answer that
                // arrives while Write is still running is still taken as the answer.
                WaitingAck = true;
                stream.Write(frame, 0, frame.Length);
                stream.Flush();
                return true;
            }
            catch (Exception ex)
            {
                // On a failed write WaitingAck is cleared, so a stray packet is not taken as this
                // command's answer.
                WaitingAck = false;
                SaveLog(ex.Message);
                SetErrComment("sendTOcom", 23);
                return false;
            }
        }

        /// <summary> Waits for the answer of the command just sent; true when the scale did it </summary>
        private bool WaitForResponse()
        {
            // The deadline is 3000 ms plus SpecialDelay; for example, with SpecialDelay 100 the
            // wait lasts 3100 ms.
            var until = DateTime.Now.AddMilliseconds(ResponseTimeout + SpecialDelay);
            // Polls every 5 ms; SAnswered is set by the receive thread as the last step of
            // HandlePacket.
            while (!SAnswered)
            {
                if (DateTime.Now > until)
                {
                    // Clearing WaitingAck on timeout makes a late answer count as unsolicited
                    // instead of answering a later command.
                    WaitingAck = false;
                    STimedOut = true;
                    SetErrComment("WaitForResponse", 10);
                    return false;
                }
                Thread.Sleep(5);
            }
            // HandlePacket sets SValid to true before decoding, and Status sets it to false for a
            // busy or refused status.
            return SValid;
        }

        public void Dispose()
        {
            // started = false ends the ListenForPackets loop after its current read.
            started = false;
            isActive = isActiveIPport = isAvailable = false;
            try
            {
                tcpClient?.Close();
            }
            catch (Exception ex)
            {
                SaveLog(ex.Message);
            }
            DeActiveSerialPort();
            // Each thread except the one running Dispose is aborted, so Dispose can be called from
            // the receive thread itself; any exception from Abort is ignored.
            foreach (var thread in new[] { threadCheckScaleAvailibility, threadListenForPackets })
                if (thread != null && thread != Thread.CurrentThread)
                    try
                    {
                        thread.Abort();
                    }
                    catch (Exception)
                    {
                    }
            components1?.Dispose();
        }
        #endregion

        #region receive
        private void ListenForPackets()
        {
            // received is kept across reads, so a packet split over several reads is joined before
            // TakePacket returns it.
            var received = new List<byte>();
            var chunk = new byte[1024];
            while (started)
            {
                Stream stream = null;
                int count = 0;
                try
                {
                    stream = addressIP.Length > 0 ? netWorkStream ?? tcpClient?.GetStream() : isPortOpen ? serialPort.BaseStream : null;
                    if (stream != null)
                        count = stream.Read(chunk, 0, chunk.Length);
                }
                catch (Exception ex)
                {
                    SaveLog(ex.Message);
                }
                // A read of 0 (including after an exception) on the TCP stream marks the scale
                // offline and ends the thread. With serial, or with no stream yet, it waits 100 ms
                // and tries again.
                if (count <= 0)
                {
                    if (stream != null && addressIP.Length > 0)
                    {
                        isActiveIPport = isAvailable = isActive = false;
                        return;
                    }
                    Thread.Sleep(100);
                    continue;
                }
                for (int i = 0; i < count; i++)
                    received.Add(chunk[i]);
                byte[] packet;
                // One read can hold several packets, or the tail of one and the head of the next;
                // every whole packet is handled, and the rest stays in received.
                while ((packet = TakePacket(received)) != null)
                    HandlePacket(packet);
            }
        }

        /// <summary> The next whole packet from the bytes received, or null until it is all there </summary>
        private byte[] TakePacket(List<byte> received)
        {
            while (received.Count > 0)
            {
                int length;
                // A first byte of 0 means a first-protocol packet. Its five-byte header must have
                // byte 1 equal to 0 and a matching CRC; otherwise one byte is dropped and the
                // search for a header starts again.
                if (received[0] == 0)
                {
                    if (received.Count < 5)
                        return null;
                    if (received[1] != 0 || received[4] != CRC(received[0], received[1], received[2], received[3]))
                    {
                        WrongAck = true;
                        received.RemoveAt(0);
                        continue;
                    }
                    // The length comes from the header's data count; for example, count 6 gives 5
                    // + (9/4)*5 = 15 bytes.
                    length = 5 + (received[3] + 3) / 4 * 5;
                }
                else
                {
                    if (received.Count < 3)
                        return null;
                    // In the new protocol, byte 2 is the whole frame length. Fewer than 4 bytes
                    // cannot hold code, BSD, length and command, so that byte is dropped.
                    length = received[2];
                    if (length < 4)
                    {
                        received.RemoveAt(0);
                        continue;
                    }
                }
                // When the packet is not complete yet, null is returned and its bytes stay
                // buffered for the next read.
                if (received.Count < length)
                    return null;
                var packet = received.GetRange(0, length).ToArray();
                received.RemoveRange(0, length);
                return packet;
            }
            return null;
        }

        private void HandlePacket(byte[] packet)
        {
            bool firstProtocol = packet[0] == 0;
            byte command;
            byte[] data;
            if (firstProtocol)
            {
                command = packet[2];
                // data is sized from the header's count, so the padding in the last block is
                // dropped. For count 6, block 5 fills data[0..3] and block 10 fills data[4..5].
                data = new byte[packet[3]];
                for (int block = 5; block < packet.Length; block += 5)
                {
                    if (packet[block + 4] != CRC(packet[block], packet[block + 1], packet[block + 2], packet[block + 3]))
                    {
                        WrongAck = true;
                        SetErrComment("ListenForPackets", 4);
                        return;
                    }
                    for (int i = 0; i < 4 && (block - 5) / 5 * 4 + i < data.Length; i++)
                        data[(block - 5) / 5 * 4 + i] = packet[block + i];
                }
            }
            else
            {
                // A new-protocol frame whose checksum does not match byte 1 is dropped whole.
                if (packet[1] != BSD(packet))
                {
                    WrongAck = true;
                    SetErrComment("ListenForPackets", 4);
                    return;
                }
                command = packet[3];
                // data is everything after the command byte, so a five-byte frame yields one byte,
                // which is read as a status.
                data = new byte[packet.Length - 4];
                Array.Copy(packet, 4, data, 0, data.Length);
            }
            // Any packet that passes its checksum marks the scale online, whether or not it
            // answers a command.
            lastOnlineCheck = DateTime.Now;
            isActive = true;

            // Sale records (0x14) are collected even while no command is waiting; they are
            // published only when the closing 0xAA arrives.
            if (firstProtocol && command == 0x14)
                lock (pendingSales)
                    AddSale(pendingSales, data, 0, false);
            // A packet answers the pending command only when a command is waiting and the packet
            // uses the same protocol as the frame sent. In the first protocol it must be 0xAA,
            // 0x55 or the ackNo of CurrentCommand; in the new protocol it must carry
            // CurrentCommand's own number.
            bool answers = WaitingAck && firstProtocol != sentNewFrame
                && (firstProtocol ? command == 0xAA || command == 0x55 || command == commands[CurrentCommand].ackNo : command == CurrentCommand);
            if (!answers)
            {
                // Unsolicited packets: a new-protocol frame of exactly four bytes (no data) sets
                // isBoot, and a command-100 frame publishes its sales.
                isBoot = !firstProtocol && packet.Length == 4;
                if (!firstProtocol && command == 100)
                    PublishSales(Sales(data));
                return;
            }
            // Answer is locked while it is cleared and refilled, so a reader holding the same lock
            // never sees a half-decoded answer.
            lock (Answer)
            {
                Answer.Clear();
                SValid = true;
                Decode(firstProtocol, command, data);
            }
            // The closing 0xAA hands over every 0x14 record collected since the last one.
            if (firstProtocol && command == 0xAA)
                lock (pendingSales)
                {
                    PublishSales(pendingSales);
                    pendingSales.Clear();
                }
            receiveCommandNumber = command;
            isBoot = false;
            isCommand = true;
            WaitingAck = false;
            // SAnswered is set last, so when WaitForResponse returns, Answer and SValid already
            // hold the decoded result.
            SAnswered = true;
        }

        /// <summary> Fills Answer (and the scale's properties) from an answer </summary>
        private void Decode(bool firstProtocol, byte command, byte[] data)
        {
            if (firstProtocol)
                switch (command)
                {
                    case 0xAA:
                        Answer.Add(AnswerDone);
                        return;
                    case 0x55:
                        Status(0x55);
                        return;
                    // 0x2E is the answer to command 45, 0x26 to 37, 0x10 to 15, 0x24 to 35 and
                    // 0x17 to 22, as in the table.
                    case 0x2E: // ReadScaleVersionModel: model, version, board
                        Model = data[0];
                        Version1 = data[1];
                        VersionBord = data[2];
                        _ModelName(Model);
                        Answer.Add(Model);
                        Answer.Add(Version1);
                        return;
                    case 0x26: // ReadVersion
                        Version1 = data[0];
                        Version2 = data[1];
                        Version = Version1 + "." + Version2;
                        Answer.Add(Version1);
                        Answer.Add(Version2);
                        return;
                    // The serial is split into characters 0 to 5, 7 and 8, and 9 onward; character
                    // 6 is the separator and is skipped.
                    case 0x10: // ReadScaleInfo: model*16+version, serial number (ten characters, "dddddd-ddd")
                        SerialNumber = Serial(data, 1, 10);
                        Answer.Add(data[0] / 16);
                        Answer.Add(data[0] % 16);
                        Answer.Add(SerialNumber.Substring(0, 6));
                        Answer.Add(SerialNumber.Substring(7, 2));
                        Answer.Add(SerialNumber.Substring(9));
                        return;
                    case 0x24: // ReadWeight: grams
                        // Three big-endian bytes: for example 00 30 39 gives 12345 grams.
                        Answer.Add((uint)(data[0] << 16 | data[1] << 8 | data[2]));
                        return;
                    case 0x17: // ReadDirectMemory: memory, type, name (15 characters of the scale's set), unit price, barcode
                        var name = new StringBuilder();
                        for (int i = 3; i < 18; i++)
                            name.Append(ConvertScal2ShopDir(data[i]));
                        // Answer gets, in order: memory number (big-endian), name, type (data[2]
                        // minus 0xAA), unit price, 0, a yes/no text for data[2] == 0xAA, and bytes
                        // 21 to 26 as twelve hex digits.
                        Answer.Add((ushort)(data[0] * 256 + data[1]));
                        Answer.Add(name.ToString().Trim());
                        Answer.Add((byte)(data[2] - 0xAA));
                        Answer.Add((uint)(data[18] << 16 | data[19] << 8 | data[20]));
                        Answer.Add((uint)0);
                        Answer.Add(data[2] == 0xAA ? "بله" : "خیر");
                        Answer.Add(BitConverter.ToString(data, 21, 6).Replace("-", ""));
                        return;
                }
            else
                switch (command)
                {
                    case 7: // _GetWeight: grams
                        // A one-byte reply is a status; break leads to Status below instead of
                        // decoding a value.
                        if (data.Length == 1)
                            break;
                        Answer.Add(BitConverter.ToInt32(data, 0));
                        return;
                    case 12: // _GetFirmwareVersion
                        if (data.Length == 1)
                            break;
                        Version1 = data[0];
                        Version2 = data[1];
                        Version = Version1 + "." + Version2;
                        Answer.Add(Version);
                        return;
                    case 13: // _GetScaleModel
                        Model = data[0];
                        _ModelName(Model);
                        Answer.Add(ModelName);
                        return;
                    case 14: // _GetScaleCapacity
                        Answer.Add((int)data[0]);
                        return;
                    case 15: // _GetSerialNumber
                        SerialNumber = Serial(data, 0, data.Length);
                        Answer.Add(SerialNumber);
                        return;
                    case 59: // _GetKala: the _SetKala record
                        if (data.Length == 1)
                            break;
                        // Layout: Int16 memory at 0, flag at 2, 30-byte name at 3, barcode length
                        // at 33 with up to 13 digits at 34, type at 47, price at 48, byte 52, then
                        // two dates as day, month and Int16 year.
                        Answer.Add((int)BitConverter.ToInt16(data, 0));
                        Answer.Add(data[2] == 0xAA);
                        Answer.Add(Encoding.GetEncoding(1256).GetString(data, 3, 30).Trim('\0', ' '));
                        var barcode = new StringBuilder();
                        for (int i = 0; i < data[33] && i < 13; i++)
                            barcode.Append(data[34 + i]);
                        Answer.Add(barcode.ToString());
                        Answer.Add(data[47] == 0 ? "وزنی" : "عددی");
                        Answer.Add((long)BitConverter.ToInt32(data, 48));
                        Answer.Add(data[52]);
                        Answer.Add(BitConverter.ToInt16(data, 55) + "/" + data[54] + "/" + data[53]);
                        Answer.Add(BitConverter.ToInt16(data, 59) + "/" + data[58] + "/" + data[57]);
                        Answer.Add(data[47]);
                        Answer.Add(data[61]);
                        return;
                    case 100: // _SendFactorItems: count, records
                        // Sales that arrive as the answer to _SendFactorItems are published here
                        // and reported as done.
                        PublishSales(Sales(data));
                        Answer.Add(AnswerDone);
                        return;
                }
            // Any other answer: a single byte is read as a status, and longer data is stored as
            // hex, for example "01-02-FF".
            if (data.Length == 1)
                Status(data[0]);
            else
                Answer.Add(BitConverter.ToString(data));
        }

        private void Status(byte status)
        {
            // 0xAA is done, 0x55 is busy, and any other value is refused; busy sets error code 6
            // and refused sets 7.
            SValid = status == 0xAA;
            SBusy = status == 0x55;
            Answer.Add(SValid ? AnswerDone : SBusy ? AnswerBusy : AnswerRefused);
            if (!SValid)
                SetErrComment("ListenForPackets", SBusy ? (byte)6 : (byte)7);
        }

        private string Serial(byte[] data, int index, int count)
        {
            var serial = new StringBuilder();
            // Stops at the end of data, so a short answer gives a shorter serial instead of
            // failing.
            for (int i = index; i < index + count && i < data.Length; i++)
                serial.Append(Index2Serial(data[i]));
            return serial.ToString();
        }

        private List<object> Sales(byte[] data)
        {
            var sales = new List<object>();
            // data[0] is the number of sales, and record i starts at 1 + 20*i; for example, two
            // sales start at offsets 1 and 21.
            for (int i = 0; i < data[0]; i++)
                AddSale(sales, data, 1 + i * 20, true);
            return sales;
        }

        /// <summary> One sale record as NewSolriVel reads it: type, memory, time, date, factor number, unit price, weight or
        /// count, port, time as a number, comment </summary>
        private void AddSale(List<object> sales, byte[] data, int i, bool littleEndian)
        {
            Func<int, int, uint> number = (at, size) =>
            {
                uint value = 0;
                for (int k = 0; k < size; k++)
                    value = value << 8 | data[littleEndian ? at + size - 1 - k : at + k];
                return value;
            };
            // Record offsets: 0 type, 1-2 memory, 3-5 time, 6 day, 7 month, 8-9 year, 10-11
            // factor, 12-15 unit price, 16-19 weight or count.
            byte hour = data[i + 3], minute = data[i + 4], second = data[i + 5];
            // Exactly ten values are added per sale; HandOver divides by 10 to count sales, so the
            // count here must stay in step with it.
            sales.Add(data[i]);
            sales.Add((ushort)number(i + 1, 2));
            sales.Add($"{hour:00}:{minute:00}:{second:00}");
            sales.Add($"{number(i + 8, 2)}/{data[i + 7]}/{data[i + 6]}");
            sales.Add((ushort)number(i + 10, 2));
            sales.Add(number(i + 12, 4));
            sales.Add(number(i + 16, 4));
            sales.Add(CommPort);
            // The time as one number, for example 14:05:09 gives 140509.
            sales.Add(hour * 10000 + minute * 100 + second);
            sales.Add("");
        }

        /// <summary> Sales in SalesArray for NewSolriVel to take; it sets this false when it has taken them, and the next waiting
        /// ones take their place </summary>
        public bool isReceivedSalePacket
        {
            get { return receivedSalePacket; }
            set
            {
                lock (salesWaiting)
                {
                    receivedSalePacket = value;
                    // Clearing the flag hands the oldest queued batch straight to SalesArray,
                    // which sets the flag again; the lock keeps PublishSales from handing over a
                    // batch at the same moment.
                    if (!value && salesWaiting.Count > 0)
                        HandOver(salesWaiting.Dequeue());
                }
            }
        }

        private void PublishSales(List<object> sales)
        {
            // An empty batch is ignored, so an 0xAA with no 0x14 records before it changes
            // nothing.
            if (sales.Count == 0)
                return;
            lock (salesWaiting)
                if (receivedSalePacket)
                    salesWaiting.Enqueue(new List<object>(sales));
                else
                    HandOver(sales);
        }

        private void HandOver(List<object> sales)
        {
            lock (SalesArray)
            {
                SalesArray.Clear();
                SalesArray.AddRange(sales);
            }
            // For example, 30 values give SaleNumber 3.
            SaleNumber = sales.Count / 10;
            receivedSalePacket = true;
        }
        #endregion

        #region commands the callers use
        /// <summary> Sends a first-protocol command: header block and the data in blocks of four with their CRC </summary>
        private bool SendCommand(byte command, params byte[] data)
        {
            if (!isReadyForSendCommand())
                return false;
            InitializForSendCommand(command);
            // Bytes 0 and 1 stay 0, which marks a first-protocol packet; for example, 2 data bytes
            // give a 10-byte packet.
            var packet = new byte[5 + (data.Length + 3) / 4 * 5];
            packet[2] = command;
            packet[3] = (byte)data.Length;
            packet[4] = CRC(packet[0], packet[1], packet[2], packet[3]);
            for (int block = 5; block < packet.Length; block += 5)
            {
                for (int i = 0; i < 4 && (block - 5) / 5 * 4 + i < data.Length; i++)
                    packet[block + i] = data[(block - 5) / 5 * 4 + i];
                packet[block + 4] = CRC(packet[block], packet[block + 1], packet[block + 2], packet[block + 3]);
            }
            // The bytes are turned into characters with the same code page sendTOcom uses to turn
            // them back.
            char[] chars = Encoding.GetEncoding(1256).GetChars(packet);
            return TeminatingSendCommand(sendTOcom((byte)packet.Length, chars));
        }

        public bool ReadScaleVersionModel()
        {
            return SendCommand(45);
        }

        public bool ReadVersion()
        {
            // When NewVersion or isNewProtocol is set, these reads use the new protocol's command
            // instead of the table command.
            if (NewVersion || isNewProtocol)
                return _GetFirmwareVersion();
            return SendCommand(37);
        }

        public bool ReadWeight()
        {
            if (NewVersion || isNewProtocol)
                return _GetWeight();
            return SendCommand(35);
        }

        public bool ReadDirectMemory(ushort memoryNumber)
        {
            if (NewVersion || isNewProtocol)
                return _GetKala((short)memoryNumber);
            // The memory number goes big-endian: 300 is sent as 1, 44.
            return SendCommand(22, (byte)(memoryNumber / 256), (byte)(memoryNumber % 256));
        }

        /// <summary> Asks the scale for up to ItemQty sales: the ones it sent last again (Active) or the next ones </summary>
        public bool ActivateScale(byte ItemQty, bool Active)
        {
            if (NewVersion || isNewProtocol)
                return _SendFactorItems(ItemQty, Active);
            // ActivationBusy is true only while the command is sent; finally clears it even if
            // sending throws. Command 47 resends the last sales and 48 asks for the next ones.
            ActivationBusy = true;
            try
            {
                return SendCommand(Active ? (byte)47 : (byte)48, ItemQty);
            }
            finally
            {
                ActivationBusy = false;
            }
        }

        /// <summary> Moves the scale's pointer of sales already taken by ItemQty, forward or back </summary>
        public bool _MoveFactorItemsPointer(bool Backward, bool Forward, byte ItemQty)
        {
            if (!isReadyForSendCommand())
                return false;
            _InitializForSendCommand(145);
            var param = new byte[6];
            param[0] = UniqueCodePC;
            param[2] = 6;
            param[3] = 145;
            param[4] = ItemQty;
            // Direction byte: 0xAA forward, 0x55 backward, 0 when neither; Forward wins when both
            // are set.
            param[5] = Forward ? (byte)0xAA : Backward ? (byte)0x55 : (byte)0;
            // The checksum is computed last, after every other byte is in place, while byte 1 is
            // still 0.
            param[1] = BSD(param);
            return TeminatingSendCommand(sendTOcom(6, Encoding.GetEncoding(1256).GetChars(param)));
        }
        #endregion
    }
}
