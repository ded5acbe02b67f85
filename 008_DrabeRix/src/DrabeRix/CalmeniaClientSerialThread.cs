/*
 * Talks to a scale over one serial port. HandleConnection opens the port, raises the connect event
 * and starts a watchdog thread. It then reads text until the port closes, gathering it until a "$"
 * appears and raising the receive event with what was gathered. Command methods write "@S..."
 * frames and block on DeliveredManualReset, which the read loop sets whenever a frame arrives, so
 * a command that waits needs HandleConnection running on another thread and a receive handler
 * attached. Command sequences take a static lock, and most wrap their request between a
 * start-config and a stop-config frame.
 */
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace DrabeRix
{
    /// <summary>
    /// Implements ICalmeniaClientThread for one COM port. BufferData, Flag and the reset event are
    /// shared between the thread running HandleConnection, the watchdog thread and any caller of
    /// the command methods.
    /// </summary>
    internal class CalmeniaClientSerialThread : ICalmeniaClientThread
    {
        readonly string section = "CalmeniaClientSerialThread";

        /// <summary>
        /// Only records the port number; nothing is opened until HandleConnection runs. The number
        /// becomes ScaleAddress, so 3 gives "3" and later the port name "COM3".
        /// </summary>
        public CalmeniaClientSerialThread(int portNumber)
        {
            Log.Instance.WriteNew(LogMesssageType.Debuging, string.Format("CalmeniaClientSerialThread({0})", portNumber), "Start");
            this.ScaleAddress = portNumber.ToString();
            Log.Instance.WriteNew(LogMesssageType.Debuging, string.Format("CalmeniaClientSerialThread({0})", portNumber), "Done");
        }

        /// <summary>
        /// Port number as text; it is also the address argument of every raised event.
        /// </summary>
        public string ScaleAddress { get; set; }
        /// <summary>
        /// Memory number sent in the I204 acknowledgement by GetUnReadFactorsFromScale, read at the
        /// moment each acknowledgement is written.
        /// </summary>
        public string MemoryNumber { get; set; }

        /// <summary>
        /// Keeps the read loop and the watchdog running. It is set true once the port is open and
        /// cleared by the watchdog, by a read error or when the read loop ends.
        /// </summary>
        public bool Flag;
        /// <summary>
        /// Created by HandleConnection and null before that, so a command method called earlier
        /// throws in OnSendDataToClient.
        /// </summary>
        public SerialPort Client;
        public int BalanceCode;
        private Thread _thread1;

        /// <summary>
        /// Receive passes (address, "", frame), connect and disconnect pass (address, ""), and
        /// delivered passes (the product's scale name, address, product).
        /// </summary>
        public event OnReciveDataFromCalmeniaClientDelegate OnReciveDataFromClient;
        public event OnDisconnectCalmeniaClientDelegate OnDisconnectCalmeniaClient;
        public event OnConnectCalmeniaClientDelegate OnConnectCalmeniaClient;
        public event OnDeliveredProductToCalmeniaClientDelegate OnDeliveredProductToCalmeniaClient;

        /// <summary>
        /// Watchdog loop run on a background thread. Every 5 seconds it checks the port; once the
        /// port is no longer open it clears Flag and raises the disconnect event, then exits, so
        /// the event is raised at most once and can come up to 5 seconds late.
        /// </summary>
        private void timer1_Tick()
        {
            while (Flag)
            {
                Thread.Sleep(5000);

                // A null port also makes IsConnected return false, so the disconnect branch below
                // runs as well.
                if (this.Client == null)
                {
                    Flag = false;
                }

                if (!IsConnected())
                {
                    Flag = false;

                    if(this.ScaleAddress != null)
                        OnDisconnectCalmeniaClient?.Invoke(this.ScaleAddress, "");
                }
            }
        }

        /// <summary>
        /// Reports SerialPort.IsOpen; any exception, including one from a null Client, counts as
        /// disconnected.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                return Client.IsOpen;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Starts unsignaled. The read loop sets it after each delivered frame and WaitForResponce
        /// resets it at the start of each wait, pairing a sent command with the next frame
        /// received.
        /// </summary>
        private ManualResetEvent DeliveredManualReset = new ManualResetEvent(false);

        string temp;
        /// <summary>
        /// Text received since the last delivered frame; it is cleared when a frame is delivered or
        /// when parsing fails.
        /// </summary>
        string BufferData = string.Empty;
        /// <summary>
        /// Blocks for the life of the connection. It returns only after the read loop ends and the
        /// port is closed, or after opening fails, which is only logged.
        /// </summary>
        public void HandleConnection(object state)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Debuging, "HandleConnection()", "Start");
                // Port name is "COM" plus ScaleAddress, at 115200 baud with no parity, 8 data bits
                // and one stop bit.
                Client = new SerialPort("COM" + this.ScaleAddress, 115200, Parity.None, 8, StopBits.One);
                Client.Handshake = Handshake.None;
                Client.DtrEnable = true;
                Client.RtsEnable = true;

                if (!Client.IsOpen)
                {
                    Log.Instance.WriteNew(LogMesssageType.Debuging, "HandleConnection", "Open serial port");

                    Client.Open();
                    // This setting only affects the string-based ReadExisting; the read loop and
                    // OnSendDataToClient apply code page 1256 themselves to raw bytes.
                    Client.Encoding = Encoding.GetEncoding(1256);

                    Log.Instance.WriteNew(LogMesssageType.Debuging, "HandleConnection", "Serial port is open");
                }

                var stream = Client.BaseStream;

                Connections.ListcConnectionThreads.Add(this);

                Log.Instance.WriteNew(LogMesssageType.Debuging, "HandleConnection", "Run Connect event");

                OnConnectCalmeniaClient?.Invoke(this.ScaleAddress, "");

                // Flag must be true before the watchdog starts, or its loop would exit at once.
                this.Flag = true;

                _thread1 = new Thread(timer1_Tick);
                _thread1.IsBackground = true;
                _thread1.Start();

                while (this.Flag)
                {
                    try
                    {
                        byte[] buffer = new byte[1024];

                        // Blocks until bytes arrive. Flag is re-checked only between reads, so
                        // clearing it does not interrupt a pending read.
                        int count = stream.Read(buffer, 0, buffer.Length);
                        // A zero count means the stream ended; the loop stops and the port is
                        // closed.
                        if (count == 0)
                            break;

                        try
                        {
                            temp = Encoding.GetEncoding(1256).GetString(buffer, 0, count);

                            // Text is cut at the first NUL and CR/LF are removed before appending,
                            // since one read may hold only part of a frame. Example: reads "@A12"
                            // and "3,$\r\n" give BufferData "@A12", then "@A123,$", which is
                            // delivered.
                            int end = temp.IndexOf("\0");
                            BufferData += (end >= 0 ? temp.Substring(0, end) : temp).Replace("\r", "").Replace("\n", "");

                            // Frames are taken out only while a receive handler is attached;
                            // without one, text keeps piling up and waiting commands are not
                            // released.
                            if ((OnReciveDataFromClient != null) && (BufferData != null))
                            {
                                // The whole buffer is delivered once it holds a "$", including any
                                // text after it, so two frames in one read arrive as one string.
                                if (BufferData.Contains("$"))
                                {
                                    temp = BufferData;
                                    BufferData = string.Empty;

                                    Log.Instance.WriteNew(LogMesssageType.Response, "port_DataReceived", "DataResive", temp);

                                    OnReciveDataFromClient.Invoke(this.ScaleAddress, "", temp);
                                    // Releases a command blocked in WaitForResponce; any frame
                                    // counts as the reply, and its content is not inspected.
                                    DeliveredManualReset.Set();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Decoding or handler errors drop the partial buffer but keep the
                            // connection open.
                            Log.Instance.WriteNew(ex);
                            BufferData = string.Empty;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A read error ends the loop and the connection.
                        Log.Instance.WriteNew(ex);
                        Flag = false;
                    }
                }

                // Clears Flag so the watchdog stops after its current cycle.
                Flag = false;
                stream.Close();
                Client.Close();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            Log.Instance.WriteNew(LogMesssageType.Debuging, "HandleConnection", "Done");
        }

        /// <summary>
        /// Event-style reader that applies the same framing to text from ReadExisting.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                try
                {
                    temp = Client.ReadExisting();

                    BufferData += temp.Substring(0, temp.IndexOf("\0")).Replace("\r", "").Replace("\n", "");

                    if ((OnReciveDataFromClient != null) && (BufferData != null))
                    {
                        if (BufferData.Contains("$"))
                        {
                            temp = BufferData;

                            Log.Instance.WriteNew(LogMesssageType.Response, "port_DataReceived", "DataResive", temp);

                            BufferData = string.Empty;

                            // The thread argument is a list of address, empty string and frame, in
                            // the order the receive event takes them.
                            Thread thread = new Thread((Object param) =>
                            {
                                Thread.CurrentThread.TrySetApartmentState(ApartmentState.STA);

                                var data = (List<string>)param;
                                Log.Instance.WriteNew(LogMesssageType.Response, "port_DataReceived(Thread for raise event)", "DataResive", data);
                                OnReciveDataFromClient.Invoke(data[0], data[1], data[2]);
                            });

                            thread.Start((new List<string>() { ScaleAddress, "", temp }));

                            OnReciveDataFromClient.Invoke(this.ScaleAddress, "", temp);
                            DeliveredManualReset.Set();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    BufferData = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                Flag = false;
            }
        }

        /// <summary>
        /// Encodes with code page 1256, reopens the port if it is closed, waits 5 ms and writes the
        /// bytes. It does not wait for a reply and does not take Hlock itself; every caller in this
        /// class already holds it.
        /// </summary>
        public void OnSendDataToClient(string data)
        {
            byte[] msg = Encoding.GetEncoding(1256).GetBytes(data);

            if (!Client.IsOpen)
            {
                Client.Open();
            }

            Thread.Sleep(5);

            Client.Write(msg, 0, msg.Length);
        }

        /// <summary>
        /// Waits count × 100 ms for the next received frame: 60 gives 6 seconds and 150 gives 15
        /// seconds. Returns false on timeout.
        /// </summary>
        private bool WaitForResponce(int count = 60)
        {
            DeliveredManualReset.Reset();
            return DeliveredManualReset.WaitOne(count * 100);
        }

        /// <summary>
        /// Wraps the upload in config mode and writes one I7 frame per product, waiting up to 6 s
        /// for each. The delivered event fires only for products that got a reply; a timeout just
        /// moves on to the next product.
        /// </summary>
        public void SendProductListToScale(string ScaleName, List<ProductModel> productList)
        {
            lock (Hlock)
            {
                StartConfigMode(ScaleName);
                foreach (var itemProduct in productList)
                {
                    // For scale "1", memory "5", price "1000", name "Tea", type 2, code "12" and
                    // barcode "99", the frame is "@S1,I7,A5,D[1000][Tea][2][12][99],$". The
                    // product's own ScaleName is used here, while the config frames use the
                    // ScaleName argument.
                    OnSendDataToClient("@S" + itemProduct.ScaleName + ",I7,A" + itemProduct.MemoryNumber + ",D[" + itemProduct.Price + "][" + itemProduct.Name + "][" + ((int)itemProduct.Type).ToString() + "][" + itemProduct.Code + "][" + itemProduct.BarCode + "],$");
                    if (WaitForResponce())
                    {
                        if (OnDeliveredProductToCalmeniaClient != null)
                            OnDeliveredProductToCalmeniaClient.Invoke(itemProduct.ScaleName, this.ScaleAddress, itemProduct);
                    }
                }
                StopConfigMode(ScaleName);
            }
        }

        /// <summary>
        /// Writes a fixed frame addressed to scale 1, without config mode and without waiting.
        /// </summary>
        public void CallCalmeniaScale()
        {
            lock (Hlock)
            {
                OnSendDataToClient("@S1,I255,A0,D0,$");
            }
        }

        /// <summary>
        /// Config-mode frames ignore the wait result, so the next command is sent even if the scale
        /// did not answer within 6 s.
        /// </summary>
        private void StartConfigMode(string scaleName)
        {
            OnSendDataToClient("@S" + scaleName + ",I254,D0,$");
            WaitForResponce();
        }

        private void StopConfigMode(string scaleName)
        {
            OnSendDataToClient("@S" + scaleName + ",I252,D0,$");
            WaitForResponce();
        }

        /// <summary>
        /// Requests I206 repeatedly and acknowledges each reply with I204, until one request gets
        /// no frame within 6 s. SendAckFactorToScale re-enters Hlock, which a C# lock allows on the
        /// same thread.
        /// </summary>
        public void GetUnReadFactorsFromScale(string scaleName)
        {
            lock (Hlock)
            {
                bool res = false;
                do
                {
                    OnSendDataToClient("@S" + scaleName + ",I206,A0,D0,$");

                    res = WaitForResponce();

                    if (res)
                    {
                        // The acknowledgement carries the MemoryNumber property as it is now, not
                        // a value taken from the reply.
                        SendAckFactorToScale(scaleName, this.MemoryNumber);
                    }
                } while (res);
            }
        }

        public void SendAckFactorToScale(string scaleName, string memoryNumber)
        {
            lock (Hlock)
            {
                OnSendDataToClient("@S" + scaleName + ",I204,A" + memoryNumber + ",D0,$");
                WaitForResponce();
            }
        }

        /// <summary>
        /// Like the other Get methods it returns nothing: the scale's answer reaches callers only
        /// through the receive event, and the wait result is not checked. The start index goes in A
        /// and the offset in D.
        /// </summary>
        public void GetProductListFromScale(string scaleName, string startIndex, string offset)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I9,A" + startIndex + ",D" + offset + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetDisplayInfo(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I100,A0,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetDateTime(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I101,A0,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        /// <summary>
        /// The I102 commands differ only in the A field: 0 here, 1 in EnablePassword, 2 with the
        /// password in D in SetPassword, and 3 in GetPassword.
        /// </summary>
        public void DisablePassword(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I102,A0,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void EnablePassword(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I102,A1,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void SetPassword(string scaleName, string password)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I102,A2,D" + password + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetPassword(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I102,A3,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetScaleSerialNumber(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I103,A0,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        /// <summary>
        /// I104 reads and I105 writes use matching A indexes: 0 to 2 for the three phones, 3 and 4
        /// for the header lines, and 5 and 6 for the footer lines.
        /// </summary>
        public void GetPhone1(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I104,A0,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetPhone2(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I104,A1,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetPhone3(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I104,A2,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetHeaderLine1(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I104,A3,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetHeaderLine2(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I104,A4,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetFooterLine1(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I104,A5,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void GetFooterLine2(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I104,A6,D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        /// <summary>
        /// The value is placed verbatim in the D field.
        /// </summary>
        public void SetPhone1(string scaleName, string Phone1)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I105,A0,D" + Phone1 + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void SetPhone2(string scaleName, string Phone2)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I105,A1,D" + Phone2 + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void SetPhone3(string scaleName, string Phone3)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I105,A2,D" + Phone3 + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void SetHeaderLine1(string scaleName, string HeaderLine1)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I105,A3,D" + HeaderLine1 + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void SetHeaderLine2(string scaleName, string HeaderLine2)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I105,A4,D" + HeaderLine2 + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void SetFooterLine1(string scaleName, string FooterLine1)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I105,A5,D" + FooterLine1 + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void SetFooterLine2(string scaleName, string FooterLine2)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I105,A6,D" + FooterLine2 + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        /// <summary>
        /// The state goes in the A field, with D fixed at 0.
        /// </summary>
        public void SetDailySaleState(string scaleName, string State)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I107,A" + State + ",D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }


        /// <summary>
        /// I8 reads one memory slot, I10 clears one and I11 searches from a given slot; all of them
        /// pass the slot number in A.
        /// </summary>
        public void GetProductByMemoryNumber(string scaleName, string memoryNumber)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I8,A" + memoryNumber + ",D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        public void ClearProductFromScaleByMemoryNumber(string scaleName, string MemoryNumber)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I10,A" + MemoryNumber + ",D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        /// <summary>
        /// Sends I12 and waits up to 15 s. Without a reply it clears slots 1 to 6000 one by one
        /// with I10, stopping at the first slot that gets no reply within 6 s. Example: replies for
        /// slots 1 and 2 and silence on slot 3 mean three I10 frames, with about 6 s spent waiting
        /// on the last.
        /// </summary>
        public void ClearAllProductFromMemory(string scaleName)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I12,A0,D0,$");

                if (!WaitForResponce(150))
                {
                    for (int i = 1; i <= 6000; i++)
                    {
                        OnSendDataToClient("@S" + scaleName + ",I10,A" + i.ToString() + ",D0,$");
                        if (!WaitForResponce())
                            break;
                    }
                }
                StopConfigMode(scaleName);
            }
        }

        public void FindFirstBlankMemoryNumber(string scaleName, string startMemoryNumberFrom)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I11,A" + startMemoryNumberFrom + ",D0,$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        /// <summary>
        /// dateTime is sent verbatim in D; its format is not checked here.
        /// </summary>
        public void SetRealTimeClock(string scaleName, string dateTime)
        {
            lock (Hlock)
            {
                StartConfigMode(scaleName);
                OnSendDataToClient("@S" + scaleName + ",I99,A0,D" + dateTime + ",$");
                WaitForResponce();
                StopConfigMode(scaleName);
            }
        }

        /// <summary>
        /// Static, so every instance shares one lock: commands to different ports wait for each
        /// other, and a config-wrapped command can hold it for about 18 s (three 6 s waits).
        /// </summary>
        private static object Hlock = new object();
    }
}
