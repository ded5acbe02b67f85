/*
 * Runs one TCP connection to a device that exchanges text frames shaped
 * "@S<name>,I<code>,A<arg>,D<data>,$", encoded with code page 1256. HandleConnection accepts the
 * connection and registers the instance. It then starts a watchdog thread that probes the socket
 * every five seconds and reads frames until the peer closes or a read fails. Command methods run
 * on another thread: each sends a frame asynchronously and blocks in WaitForResponce, which polls
 * the Delivered flag. The read loop sets that flag when it passes a "$"-terminated frame to
 * OnReciveDataFromClient. The read loop and the watchdog share Flag, and clearing it stops both.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using Calbevan.Loger;

namespace DrabeRix
{
    class CalmeniaClientThread : ICalmeniaClientThread
    {
        #region Properties
        #region Event
        /// <summary>
        /// Raised by the read loop with the address, the port and the whole buffered text once it
        /// contains "$". With no handler attached nothing is raised and received text keeps piling
        /// up in BufferData.
        /// </summary>
        public event OnReciveDataFromCalmeniaClientDelegate OnReciveDataFromClient = null;
        public event OnDisconnectCalmeniaClientDelegate OnDisconnectCalmeniaClient = null;
        public event OnConnectCalmeniaClientDelegate OnConnectCalmeniaClient = null;
        /// <summary>
        /// Raised by SendProductListToScale only for products whose frame got a reply within the
        /// wait limit.
        /// </summary>
        public event OnDeliveredProductToCalmeniaClientDelegate OnDeliveredProductToCalmeniaClient = null;
        
        #endregion
        
        #region Vars
        private string BufferData = string.Empty;
        public TcpListener ThreadListener;
        /// <summary>
        /// Loop condition for both HandleConnection and timer1_Tick. It is set false on disconnect,
        /// on a read failure and when the read loop ends.
        /// </summary>
        public bool Flag;
        /// <summary>
        /// Set true by the read thread when a frame is dispatched. It is cleared by
        /// OnSendDataToClient before each send and by WaitForResponce once it has seen it.
        /// </summary>
        private bool Delivered = false;
        public TcpClient Client = null;
        public string ScaleAddress { get; set; }
        public string ThisPort;
        public int BalanceCode = -1;
        private Thread _thread1 = null;
        /// <summary>
        /// Scratch string, reused first for the decoded chunk and then for the frame handed to the
        /// event.
        /// </summary>
        private string temp;
        public string MemoryNumber { get; set; }
        private readonly string section = "CalmeniaCLientThread";
        #endregion
        
        #endregion

        #region Metholds
        public CalmeniaClientThread()
        {
            Flag = true;
            Client = null;
            _thread1 = null;
            BalanceCode = -1;
        }
        /// <summary>
        /// Watchdog loop that wakes every 5000 ms. Once IsConnected fails, it stops both loops and
        /// raises OnDisconnectCalmeniaClient if the remote address and port were recorded. A null
        /// Client also makes IsConnected fail, through its caught exception, so that case is
        /// reported the same way.
        /// </summary>
        private void timer1_Tick()
        {
            while (Flag)
            {
                Thread.Sleep(5000);
                if (Client == null)
                    Flag = false;
                if (!IsConnected())
                {
                    this.Flag = false;
                    if (this.ScaleAddress != null && this.ThisPort != null)
                        if (OnDisconnectCalmeniaClient != null)
                            OnDisconnectCalmeniaClient(this.ScaleAddress, this.ThisPort);
                }
            }
        }
        /// <summary>
        /// Probes the link by writing one "A" byte; a send on a dropped connection throws and
        /// yields false. Each Poll passes -1, so it waits with no timeout, and its result only goes
        /// to the console. The returned value is Socket.Connected, which reflects the state as of
        /// the last operation.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                Client.Client.Send(System.Text.ASCIIEncoding.ASCII.GetBytes("A"));
                if (Client.Client.Poll(-1, SelectMode.SelectWrite))
                {
                    Console.WriteLine("This Socket is writable.");
                }
                else if (Client.Client.Poll(-1, SelectMode.SelectRead))
                {
                    Console.WriteLine("This Socket is readable.");
                }
                else if (Client.Client.Poll(-1, SelectMode.SelectError))
                {
                    Console.WriteLine("This Socket has an error.");
                }

                // Detect if client disconnected
                if (Client.Client.Connected)
                {
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Blocks until ThreadListener accepts a connection; state is not read. The remote port and
        /// address become the identifiers passed to every event.
        /// </summary>
        public void HandleConnection(object state)
        {
            Client = this.ThreadListener.AcceptTcpClient();
            NetworkStream networkStream = Client.GetStream();
            ThisPort = ((IPEndPoint)(Client.Client.RemoteEndPoint)).Port.ToString();
            ScaleAddress = ((IPEndPoint)(Client.Client.RemoteEndPoint)).Address.ToString();
            try
            {
                Thread.CurrentThread.TrySetApartmentState(ApartmentState.STA);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            // Registration and the connect event happen before the watchdog and read loop start,
            // so handlers can send commands straight away.
            Connections.ListcConnectionThreads.Add(this);
            if (this.OnConnectCalmeniaClient != null)
                this.OnConnectCalmeniaClient(this.ScaleAddress, this.ThisPort);
            _thread1 = new Thread(timer1_Tick);
            _thread1.Start();
            while (Flag)
            {
                Int32 bytes;
                try
                {
                    // Uses a fresh 1024-byte buffer for each read. Read returning 0 means the peer
                    // closed, which ends the loop.
                    Byte[] readBuffer = new Byte[1024];
                    if ((bytes = networkStream.Read(readBuffer, 0, readBuffer.Length)) == 0)
                        break;
                    try
                    {
                        temp = System.Text.Encoding.GetEncoding(1256).GetString(readBuffer, 0, bytes);
                        // Text after the first NUL in a chunk is dropped, and CR/LF are stripped
                        // so line endings never sit between data and the "$" check.
                        int end = temp.IndexOf("\0");
                        BufferData += (end >= 0 ? temp.Substring(0, end) : temp).Replace("\r", "").Replace("\n", "");
                        // The frame is dispatched as soon as "$" appears anywhere in the buffer.
                        // Any text after the "$" in the same chunk goes out with it rather than
                        // starting the next frame.
                        if (OnReciveDataFromClient != null && BufferData != null && BufferData.Contains("$"))
                        {
                            temp = BufferData;
                            BufferData = string.Empty;
                            OnReciveDataFromClient(this.ScaleAddress, this.ThisPort, temp);
                            this.Delivered = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while decoding or inside a handler discards the partial
                        // buffer, but the connection keeps reading.
                        Log.Instance.WriteNew(ex);
                        BufferData = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    // A failed read is logged and ends the loop.
                    Log.Instance.WriteNew(ex);
                    Flag = false;
                }
            }
            // Clearing Flag here also stops the watchdog within one five-second cycle, after which
            // the stream and client are closed.
            Flag = false;
            networkStream.Close();
            Client.Close();
        }
        /// <summary>
        /// Clearing Delivered before sending means WaitForResponce only succeeds on a frame that
        /// arrives after this call. BeginSend returns at once, and SendData finishes the send.
        /// </summary>
        public void OnSendDataToClient(string data)
        {
            this.Delivered = false;
            byte[] Buffer = Encoding.GetEncoding(1256).GetBytes(data);
            Client.Client.BeginSend(Buffer, 0, Buffer.Length, SocketFlags.None, new AsyncCallback(SendData), Client.Client);
        }
        /// <summary>
        /// Completes the asynchronous send. Errors are only logged, so a failed send shows up to
        /// the caller only as the following wait timing out.
        /// </summary>
        private void SendData(IAsyncResult iar)
        {
            System.Net.Sockets.Socket remote = (System.Net.Sockets.Socket)iar.AsyncState;
            try
            {
                remote.EndSend(iar);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        /// <summary>
        /// Polls Delivered every 100 ms up to count times, so the default of 60 waits about 6
        /// seconds and 150 waits about 15. On a reply it clears Delivered and returns true; on
        /// timeout it returns false. count must be at least 1: with 0 or less the i == count test
        /// never matches and only a reply ends the loop.
        /// </summary>
        private bool WaitForResponce(int count = 60)
        {
            int i = 0;

            #region While
            while (!this.Delivered)
            {
                Thread.Sleep(100);
                i++;
                if (i == count)
                    return false;
            } 
            #endregion

            this.Delivered = false;
            return true;
        }
        /// <summary>
        /// Wraps the upload in the I254 and I252 frames. Each product becomes one I7 frame carrying
        /// price, name, numeric type, code and barcode in bracketed fields. That frame uses
        /// product.ScaleName rather than the ScaleName argument. A product that times out raises no
        /// delivered event, and the loop moves on to the next one.
        /// </summary>
        public void SendProductListToScale(string ScaleName, List<ProductModel> productList)
        {
            #region StartConfigMode
            StartConfigMode(ScaleName); 
            #endregion

            productList.ForEach(product =>
            {
                this.OnSendDataToClient("@S" + product.ScaleName + ",I7,A" + product.MemoryNumber + ",D[" + product.Price + "][" + product.Name + "][" + ((int)product.Type).ToString() + "][" + product.Code + "][" + product.BarCode + "],$");

                #region WaitForResponce
                if (WaitForResponce())
                    if (OnDeliveredProductToCalmeniaClient != null)
                        OnDeliveredProductToCalmeniaClient(product.ScaleName, this.ScaleAddress, product);
                #endregion

            });

            #region StopConfigMode
            StopConfigMode(ScaleName); 
            #endregion
        }

        /// <summary>
        /// Sends a fixed frame without waiting for a reply.
        /// </summary>
        public void CallCalmeniaScale()
        {
            this.OnSendDataToClient("@S1,I255,A0,D0,$");
        }

        /// <summary>
        /// The config-style commands below are bracketed by this I254 frame and the I252 frame in
        /// StopConfigMode. Each bracket waits for a reply, but the result is ignored, so a timeout
        /// does not stop the sequence.
        /// </summary>
        private void StartConfigMode(string scaleName)
        {
            this.OnSendDataToClient("@S" + scaleName + ",I254,D0,$");
            WaitForResponce();
        }
        private void StopConfigMode(string scaleName)
        {
            this.OnSendDataToClient("@S" + scaleName + ",I252,D0,$");
            WaitForResponce();
        }

        /// <summary>
        /// Repeats the I206 request while replies keep arriving, answering each one with an I204
        /// frame that carries the MemoryNumber property. The first timeout ends the loop. This
        /// sequence is not wrapped in config mode.
        /// </summary>
        public void GetUnReadFactorsFromScale(string scaleName)
        {
            bool result = false;
            do
            {
                OnSendDataToClient("@S" + scaleName + ",I206,A0,D0,$");
                result = WaitForResponce();
                if (result)
                    SendAckFactorToScale(scaleName, MemoryNumber);
            } while (result);
        }

        public void SendAckFactorToScale(string scaleName, string memoryNumber)
        {
            OnSendDataToClient("@S" + scaleName + ",I204,A" + memoryNumber + ",D0,$");
            WaitForResponce();
        }

        /// <summary>
        /// Follows the shared pattern: enter config mode, send one request, wait once, leave config
        /// mode. Reply text reaches callers only through OnReciveDataFromClient, and nothing is
        /// returned. Arguments go into the A and D fields unchanged.
        /// </summary>
        public void GetProductListFromScale(string scaleName, string startIndex, string offset)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I9,A" + startIndex + ",D" + offset + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetDisplayInfo(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I100,A0,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetDateTime(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I101,A0,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        /// <summary>
        /// Four methods share code I102, with A0 to A3 choosing the variant. Only SetPassword puts
        /// data in the D field.
        /// </summary>
        public void DisablePassword(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I102,A0,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void EnablePassword(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I102,A1,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void SetPassword(string scaleName, string password)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I102,A2,D" + password + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetPassword(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I102,A3,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetScaleSerialNumber(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I103,A0,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        /// <summary>
        /// The I104 reads and the I105 writes use A0 to A6 as the field selector across the phone,
        /// header and footer methods.
        /// </summary>
        public void GetPhone1(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I104,A0,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetPhone2(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I104,A1,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetPhone3(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I104,A2,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetHeaderLine1(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I104,A3,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetHeaderLine2(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I104,A4,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetFooterLine1(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I104,A5,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetFooterLine2(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I104,A6,D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void SetPhone1(string scaleName, string Phone1)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I105,A0,D" + Phone1 + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void SetPhone2(string scaleName, string Phone2)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I105,A1,D" + Phone2 + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void SetPhone3(string scaleName, string Phone3)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I105,A2,D" + Phone3 + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void SetHeaderLine1(string scaleName, string HeaderLine1)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I105,A3,D" + HeaderLine1 + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }



        public void SetHeaderLine2(string scaleName, string HeaderLine2)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I105,A4,D" + HeaderLine2 + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void SetFooterLine1(string scaleName, string FooterLine1)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I105,A5,D" + FooterLine1 + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void SetFooterLine2(string scaleName, string FooterLine2)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I105,A6,D" + FooterLine2 + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void SetDailySaleState(string scaleName, string State)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I107,A" + State + ",D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void GetProductByMemoryNumber(string scaleName, string memoryNumber)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I8,A" + memoryNumber + ",D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void ClearProductFromScaleByMemoryNumber(string scaleName, string MemoryNumber)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I10,A" + MemoryNumber + ",D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        public void ClearAllProductFromMemory(string scaleName)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I12,A0,D0,$");
            // Waits 150 polls, about 15 seconds, instead of the default of about 6.
            WaitForResponce(150);
            StopConfigMode(scaleName);
        }

        public void FindFirstBlankMemoryNumber(string scaleName, string startMemoryNumberFrom)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I11,A" + startMemoryNumberFrom + ",D0,$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }

        /// <summary>
        /// The dateTime text goes into the D field unchanged, so its format is up to the caller.
        /// </summary>
        public void SetRealTimeClock(string scaleName, string dateTime)
        {
            StartConfigMode(scaleName);
            OnSendDataToClient("@S" + scaleName + ",I99,A0,D" + dateTime + ",$");
            WaitForResponce();
            StopConfigMode(scaleName);
        }
        #endregion
    }
}
