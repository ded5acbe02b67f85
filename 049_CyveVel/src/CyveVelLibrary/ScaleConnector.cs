/*
 * Drives a networked scale over one TCP connection using tab-separated, CRLF-terminated text
 * commands. ConnectToScale opens the socket, reads the device information block and starts a
 * background thread that checks the link every 3 seconds. Most other public methods either upload
 * a list (PLUs, hot keys, specs, texts, invoices) and parse it field by field, or build a command
 * block and push it to the scale. All command writes and reply reads go through the three
 * TCPConnection helpers, which share TcpClient, Stream and MemoryStream and claim TcpConnectDone
 * under _tcpLock, so only one exchange is on the wire at a time. Most public methods also guard
 * themselves with _transactionDone and report int codes instead of throwing, logging exceptions
 * through CreateErrorLog. A 3-second timer can pull invoices in the background and raise
 * InvoiceReceived.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Timers;
using System.Collections.Generic;
using System.Text;
using CyveVel;
using System.Net.NetworkInformation;

namespace CyveVel
{
    /// <summary>
    /// Holds the state of one scale session: endpoint, socket objects, busy flags, monitor thread
    /// and invoice timer. Separate scales therefore need separate instances.
    /// </summary>
    public class ScaleConnector
    {
        #region Veriable

        /// <summary>
        /// Backing field for IP. It is set in the constructor from the string passed in and used
        /// for the connect call, the ping and every error-log entry.
        /// </summary>
        internal IPAddress _IP;
        /// <summary>
        /// Backing field for Port. It is read only by TcpClient.Connect in ConnectToScale.
        /// </summary>
        internal int _port;
        /// <summary>
        /// Operation-level busy flag, where true means idle. A public method sets it false for its
        /// whole run and restores it in finally. It is a plain bool with no lock around it, unlike
        /// TcpConnectDone.
        /// </summary>
        internal bool _transactionDone = true;
        /// <summary>
        /// Drives periodic invoice retrieval. StartGetInvoice enables it; StopGetInvoice and
        /// DisconnectFromScale disable it. While it is enabled, IsConnected skips its own probe and
        /// relies on the invoice traffic instead.
        /// </summary>
        internal System.Timers.Timer CheckLogs;
        /// <summary>
        /// Keeps the monitor loop in CheckScaleConnection running. Clearing it, either in
        /// DisconnectFromScale or when the monitor finds the link down, ends that thread at its
        /// next check.
        /// </summary>
        internal bool CheckAutoStatus = true;
        /// <summary>
        /// Set true only by ConnectToScale after a reply containing INF. The TCPConnection helpers
        /// clear it on any I/O exception, which is how IsConnected and the guards in the public
        /// methods notice a dead link.
        /// </summary>
        internal bool ScaleConnected = false;
        /// <summary>
        /// Wire-level busy flag. TryBeginTcpTransaction claims it, and each helper releases it in
        /// finally. It stays false while a command is written, while its reply is read, and during
        /// the wait after a send.
        /// </summary>
        internal bool TcpConnectDone = true;
        /// <summary>
        /// Background thread running CheckScaleConnection. A new one is created on each successful
        /// ConnectToScale.
        /// </summary>
        internal Thread Connected = null;
        /// <summary>
        /// Thread started by the most recent timer tick to run GetInvoice. Each tick replaces the
        /// reference.
        /// </summary>
        internal Thread Logs = null;
        /// <summary>
        /// Filled by GetInvoice on each pass and handed to InvoiceReceived subscribers. A new list
        /// is assigned per pass, so a handler keeps the batch it was given.
        /// </summary>
        internal List<InvoiceHeader> ReceiveHeader = null;
        /// <summary>
        /// Created in ConnectToScale and null until then. A method that touches it before
        /// connecting throws and ends in its catch block.
        /// </summary>
        internal TcpClient TcpClient = null;
        /// <summary>
        /// Network stream of TcpClient. Every command is written here, and every reply is read from
        /// here.
        /// </summary>
        internal NetworkStream Stream = null;
        /// <summary>
        /// Accumulates the reply bytes of one exchange. Each read helper truncates it to zero
        /// before sending its command.
        /// </summary>
        internal MemoryStream MemoryStream = null;
        internal Ping ping = null;
        /// <summary>
        /// Derived from the version text in ConnectToScale and left unchanged when the version
        /// contains neither "2." nor "3.". GetPLU refuses to run when it is OldLSG.
        /// </summary>
        internal Model ScaleModel;
        /// <summary>
        /// Protects only the check-and-set of TcpConnectDone in TryBeginTcpTransaction.
        /// </summary>
        private readonly object _tcpLock = new object();

        /// <summary>
        /// Changing the address after connecting does not move the open socket. The new value
        /// affects only later ConnectToScale calls, pings and log entries.
        /// </summary>
        public IPAddress IP
        {
            get
            {
                return _IP;
            }

            set
            {
                _IP = value;
            }
        }

        /// <summary>
        /// Read only when ConnectToScale opens the socket, so a change applies to the next connect.
        /// </summary>
        public int Port
        {
            get
            {
                return _port;
            }

            set
            {
                _port = value;
            }
        }

        /// <summary>
        /// Device ID parsed from the information block by ConnectToScale or GetScaleDetail.
        /// GetInvoice and GetScaleInvoice copy it into each header's DeviceNo.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// When true, GetInvoice sends a delete command for each invoice right after parsing it.
        /// GetScaleInvoice does not consult this setting.
        /// </summary>
        public bool AutoDeleteInvoice
        {
            get;
            set;
        }

        #endregion

        #region Event

        /// <summary>
        /// Raised by GetInvoice on its worker thread, once per pass, after a reply with invoice
        /// records has been parsed. NewInvoice carries the whole batch.
        /// </summary>
        public event EventHandler<InvoiceReceivedEventArgs> InvoiceReceived;
        /// <summary>
        /// Raised by the monitor thread after it has found the link down and closed the connection.
        /// </summary>
        public event EventHandler DeviceDisconected;

        #endregion

        #region method

        /// <summary>
        /// Stores the endpoint and the auto-delete choice and prepares the invoice timer without
        /// starting it; no network activity happens here. IPAddress.Parse throws FormatException
        /// for text that is not an address, so a bad ip string fails construction.
        /// </summary>
        public ScaleConnector(string ip, int port, bool autodeleteinvoice)
        {
            IP = IPAddress.Parse(ip);
            Port = port;
            AutoDeleteInvoice = autodeleteinvoice;
            ping = new Ping();
            CheckLogs = new System.Timers.Timer();
            // At 3000 ms, the timer requests invoices about every 3 seconds once StartGetInvoice
            // enables it.
            CheckLogs.Interval = 3000;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler runs off
            // the caller's thread.
            CheckLogs.Elapsed += new ElapsedEventHandler(CheckLogs_Elapsed);
        }

        /// <summary>
        /// Claims the wire atomically. It returns false if another exchange holds it; otherwise it
        /// marks the wire busy and returns true. The caller must release the wire by setting
        /// TcpConnectDone back to true, which each helper does in its finally block.
        /// </summary>
        private bool TryBeginTcpTransaction()
        {
            lock (_tcpLock)
            {
                if (!TcpConnectDone) return false;
                TcpConnectDone = false;
                return true;
            }
        }

        /// <summary>
        /// Sends Command and reads until the accumulated reply contains BeginData followed later by
        /// EndData, then returns BeginData, the text between and EndData; bytes outside the markers
        /// are dropped. When the wire is busy it returns an empty string without any I/O. After a
        /// failure it also returns an empty string, clears ScaleConnected and logs the error. For
        /// the INF request, the result starts with "\r\nDWL\tINF", which puts "INF" at index 6; the
        /// callers' IndexOf(...) &gt; 0 tests rely on this.
        /// </summary>
        internal string TCPConnectionGetData(string Command, string BeginData, string EndData)
        {
            string ResultScale = string.Empty;
            // Busy and failure look identical to the caller, since both give an empty string.
            if (!TryBeginTcpTransaction()) { return ResultScale; }
            try
            {
                byte[] CommandBytes = System.Text.Encoding.UTF8.GetBytes(Command);
                string ReceipData = string.Empty;
                string ExtractData = string.Empty;
                // Clears bytes left from the previous exchange so they cannot satisfy the marker
                // search for this one.
                MemoryStream.SetLength(0);
                Stream.Write(CommandBytes, 0, CommandBytes.Length);
                // The buffer is sized from the socket's receive buffer. A single read may bring
                // any fragment of the reply.
                byte[] readBuffer = new byte[TcpClient.ReceiveBufferSize];
                while (true)
                {
                    // Blocks for up to ReceiveTimeout. A timeout surfaces as an IOException and
                    // goes to the catch, which is how the 100 ms probe in IsConnected detects a
                    // silent scale.
                    int numBytesRead = Stream.Read(readBuffer, 0, readBuffer.Length);
                    // A zero-byte read means the peer closed the socket. Turning it into an
                    // exception routes it through the same disconnect handling instead of looping
                    // forever on empty reads.
                    if (numBytesRead == 0) throw new IOException("Connection closed by scale");
                    MemoryStream.Write(readBuffer, 0, numBytesRead);
                    // The whole buffer is decoded again after every read. Markers, or a multi-byte
                    // character, split across two reads are therefore found once the second part
                    // arrives.
                    ReceipData = System.Text.Encoding.UTF8.GetString(MemoryStream.ToArray());
                    ExtractData = ExtractString(ReceipData, BeginData, EndData);
                    // ExtractString returns null until both markers can be located, so the loop
                    // keeps reading.
                    if (ExtractData == null) continue;
                    // Puts the markers back around the extracted body so callers can search for
                    // tag names such as INF or REE inside it.
                    ReceipData = BeginData + ExtractData + EndData;
                    break;
                }
                return ReceipData;
            }
            catch (Exception ex)
            {
                // Any exception during the exchange is treated as a lost link; IsConnected and the
                // public guards see this flag.
                ScaleConnected = false;
                CreateErrorLog.InsertErrorLog("TCPConnectionGetData", IP.ToString(), ex.Message);
                return ResultScale;
            }
            finally
            {
                // Released even after a failure so that later exchanges are not blocked.
                TcpConnectDone = true;
            }
        }

        /// <summary>
        /// Works like TCPConnectionGetData but takes only an end marker. It returns the whole
        /// accumulated reply, leading bytes included, as soon as that reply contains EndData. The
        /// PLU, SCP, TMS and TMT uploads use it and skip the first lines themselves. It returns an
        /// empty string when the wire is busy or after a failure; a failure also clears
        /// ScaleConnected.
        /// </summary>
        internal string TCPConnectionGetScaleData(string Command, string EndData)
        {
            string ResultScale = string.Empty;
            if (!TryBeginTcpTransaction()) { return ResultScale; }
            string result = "";
            try
            {
                byte[] CommandBytes = System.Text.Encoding.UTF8.GetBytes(Command);
                string ReceipData = string.Empty;
                // Resets the accumulator so the EndData test below sees only this exchange's
                // bytes.
                MemoryStream.SetLength(0);
                Stream.Write(CommandBytes, 0, CommandBytes.Length);
                byte[] readBuffer = new byte[TcpClient.ReceiveBufferSize];
                while (true)
                {
                    int numBytesRead = Stream.Read(readBuffer, 0, readBuffer.Length);
                    // A closed socket becomes an exception here, just as in TCPConnectionGetData.
                    if (numBytesRead == 0) throw new IOException("Connection closed by scale");
                    MemoryStream.Write(readBuffer, 0, numBytesRead);
                    ReceipData = System.Text.Encoding.UTF8.GetString(MemoryStream.ToArray());

                    // Checks the whole text received so far, so an end marker spread over two
                    // reads is still found.
                    if (ReceipData.Contains(EndData))
                    {
                        result = System.Text.Encoding.UTF8.GetString(MemoryStream.ToArray());
                        break;
                    }

                }
                return result;

            }
            catch (Exception ex)
            {
                ScaleConnected = false;
                CreateErrorLog.InsertErrorLog("TCPConnectionGetScaleData", IP.ToString(), ex.Message);
                return ResultScale;
            }
            finally
            {
                TcpConnectDone = true;
            }
        }

        /// <summary>
        /// Writes Command without reading any reply, then sleeps Timeout milliseconds while still
        /// holding the wire, so no other exchange starts during the wait. It returns 4 when the
        /// wire is busy, 5 after a write failure (which also clears ScaleConnected), and 0
        /// otherwise. Callers scale the wait to the payload; SendPLU, for example, passes 50 ms per
        /// item.
        /// </summary>
        internal int TCPConnectionSendData(string Command, int Timeout)
        {
            if (!TryBeginTcpTransaction()) { return 4; }
            try
            {
                byte[] CommandBytes = System.Text.Encoding.UTF8.GetBytes(Command);
                Stream.Write(CommandBytes, 0, CommandBytes.Length);
                // The wire stays claimed during the sleep because TcpConnectDone is released only
                // in finally.
                Thread.Sleep(Timeout);
                return 0;
            }
            catch (Exception ex)
            {
                ScaleConnected = false;
                CreateErrorLog.InsertErrorLog("TCPConnectionSendData", IP.ToString(), ex.Message);
                return 5;
            }
            finally
            {
                TcpConnectDone = true;
            }
        }

        /// <summary>
        /// Returns 4 while another operation is marked busy, 0 when the socket reports connected
        /// and 1 otherwise. TcpClient.Connected reflects the state as of the last socket operation,
        /// so this sends nothing to the scale. Before ConnectToScale, TcpClient is null, the access
        /// throws and the result is 5.
        /// </summary>
        public int CheckStatus()
        {
            if (!_transactionDone) { return 4; }
            try
            {
                if (TcpClient.Connected)
                    return 0;
                else
                    return 1;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("CheckStatus", IP.ToString(), ex.Message);
                return 5;
            }
        }

        /// <summary>
        /// Body of the monitor thread. Every 3 seconds it asks IsConnected; on the first failure it
        /// tears the connection down, raises DeviceDisconected once and exits because
        /// CheckAutoStatus has been cleared. Exceptions inside an iteration are logged, and the
        /// loop carries on.
        /// </summary>
        internal void CheckScaleConnection()
        {
            while (CheckAutoStatus)
            {
                Thread.Sleep(3000);
                // Rechecked after the sleep so that a disconnect requested during the wait ends
                // the loop without a final probe.
                if (!CheckAutoStatus) break;
                try
                {

                    if (!IsConnected())
                    {
                        // Forced to idle because DisconnectFromScale returns 4 while an operation
                        // is marked busy; without this line the teardown could be skipped.
                        _transactionDone = true;
                        // Cleared before the disconnect so this loop ends even if the close below
                        // throws.
                        CheckAutoStatus = false;
                        DisconnectFromScale();
                        // The handler runs on this monitor thread, not on the thread that
                        // connected.
                        if (DeviceDisconected != null)
                            DeviceDisconected(this, new EventArgs());
                    }
                }
                catch (Exception ex)
                {
                    CreateErrorLog.InsertErrorLog("CheckScaleConnection", IP.ToString(), ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns false at once if the socket already reports disconnected. Otherwise, when the
        /// invoice timer is off, it sends a time-upload command with 100 ms timeouts purely as a
        /// probe. The probe's reply is ignored; only a failure matters, because the helper clears
        /// ScaleConnected on any exception. When the timer is on, the periodic invoice traffic
        /// plays that role and no probe is sent. The final answer is ScaleConnected.
        /// </summary>
        internal bool IsConnected()
        {
            #region new

            if (!TcpClient.Connected)
                return false;
            try
            {
                if (!CheckLogs.Enabled)
                {
                    // These short timeouts remain on the socket until a later method assigns its
                    // own.
                    TcpClient.SendTimeout = 100;
                    TcpClient.ReceiveTimeout = 100;
                    // If another exchange holds the wire, the helper returns at once without
                    // probing, and ScaleConnected keeps its previous value.
                    TCPConnectionGetData("UPL	TIM	\r\n", "", "");
                }
                if (!ScaleConnected)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("IsConnected", IP.ToString(), ex.Message);
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Re-reads the device information block over the open connection, parses MAC, store name,
        /// name, ID and version from it, and updates this.ID. It returns 4 when busy, 1 when not
        /// connected, 5 when the exchange yields nothing or parsing throws, 2 when the reply has no
        /// INF tag, and 0 with the filled detail otherwise. The parsing matches ConnectToScale,
        /// except that ScaleModel is not touched here.
        /// </summary>
        public ScaleDetail GetScaleDetail()
        {
            ScaleDetail result = new ScaleDetail();
            if (_transactionDone == false)
            {
                result.Result = 4;
                return result;
            }
            if (ScaleConnected == false)
            {
                result.Result = 1;
                return result;
            }
            // Marks the operation busy for the rest of the call. The finally block below restores
            // it on every return path.
            _transactionDone = false;
            string ResultC = "";
            string ID = "";
            string Mac = "";
            string Name = "";
            string StoreName = "";
            string Version = "";
            try
            {
                // Asks for the information block and keeps only the text from "\r\nDWL\tINF"
                // through "END\tINF\t\r\n".
                ResultC = TCPConnectionGetData("UPL" + "\t" + "INF" + "\t" + "\r\n", "\r\nDWL" + "\t" + "INF", "END" + "\t" + "INF" + "\t" + "\r\n");
                if (ResultC == "")
                {
                    result.Result = 5;
                    return result;
                }

                // The reply starts with "\r\nDWL\tINF", so INF sits at index 6. A result of 0 or
                // -1 means there is no usable block.
                if (ResultC.IndexOf("INF") > 0)
                {
                    // Cutting at IndexOf("INF") + 1 leaves "NF...". The later IndexOf("INF") on
                    // this text therefore finds the following INF occurrence rather than this one.
                    ResultC = ResultC.Substring(ResultC.IndexOf("INF") + 1, ResultC.Length - ResultC.IndexOf("INF") - 1);
                    // ResultD is a side copy used only to extract the MAC. The code skips past the
                    // INM tag and then past the next tab, and takes the text up to the following
                    // tab.
                    string ResultD = ResultC.Substring(ResultC.IndexOf("INM") + 1, ResultC.Length - ResultC.IndexOf("INM") - 1);
                    ResultD = ResultD.Substring(ResultD.IndexOf("\t") + 1, ResultD.Length - ResultD.IndexOf("\t") - 1);
                    Mac = ResultD.Substring(0, ResultD.IndexOf("\t"));
                    // Moves ResultC to just after the next INF occurrence. The store name, name
                    // and ID fields are counted from there.
                    ResultC = ResultC.Substring(ResultC.IndexOf("INF") + 1, ResultC.Length - ResultC.IndexOf("INF") - 1);
                    int i = 0;
                    // Each of the three passes steps over one tab. Pass 0 reads the first field as
                    // the store name, pass 1 reads the second as the name, and pass 2 only
                    // advances, so the third field becomes the ID below.
                    for (i = 0; i < 3; i++)
                    {
                        int j = ResultC.IndexOf("\t");
                        ResultC = ResultC.Substring(j + 1, ResultC.Length - j - 1);
                        if (i == 0)
                        {
                            StoreName = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        }
                        if (i == 1)
                        {
                            Name = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        }
                    }
                    // After the three passes the text starts at the ID field, and the code then
                    // steps past it to look for the version.
                    ID = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    // The version runs from the first V up to the next tab. If a lowercase v is
                    // also present, the next block overrides it. A V at index 0 fails the > 0
                    // test.
                    if (ResultC.IndexOf("V") > 0)
                    {
                        Version = ResultC.Substring(ResultC.IndexOf("V"), ResultC.IndexOf("\t") - ResultC.IndexOf("V"));
                    }
                    if (ResultC.IndexOf("v") > 0)
                    {
                        Version = ResultC.Substring(ResultC.IndexOf("v"), ResultC.IndexOf("\t") - ResultC.IndexOf("v"));
                    }
                    result.Name = Name;
                    result.IP = IP;
                    result.Mac = Mac;
                    // Int32.Parse throws on non-numeric ID text, and the catch turns that into
                    // result 5.
                    result.ID = Int32.Parse(ID);
                    result.StoreName = StoreName;
                    result.Version = Version;
                    result.Result = 0;
                    this.ID = Int32.Parse(ID);
                    return result;
                }

                result.Result = 2;
                return result;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("GetScaleDetail", IP.ToString(), ex.Message);
                result.Result = 5;
                return result;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Pings the scale with a 1000 ms timeout and returns true only on IPStatus.Success.
        /// Exceptions from Ping are logged and count as unreachable. ConnectToScale uses this check
        /// to fail fast with code 1 before opening a socket.
        /// </summary>
        internal bool CheckNetworkConnection()
        {
            Ping ping = new Ping();
            try
            {
                PingReply reply = ping.Send(this.IP, 1000);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("CheckNetworkConnection", IP.ToString(), ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the TCP session. It returns 4 when busy, 7 when already connected and 1 when the
        /// ping fails. Otherwise it creates a fresh TcpClient and MemoryStream, connects and
        /// requests the information block. If the reply holds INF, it marks the session connected,
        /// starts the monitor thread and parses the same fields as GetScaleDetail. An empty reply
        /// gives 5, a reply without INF gives 2, and any exception (refused connect, parse failure)
        /// gives 5.
        /// </summary>
        public ScaleDetail ConnectToScale()
        {
            ScaleDetail result = new ScaleDetail();
            if (_transactionDone == false)
            {
                result.Result = 4;
                return result;
            }
            if (ScaleConnected == true)
            {
                result.Result = 7;
                return result;
            }
            // Runs before the busy flag is taken, so an unreachable scale costs at most the 1000
            // ms ping.
            if (CheckNetworkConnection() == false)
            {
                result.Result = 1;
                return result;
            }
            _transactionDone = false;
            string ResultC = "";
            string ID = "";
            string Mac = "";
            string Name = "";
            string StoreName = "";
            string Version = "";
            try
            {
                // New objects are created on every connect, so a reconnect after
                // DisconnectFromScale does not reuse the closed ones.
                TcpClient = new TcpClient();
                MemoryStream = new MemoryStream();
                // 1,000,000,000 ms is roughly 11.6 days, so reads and writes effectively block
                // until data arrives or the peer closes.
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // Throws a SocketException when the port does not accept; the catch turns that
                // into 5.
                TcpClient.Connect(IP.ToString(), Port);
                Stream = TcpClient.GetStream();
                // The first exchange on the new stream doubles as the handshake; the helper
                // returns an empty string if nothing usable arrives.
                ResultC = TCPConnectionGetData("UPL" + "\t" + "INF" + "\t" + "\r\n", "\r\nDWL" + "\t" + "INF", "END" + "\t" + "INF" + "\t" + "\r\n");
                if (ResultC == "")
                {
                    result.Result = 5;
                    return result;
                }

                if (ResultC.IndexOf("INF") > 0)
                {
                    // The connection state, the monitor flag and the monitor thread are set as
                    // soon as the INF tag is seen, before any field is parsed.
                    ScaleConnected = true;
                    CheckAutoStatus = true;
                    Connected = new Thread(new ThreadStart(this.CheckScaleConnection));
                    // Runs as a background thread, so it does not keep the process alive once the
                    // foreground threads end.
                    Connected.IsBackground = true;
                    Connected.Start();
                    // From here on the parsing steps are the same as in GetScaleDetail: first the
                    // MAC via INM, then store name, name and ID after the next INF, then the
                    // version.
                    ResultC = ResultC.Substring(ResultC.IndexOf("INF") + 1, ResultC.Length - ResultC.IndexOf("INF") - 1);
                    string ResultD = ResultC.Substring(ResultC.IndexOf("INM") + 1, ResultC.Length - ResultC.IndexOf("INM") - 1);
                    ResultD = ResultD.Substring(ResultD.IndexOf("\t") + 1, ResultD.Length - ResultD.IndexOf("\t") - 1);

                    Mac = ResultD.Substring(0, ResultD.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("INF") + 1, ResultC.Length - ResultC.IndexOf("INF") - 1);
                    int i = 0;
                    for (i = 0; i < 3; i++)
                    {
                        int j = ResultC.IndexOf("\t");
                        ResultC = ResultC.Substring(j + 1, ResultC.Length - j - 1);
                        if (i == 0)
                        {
                            StoreName = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        }
                        if (i == 1)
                        {
                            Name = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        }
                    }
                    ID = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    if (ResultC.IndexOf("V") > 0)
                    {
                        Version = ResultC.Substring(ResultC.IndexOf("V"), ResultC.IndexOf("\t") - ResultC.IndexOf("V"));
                    }
                    if (ResultC.IndexOf("v") > 0)
                    {
                        Version = ResultC.Substring(ResultC.IndexOf("v"), ResultC.IndexOf("\t") - ResultC.IndexOf("v"));
                    }
                    result.Name = Name;
                    result.IP = IP;
                    result.Mac = Mac;
                    result.ID = Int32.Parse(ID);
                    result.StoreName = StoreName;
                    result.Version = Version;
                    // The version text picks the model. "2." gives OldLSG and "3." gives LSG,
                    // tested in that order, so "V2.3" maps to OldLSG. Any other version leaves
                    // ScaleModel as it was.
                    if (Version.Contains("2."))
                        ScaleModel = Model.OldLSG;
                    else if (Version.Contains("3."))
                        ScaleModel = Model.LSG;
                    result.Result = 0;
                    this.ID = Int32.Parse(ID);
                    return result;
                }

                result.Result = 2;
                return result;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("ConnectToScale", IP.ToString(), ex.Message);
                result.Result = 5;
                return result;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Stops the monitor loop and the invoice timer before closing the socket and streams, so
        /// the loop exits at its next check and the timer stops ticking. It returns 4 when an
        /// operation is marked busy, 3 if closing throws (for example when never connected and
        /// TcpClient is null), and 0 otherwise.
        /// </summary>
        public int DisconnectFromScale()
        {
            if (!_transactionDone) { return 4; }
            try
            {
                // Cleared first so that any guard checked from this point on reports the session
                // as not connected.
                ScaleConnected = false;
                CheckAutoStatus = false;
                CheckLogs.Enabled = false;
                // Closing the client releases the socket. The streams are closed after it.
                TcpClient.Close();
                MemoryStream.Close();
                Stream.Close();
                return 0;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("DisconnectFromScale", IP.ToString(), ex.Message);
                return 3;
            }
        }

        /// <summary>
        /// Starts the 3000 ms timer; each tick starts GetInvoice on a new thread. It returns 0, or
        /// 8 if enabling throws. The connection is not checked here; failures inside GetInvoice are
        /// only logged.
        /// </summary>
        public int StartGetInvoice()
        {
            try
            {
                CheckLogs.Enabled = true;
                return 0;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("StartGetInvoice", IP.ToString(), ex.Message);
                return 8;
            }
        }

        /// <summary>
        /// Stops further ticks, while a GetInvoice already running finishes its pass. It returns 0,
        /// or 8 on an exception.
        /// </summary>
        public int StopGetInvoice()
        {
            try
            {
                CheckLogs.Enabled = false;
                return 0;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("StopGetInvoice", IP.ToString(), ex.Message);
                return 8;
            }
        }

        /// <summary>
        /// Hands each tick's work to a new thread. Overlapping ticks do not stack up work, because
        /// GetInvoice returns at once while _transactionDone is false.
        /// </summary>
        protected void CheckLogs_Elapsed(object sender, ElapsedEventArgs e)
        {
            Logs = new Thread(new ThreadStart(this.GetInvoice));
            Logs.Start();
        }

        /// <summary>
        /// Timer-driven invoice pull. It requests the report records, parses every invoice and its
        /// detail lines into ReceiveHeader, optionally deletes each invoice on the scale, and
        /// raises InvoiceReceived once for the batch. It skips silently when another operation is
        /// running and raises nothing when the reply has no REE record. Exceptions are only logged,
        /// and an exception ends the pass without raising the event.
        /// </summary>
        internal void GetInvoice()
        {
            // A busy session is not an error here; the next tick simply tries again.
            if (!_transactionDone)
                return;
            _transactionDone = false;
            string ResultC = string.Empty;
            try
            {
                // Overrides any short timeouts left on the socket by an earlier IsConnected probe.
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // The result is framed from "\r\nDWL\tREP" to "END\tREP\t\r\n". It is empty when
                // the wire was busy or the exchange failed, and then no REE check below succeeds.
                ResultC = TCPConnectionGetData("UPL\tREP\t1\t\r\n",
                                                                "\r\nDWL\tREP",
                                                                            "END\tREP\t\r\n");
                // Because the reply begins with the DWL header, an REE record, if present, sits at
                // a positive index.
                if (ResultC.IndexOf("REE\t") > 0)
                {
                    int unit = 0;
                    int type = 0;
                    string DateTime = "";
                    string text = "";
                    string Text2 = "";
                    string Text3 = "";
                    string Text4 = "";
                    string PLUName = "";
                    int fid = 0;
                    int sid = 0;
                    int salesman = 0;
                    int subID = 0;
                    int plu = 0;
                    int CLS = 0;
                    int Dept = 0;
                    int procorid = 0;
                    decimal totalprice;
                    totalprice = 0;
                    decimal amount;
                    amount = 0;
                    decimal serprice;
                    serprice = 0;
                    decimal tundprice;
                    tundprice = 0;
                    decimal packprice;
                    packprice = 0;
                    string Sl = "";
                    double temp = 0;
                    double temj = 0;
                    int LastR = 0;
                    // A new list is created on each pass, so the previous batch stays with whoever
                    // received it through the event.
                    ReceiveHeader = new List<InvoiceHeader>();
                    // Each of these two skips moves past one "\r\n" plus one character, which
                    // leaves that break's "\n" at the front of the remainder. Together they step
                    // over the first two line breaks.
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);

                    // One iteration per invoice header. The loop ends when no REE tag remains
                    // after index 0.
                    while (ResultC.IndexOf("REE\t") > 0)
                    {
                        LastR = 0;
                        // Drops the record tag. The fields that follow are year, month, day, hour,
                        // minute and second, then fid, sid and salesman.
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string year = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string month = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string day = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string hours = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string minutes = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string seconds = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        // Builds text such as "2024-03-07 09:05:00" from year "24", month "03",
                        // day "07" and so on. The fields are copied as sent, without padding or
                        // validation.
                        DateTime = "20" + year + "-" + month + "-" + day + " " + hours + ":" + minutes + ":" + seconds;
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // Convert.ToInt32 throws on non-numeric text, which sends the whole pass
                        // into the catch.
                        fid = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        sid = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        salesman = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        InvoiceHeader ReceiveHeaders = new InvoiceHeader
                        {
                            DeviceNo = ID,
                            DateTime = DateTime,
                            FID = fid,
                            SID = sid,
                            Salesman = salesman,
                            DeviceIP = IP.ToString()
                        };
                        // Every detail parsed below belongs to this header until the inner loop
                        // ends.
                        ReceiveHeaders.Details = new List<InvoiceDetails>();
                        // One iteration per detail line. LastR becomes 1 when the line after a
                        // detail is not another RES line.
                        while (LastR == 0)
                        {
                            // Advances past the first 'S' in the remaining text and then past the
                            // next tab, which drops the detail record's tag before subID.
                            ResultC = ResultC.Substring(ResultC.IndexOf("S") + 1, ResultC.Length - ResultC.IndexOf("S") - 1);
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            subID = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);

                            // Amounts arrive as "mantissa,exponent": "12500,2" gives 12500 / 10^2
                            // = 125. The int parse means a mantissa outside Int32 range throws.
                            // The value is computed in double and then converted to decimal.
                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            totalprice = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            plu = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);

                            CLS = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            Dept = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);

                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            // Same mantissa/exponent decoding as the total price, applied to the
                            // next field.
                            packprice = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            amount = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            unit = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            type = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            serprice = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            // The four text fields are taken verbatim up to each tab, so an empty
                            // field yields an empty string.
                            text = ResultC.Substring(0, ResultC.IndexOf("\t"));     //TextReceipt1
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            Text2 = ResultC.Substring(0, ResultC.IndexOf("\t"));      //TextReceipt2
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            Text3 = ResultC.Substring(0, ResultC.IndexOf("\t"));  //TextReceipt3
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            Text4 = ResultC.Substring(0, ResultC.IndexOf("\t"));      //TextReceipt4
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);

                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            tundprice = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            procorid = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            PLUName = ResultC.Substring(0, ResultC.IndexOf("\t"));
                            // Moves to the next line, which is either another detail line (RES) or
                            // the line closing this invoice.
                            ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                            // The first field of that line decides whether this invoice has more
                            // detail lines.
                            Sl = ResultC.Substring(0, ResultC.IndexOf("\t"));
                            if (Sl.IndexOf("RES") >= 0)
                                LastR = 0;
                            else
                            {
                                // Skips the closing line so the outer loop resumes at the next REE
                                // record.
                                ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                                LastR = 1;
                            }

                            // The casts to InvoiceType and InvoicUnitType accept any integer,
                            // including values that name no member.
                            InvoiceDetails Details = new InvoiceDetails()
                            {
                                Amount = amount,
                                Class = CLS,
                                CoFID = procorid,   // ProcessorId
                                Cost = packprice,   // PackPrice
                                Dept = Dept,
                                InvoiceType = (InvoiceType)type,
                                PLU = plu,
                                PLUName = PLUName,
                                SubID = subID,
                                Tax = serprice,    // Service prices
                                Text1 = text,       //TextReceipt1
                                Text2 = Text2,       //TextReceipt2
                                Text3 = Text3,   //TextReceipt3
                                Text4 = Text4,       //TextReceipt4
                                TotalPrice = totalprice,
                                Unit = (InvoicUnitType)unit,    // Unit
                                UnitPrice = tundprice       // unitprice

                            };
                            ReceiveHeaders.Details.Add(Details);
                        }
                        // The header is added only after all its detail lines have been parsed, so
                        // an exception mid-invoice leaves it out.
                        ReceiveHeader.Add(ReceiveHeaders);
                        // Uses this invoice's fid. DeleteInvoice checks only ScaleConnected, and
                        // the read exchange has already released the wire, so this call is not
                        // refused by either busy flag. Its result code is ignored.
                        if (AutoDeleteInvoice == true)
                            DeleteInvoice(fid);
                    }
                    // Fires once per pass with all parsed invoices; subscribers run on this worker
                    // thread.
                    InvoiceReceivedEventArgs e = new InvoiceReceivedEventArgs();
                    e.NewInvoice = ReceiveHeader;
                    if (InvoiceReceived != null)
                        InvoiceReceived(this, e);
                }
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("GetInvoice", IP.ToString(), ex.Message);
            }
            finally
            {
                // Released on every exit path, including the early return when no REE record is
                // present.
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Returns the text between the first start and the next end after it, or null when the
        /// markers cannot be located. A failed lookup surfaces as an exception from Substring: if
        /// end is missing, IndexOf returns -1, the negative length throws, and the catch converts
        /// that to null. With s = "xxAByyCD", start "AB" and end "CD", startIndex = 2 + 2 = 4,
        /// endIndex = 6, and the result is "yy".
        /// </summary>
        internal string ExtractString(string s, string start, string end)
        {
            try
            {
                Int32 startIndex = s.IndexOf(start) + start.Length;
                // The end marker is searched only after the start marker, so an end marker that
                // appears earlier in the text is ignored.
                Int32 endIndex = s.IndexOf(end, startIndex);
                return s.Substring(startIndex, endIndex - startIndex);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Synchronous counterpart of GetInvoice. It sends the same request and uses the same
        /// parser, but returns the invoices instead of raising an event and never deletes them.
        /// Each parsed header carries Result 0. When the call cannot deliver invoices, the list
        /// holds a header whose Result is 4 (busy), 1 (not connected), 5 (empty reply), 2 (no REE
        /// record) or 3 (exception).
        /// </summary>
        public List<InvoiceHeader> GetScaleInvoice()
        {
            List<InvoiceHeader> results = new List<InvoiceHeader>();
            InvoiceHeader invoices = new InvoiceHeader();
            if (_transactionDone == false)
            {
                invoices.Result = 4;
                results.Add(invoices);
                return results;
            }
            if (ScaleConnected == false)
            {
                invoices.Result = 1;
                results.Add(invoices);
                return results;
            }
            // Held busy until finally, so the timer-driven GetInvoice stays out while this call
            // runs.
            _transactionDone = false;
            string ResultC = string.Empty;
            try
            {
                byte[] CommandBytes = System.Text.Encoding.UTF8.GetBytes("UPL	REP	1	\r\n");
                string ReceipData = string.Empty;

                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                ResultC = TCPConnectionGetData("UPL	REP	1	\r\n",
                                                        "\r\nDWL	REP",
                                                                    "END	REP	\r\n");
                // An empty result covers both a busy wire and a failed exchange.
                if (ResultC == "")
                {
                    invoices.Result = 5;
                    results.Add(invoices);
                    return results;
                }

                if (ResultC.IndexOf("REE	") > 0)
                {
                    int unit = 0;
                    int type = 0;
                    string DateTime = "";
                    string text = "";
                    string Text2 = "";
                    string Text3 = "";
                    string Text4 = "";
                    string PLUName = "";
                    int fid = 0;
                    int sid = 0;
                    int salesman = 0;
                    int subID = 0;
                    int plu = 0;
                    int CLS = 0;
                    int Dept = 0;
                    int procorid = 0;
                    decimal totalprice;
                    totalprice = 0;
                    decimal amount;
                    amount = 0;
                    decimal serprice;
                    serprice = 0;
                    decimal tundprice;
                    tundprice = 0;
                    decimal packprice;
                    packprice = 0;
                    string Sl = "";

                    double temp = 0;
                    double temj = 0;
                    int LastR = 0;

                    // Steps over the first two line breaks exactly as GetInvoice does.
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    while (ResultC.IndexOf("REE	") > 0)
                    {
                        LastR = 0;
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string year = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string month = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string day = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string hours = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string minutes = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        string seconds = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        DateTime = "20" + year + "-" + month + "-" + day + " " + hours + ":" + minutes + ":" + seconds;
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        fid = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        sid = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        salesman = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        // A fresh header per invoice. Reusing the variable means the catch below
                        // marks whichever header it refers to at that moment.
                        invoices = new InvoiceHeader();
                        invoices.DeviceNo = ID;
                        invoices.Result = 0;
                        invoices.DateTime = DateTime;
                        invoices.FID = fid;
                        invoices.SID = sid;
                        invoices.Salesman = salesman;
                        invoices.DeviceIP = IP.ToString();
                        invoices.Details = new List<InvoiceDetails>();
                        // The inner loop reads detail lines until the line after a detail is not a
                        // RES line; the parsing is the same as in GetInvoice.
                        while (LastR == 0)
                        {
                            ResultC = ResultC.Substring(ResultC.IndexOf("S") + 1, ResultC.Length - ResultC.IndexOf("S") - 1);
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            subID = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);

                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            totalprice = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            plu = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);

                            CLS = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            Dept = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);

                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            packprice = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            amount = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            unit = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));

                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            type = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));

                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            serprice = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            text = ResultC.Substring(0, ResultC.IndexOf("\t"));     //TextReceipt1
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            Text2 = ResultC.Substring(0, ResultC.IndexOf("\t"));      //TextReceipt2
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            Text3 = ResultC.Substring(0, ResultC.IndexOf("\t"));  //TextReceipt3
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            Text4 = ResultC.Substring(0, ResultC.IndexOf("\t"));      //TextReceipt4
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);

                            temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                            ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                            temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            tundprice = Convert.ToDecimal(temp / Math.Pow(10, temj));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            procorid = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                            PLUName = ResultC.Substring(0, ResultC.IndexOf("\t"));
                            ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                            Sl = ResultC.Substring(0, ResultC.IndexOf("\t"));
                            if (Sl.IndexOf("RES") >= 0)
                                LastR = 0;
                            else
                            {
                                ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                                LastR = 1;
                            }

                            InvoiceDetails Details = new InvoiceDetails()
                            {
                                Amount = amount,
                                Class = CLS,
                                CoFID = procorid,   // ProcessorId
                                Cost = packprice,   // PackPrice
                                Dept = Dept,
                                InvoiceType = (InvoiceType)type,
                                PLU = plu,
                                PLUName = PLUName,
                                SubID = subID,
                                Tax = serprice,    // Service prices
                                Text1 = text,       //TextReceipt1
                                Text2 = Text2,       //TextReceipt2
                                Text3 = Text3,   //TextReceipt3
                                Text4 = Text4,       //TextReceipt4
                                TotalPrice = totalprice,
                                Unit = (InvoicUnitType)unit,    // Unit
                                UnitPrice = tundprice       // unitprice

                            };
                            invoices.Details.Add(Details);

                        }
                        // Added after its details are complete, and with Result already set to 0.
                        results.Add(invoices);
                    }
                    return results;
                }
                // Reached when the reply holds no REE record. The status header is then the only
                // entry in the list.
                invoices.Result = 2;
                results.Add(invoices);
                return results;
            }
            catch (Exception ex)
            {
                // Marks and appends whatever header invoices currently refers to. After some
                // records have been parsed, that is the last header built.
                invoices.Result = 3;
                results.Add(invoices);
                CreateErrorLog.InsertErrorLog("GetScaleInvoice", IP.ToString(), ex.Message);
                return results;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Sends a clear-report command for one invoice number followed by the clear terminator,
        /// then waits 100 ms. It returns 1 when not connected, 8 if setting timeouts throws, and
        /// otherwise TCPConnectionSendData's code (0, 4 for a busy wire, 5 for a write failure). It
        /// does not check _transactionDone, which lets GetInvoice call it in the middle of an
        /// operation.
        /// </summary>
        public int DeleteInvoice(int FID)
        {
            if (ScaleConnected == false)
                return 1;
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // For FID 17 this produces "CLR\tREP\t17\t\r\nCLR\tEND\t\r\n".
                string Command = "CLR\tREP\t" + FID.ToString() + "\t" + "\r\n" + "CLR\tEND\t\r\n";
                int i = TCPConnectionSendData(Command, 100);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("DeleteInvoice", IP.ToString(), ex.Message);
                return 8;
            }
        }

        /// <summary>
        /// Sends a PLU batch in two writes. The first write carries the clear commands for items
        /// whose SendType is CLR; the second carries one DWL PLU block with a line per other item.
        /// Each write is followed by a wait of 50 ms per item in the whole list (20 items give 1000
        /// ms), and 200 ms separate the two writes. The method returns 4 when busy, 1 when not
        /// connected, 6 if building the text throws, and otherwise the code of the second write;
        /// the first write's code is overwritten.
        /// </summary>
        public int SendPLU(List<PluItems> Plus)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            string Command = "";
            string CommandCLR = "";
            string TextCommand = "";
            string TextCommandCLR = "";
            string TypeOfSend = "";
            int numOfsend = 0;
            try
            {
                List<PluItems> Plunewds = new List<PluItems>();
                Plunewds = Plus;
                // The item count drives both waits below, whether or not an item is a clear.
                numOfsend = Plunewds.Count;
                foreach (PluItems item in Plunewds)
                {
                    // The send type is compared by its enum name, so only a member named CLR takes
                    // the clear path; any other value is written as a full record.
                    TypeOfSend = item.SendType.ToString();
                    if (TypeOfSend == "CLR")
                        CommandCLR = CommandCLR + "CLR\tPLU\t" + item.PluNo + "\t\r\nCLR\tEND\t\r\n";
                    else
                    {
                        // A record is one CRLF-terminated line of tab-separated fields in a fixed
                        // order, with zero fields filling positions this class never sets.
                        // SendKeys builds the same layout, and GetPLU reads it back with skips.
                        Command = Command + "PLU" + "\t";
                        Command = Command + item.PluNo + "\t";
                        Command = Command + item.ItemCode + "\t";
                        Command = Command + item.IndexBarcode + "\t";
                        // GetHashCode puts the enum on the wire as a number. GetPLU parses that
                        // field back with Enum.Parse, which accepts numeric text.
                        Command = Command + item.PluUnit.GetHashCode() + "\t";


                        // Numeric fields are concatenated with their default ToString, so any
                        // fractional value follows the current culture's number format.
                        Command = Command + item.UnitPrice + "\t";
                        Command = Command + item.PluCost + "\t";
                        Command = Command + item.Tare + "\t";
                        Command = Command + item.PrintFormat + "\t";
                        Command = Command + item.BarFormat + "\t";
                        Command = Command + item.BarFlags + "\t";
                        // The four zeros take the field positions between BarFlags and PluName;
                        // GetPLU skips exactly four fields there.
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + item.PluName + "\t";
                        Command = Command + item.Text1 + "\t";
                        Command = Command + item.Text2 + "\t";
                        Command = Command + item.Text3 + "\t";
                        Command = Command + item.Text4 + "\t";
                        Command = Command + item.Text5 + "\t";
                        Command = Command + item.Text6 + "\t";
                        Command = Command + item.Text7 + "\t";
                        // The print flags are also sent as numbers through GetHashCode, matching
                        // the Enum.Parse on the upload side.
                        Command = Command + item.SaleDatePrint.GetHashCode() + "\t";
                        Command = Command + item.SaleTimePrint.GetHashCode() + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + item.ShelfDatePrint.GetHashCode() + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        // ShelfDate is followed by 24 zero fields, then TaxNo and TaxRate, then
                        // five more zeros; the loops below produce them.
                        Command = Command + item.ShelfDate;
                        Command = Command + "\t";
                        for (int i = 0; i < 24; i++)
                        {
                            Command = Command + "0" + "\t";
                        }
                        Command = Command + item.TaxNo + "\t";
                        Command = Command + item.TaxRate + "\t";
                        for (int i = 0; i < 5; i++)
                        {
                            Command = Command + "0" + "\t";
                        }
                        // Ends this item's line. The next item's "PLU" tag starts a new line.
                        Command = Command + "\r\n";
                    }
                }
                // The block is framed by "DWL\tPLU\t" and "END\tDWL\t" and is preceded by a tab
                // and a line break. It is framed this way even when every item was a clear.
                TextCommand = "\t" + "\r\nDWL" + "\t" + "PLU" + "\t" + "\r\n" + Command + "END" + "\t" + "DWL" + "\t" + "\r\n";
                // The clear batch is sent even when no item is CLR; in that case only the leading
                // tab and line break go out.
                TextCommandCLR = "\t" + "\r\n" + CommandCLR;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendPLU Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // The wait scales with the total item count, not with how many lines this
                // particular write holds.
                int i = TCPConnectionSendData(TextCommandCLR, numOfsend * 50);
                // Gives the scale a further 200 ms between the clear batch and the download batch.
                Thread.Sleep(200);
                // Only this second write's code reaches the caller.
                i = TCPConnectionSendData(TextCommand, numOfsend * 50);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendPLU", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Works like SendPLU, but also maps each item's HotKey number to a page and a key, then
        /// sends that mapping through SendHotKey after the PLU write. The clear commands and the
        /// DWL block go out in a single write, and the DWL block is added only when at least one
        /// item is not CLR. It returns 4, 1 or 6 like SendPLU, and otherwise the PLU write's code;
        /// SendHotKey's code is ignored.
        /// </summary>
        public int SendKeys(List<KeyItem> keys, HotKeyType type)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            List<HotKeyItem> hotkeys = new List<HotKeyItem>();
            string Command = "";
            string CommandCLR = "";
            string TextCommand = "";
            string TypeOfSend = "";
            int numOfsend = 0;

            try
            {
                numOfsend = keys.Count;
                foreach (KeyItem item in keys)
                {
                    // A new mapping object per item. It is added at most once because the ranges
                    // below do not overlap.
                    HotKeyItem hotkey = new HotKeyItem();
                    TypeOfSend = item.SendType.ToString();
                    // Clear items still get a hot-key mapping below if their HotKey falls in
                    // range.
                    if (TypeOfSend == "CLR")
                        CommandCLR = CommandCLR + "CLR\tPLU\t" + item.PluNo + "\t\r\nCLR\tEND\t\r\n";
                    else
                    {
                        Command = Command + "PLU" + "\t";
                        Command = Command + item.PluNo + "\t";
                        Command = Command + item.ItemCode + "\t";
                        Command = Command + item.IndexBarcode + "\t";
                        Command = Command + item.PluUnit.GetHashCode() + "\t";


                        Command = Command + item.UnitPrice + "\t";
                        Command = Command + item.PluCost + "\t";
                        Command = Command + item.Tare + "\t";
                        Command = Command + item.PrintFormat + "\t";
                        Command = Command + item.BarFormat + "\t";
                        Command = Command + item.BarFlags + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + item.PluName + "\t";
                        Command = Command + item.Text1 + "\t";
                        Command = Command + item.Text2 + "\t";
                        Command = Command + item.Text3 + "\t";
                        Command = Command + item.Text4 + "\t";
                        Command = Command + item.Text5 + "\t";
                        Command = Command + item.Text6 + "\t";
                        Command = Command + item.Text7 + "\t";
                        Command = Command + item.SaleDatePrint.GetHashCode() + "\t";
                        Command = Command + item.SaleTimePrint.GetHashCode() + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + item.ShelfDatePrint.GetHashCode() + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + 0 + "\t";
                        Command = Command + item.ShelfDate;
                        Command = Command + "\t";
                        for (int i = 0; i < 24; i++)
                        {
                            Command = Command + "0" + "\t";
                        }
                        Command = Command + item.TaxNo + "\t";
                        Command = Command + item.TaxRate + "\t";
                        for (int i = 0; i < 5; i++)
                        {
                            Command = Command + "0" + "\t";
                        }
                        Command = Command + "\r\n";
                    }

                    // With a pole, pages hold 63 keys. HotKey 1–63 is page 0, keys 1–63; 64–126 is
                    // page 1 with key = HotKey − 63, so 64 becomes key 1; 127–189 is page 2 with
                    // key = HotKey − 126. Values outside 1–189, including 0, are not mapped.
                    if (type == HotKeyType.WithPole)
                    {
                        if (item.HotKey > 0 && item.HotKey < 64)
                        {
                            hotkey.PageNo = 0;
                            hotkey.KeyNo = item.HotKey;
                            hotkey.PluNo = item.PluNo;
                            hotkeys.Add(hotkey);
                        }
                        if (item.HotKey > 63 && item.HotKey < 127)
                        {
                            hotkey.PageNo = 1;
                            hotkey.KeyNo = (item.HotKey) - 63;
                            hotkey.PluNo = item.PluNo;
                            hotkeys.Add(hotkey);
                        }
                        if (item.HotKey > 126 && item.HotKey < 190)
                        {
                            hotkey.PageNo = 2;
                            hotkey.KeyNo = (item.HotKey) - 126;
                            hotkey.PluNo = item.PluNo;
                            hotkeys.Add(hotkey);
                        }
                    }
                    else if (type == HotKeyType.WithoutPole)
                    {
                        // Without a pole, pages hold 40 keys. HotKey 1–40 is page 0; 41–80 is page
                        // 1, so 45 becomes key 5; 81–120 is page 2 with key = HotKey − 80. Other
                        // values are dropped.
                        if (item.HotKey > 0 && item.HotKey < 41)
                        {
                            hotkey.PageNo = 0;
                            hotkey.KeyNo = item.HotKey;
                            hotkey.PluNo = item.PluNo;
                            hotkeys.Add(hotkey);
                        }
                        if (item.HotKey > 40 && item.HotKey < 81)
                        {
                            hotkey.PageNo = 1;
                            hotkey.KeyNo = (item.HotKey) - 40;
                            hotkey.PluNo = item.PluNo;
                            hotkeys.Add(hotkey);
                        }
                        if (item.HotKey > 80 && item.HotKey < 121)
                        {
                            hotkey.PageNo = 2;
                            hotkey.KeyNo = (item.HotKey) - 80;
                            hotkey.PluNo = item.PluNo;
                            hotkeys.Add(hotkey);
                        }
                    }
                }
                // The clear commands come first in the same write, ahead of the DWL block.
                TextCommand = CommandCLR;
                // Checking for a non-empty Command avoids sending a DWL frame with no records.
                if (Command != "")
                    TextCommand = TextCommand + "DWL" + "\t" + "PLU" + "\t" + "\r\n" + Command + "END" + "\t" + "DWL" + "\t" + "\r\n";
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendKeys Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // The wait uses 50 ms per item across the whole list, as in SendPLU.
                int i = TCPConnectionSendData(TextCommand, numOfsend * 50);
                // Marks the operation idle so that the nested SendHotKey is not refused with 4.
                // Hot keys are therefore sent whatever code the PLU write returned.
                _transactionDone = true;
                SendHotKey(hotkeys);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendKeys", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Downloads page/key/PLU assignments as one SCP block: a header line, one line per item
        /// and an END line, followed by a 200 ms wait. An empty list still sends the header and END
        /// lines. The method returns 4 when busy, 1 when not connected, 6 on a build exception, 3
        /// if setting timeouts throws, and 0 otherwise; the send helper's code is not passed on.
        /// </summary>
        public int SendHotKey(List<HotKeyItem> HotKeys)
        {
            string Command = "";

            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            try
            {
                List<HotKeyItem> Hotkeynewds = new List<HotKeyItem>();
                Hotkeynewds = HotKeys;

                Command = "DWL" + "\t" + "SCP" + "\t" + "\r\n";
                foreach (HotKeyItem item in Hotkeynewds)
                {
                    // Page 1, key 5 and PLU 300 give "SCP\t1\t5\t300\t\r\n".
                    Command = Command + "SCP" + "\t";
                    Command = Command + item.PageNo + "\t";
                    Command = Command + item.KeyNo + "\t";
                    Command = Command + item.PluNo + "\t" + "\r\n";
                }
                Command = Command + "END" + "\t" + "SCP" + "\t" + "\r\n";
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendHotKey Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                int i = TCPConnectionSendData(Command, 200);
                // Returns 0 even when the send helper reported 4 or 5.
                return 0;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendHotKey", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Forces the busy flag to idle so that DisconnectFromScale cannot refuse with 4, then
        /// closes everything. Exceptions are only logged. The class implements no interface, so
        /// callers must invoke this themselves.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _transactionDone = true;
                DisconnectFromScale();
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("Dispose", IP.ToString(), ex.Message);
            }
        }

        /// <summary>
        /// Downloads spec number/value pairs as one TMS block and waits 500 ms after the write. It
        /// returns 4 when busy, 1 when not connected, 6 on a build exception, 3 if setting timeouts
        /// throws, and otherwise the send code. Several methods here build a small spec list and
        /// call this after forcing the busy flag back to idle.
        /// </summary>
        public int SendSpec(List<SpecItem> Specs)
        {
            string Command = "";

            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            try
            {
                Command = "DWL" + "\t" + "TMS" + "\t" + "\r\n";
                foreach (SpecItem item in Specs)
                {
                    // A DefaultSpec item replaces all text built so far, header included, with
                    // GetDefaultSpec's output. Items after it are appended to that text, and the
                    // END line still closes it.
                    if (item.DefaultSpec == false)
                    {
                        // Spec 40 with value 3 gives the line "TMS\t40\t3\t\r\n".
                        Command = Command + "TMS" + "\t";
                        Command = Command + item.SpecNo + "\t";
                        Command = Command + item.SpecValue + "\t" + "\r\n";
                    }
                    else
                        Command = item.GetDefaultSpec();
                }
                // An empty list still sends the header and the END line.
                Command = Command + "END" + "\t" + "TMS" + "\t" + "\r\n";
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendSpec Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // The 500 ms wait is the longest fixed wait among the senders.
                int i = TCPConnectionSendData(Command, 500);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendSpec", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Sends one salesman record, or its removal when SendType is not DWL, then waits 200 ms.
        /// The value returned by GetRightTabel is written between PriceChangeHigh and Code. It
        /// returns 4 when busy, 1 when not connected, 6 on a build exception, 3 if setting timeouts
        /// throws, and otherwise the send code.
        /// </summary>
        public int SendSalesman(SalesmanItem Salesman)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            string Command = "";
            try
            {
                SalesmanItem newsal = new SalesmanItem();
                // Computed from the salesman before either branch; only the DWL form uses it.
                int Path = newsal.GetRightTabel(Salesman);
                // Any SendType other than DWL sends the clear form, which carries only the
                // salesman number.
                if (Salesman.SendType == SendType.DWL)
                {
                    Command = "DWL" + "\t" + "SAL" + "\t" + "\r\n" + "SAL" + "\t"
                              + Salesman.Number + "\t"
                              + Salesman.Name + "\t"
                              + Salesman.Password + "\t"
                              + Salesman.PriceChangeLow + "\t"
                              + Salesman.PriceChangeHigh + "\t"
                              + Path + "\t"
                              + Salesman.Code + "\t\r\n"
                              + "END" + "\t" + "SAL" + "\t" + "\r\n";
                }

                else
                    Command = "" + "CLR" + "\t" + "SAL" + "\t"
                                  + Salesman.Number + "\t" + "\r\n" + "CLR" + "\t" + "END" + "\t" + "\r\n";
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendSalesman Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                int i = TCPConnectionSendData(Command, 200);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendSalesman", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Writes the text slots 0, 1 and 4 to 11 in one TMT block (store name, device name, then
        /// Text1 to Text8) and waits 200 ms. Slots 2 and 3 are not written. Slot 4, filled from
        /// Text1, is also the slot SetMessage overwrites. The return codes are 4, 1, 6, 3 or the
        /// send code, as in the other senders.
        /// </summary>
        public int SendTextSetting(TextSettingItem Text)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            string Command = "";
            try
            {
                // Each line has the form "TMT\t<slot>\t<text>", so "TMT\t0\tShop\t" sets slot 0 to
                // Shop.
                Command = "DWL" + "\t" + "TMT" + "\t" + "\r\n"
                            + "TMT" + "\t" + "0" + "\t" + Text.StorName + "\t" + "\r\n"
                            + "TMT" + "\t" + "1" + "\t" + Text.DeviceName + "\t" + "\r\n"
                            + "TMT" + "\t" + "4" + "\t" + Text.Text1 + "\t" + "\r\n"
                            + "TMT" + "\t" + "5" + "\t" + Text.Text2 + "\t" + "\r\n"
                            + "TMT" + "\t" + "6" + "\t" + Text.Text3 + "\t" + "\r\n"
                            + "TMT" + "\t" + "7" + "\t" + Text.Text4 + "\t" + "\r\n"
                            + "TMT" + "\t" + "8" + "\t" + Text.Text5 + "\t" + "\r\n"
                            + "TMT" + "\t" + "9" + "\t" + Text.Text6 + "\t" + "\r\n"
                            + "TMT" + "\t" + "10" + "\t" + Text.Text7 + "\t" + "\r\n"
                            + "TMT" + "\t" + "11" + "\t" + Text.Text8 + "\r\n"
                            + "END" + "\t" + "TMT" + "\t" + "\r\n";

            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendText Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                int i = TCPConnectionSendData(Command, 200);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendText", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Downloads two label formats as one LAB block, then sends spec 0 and spec 5 with the
        /// matching format numbers through SendSpec. The LSG builders are used when model is LSG,
        /// and the TSG builders for any other value; the choice follows the parameter, not
        /// ScaleModel. The LAB write waits 350 ms. The method returns that write's code; SendSpec's
        /// code is ignored.
        /// </summary>
        public int SendPrintFormat(Model model, PrintFormat Format1, PrintFormat Format2)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            string Command = "";
            try
            {
                Command = "DWL" + "\t" + "LAB" + "\t" + "\r\n";
                // The same model test later selects the format numbers, so the layouts and the
                // numbers always come from the same builder family.
                if (model == Model.LSG)
                    Command = Command + PrintFormatData.GetPrintFormatLSG(Format1) + "\t" + "\r\n"
                              + PrintFormatData.GetPrintFormatLSG(Format2) + "\t" + "\r\n"
                              + "END" + "\t" + "LAB" + "\t" + "\r\n";
                else
                    Command = Command + PrintFormatData.GetPrintFormatTSG(Format1) + "\t" + "\r\n"
                             + PrintFormatData.GetPrintFormatTSG(Format2) + "\t" + "\r\n"
                             + "END" + "\t" + "LAB" + "\t" + "\r\n";
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendPrintFormat Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                int i = TCPConnectionSendData(Command, 350);
                // Idle again, so that the SendSpec call below is not refused with 4.
                _transactionDone = true;
                List<SpecItem> newspecs = new List<SpecItem>();
                SpecItem newspec = new SpecItem();
                // Spec 0 takes the first format's number and spec 5 the second's.
                newspec.SpecNo = 0;
                if (model == Model.LSG)
                    newspec.SpecValue = PrintFormatData.GetPrintFormatNumberLSG(Format1);
                else
                    newspec.SpecValue = PrintFormatData.GetPrintFormatNumberTSG(Format1);
                newspecs.Add(newspec);
                SpecItem newspec1 = new SpecItem();
                newspec1.SpecNo = 5;
                if (model == Model.LSG)
                    newspec1.SpecValue = PrintFormatData.GetPrintFormatNumberLSG(Format2);
                else
                    newspec1.SpecValue = PrintFormatData.GetPrintFormatNumberTSG(Format2);
                newspecs.Add(newspec1);
                SendSpec(newspecs);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendPrintFormat", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Downloads two barcode formats as one BAR block, then a spec list. Spec 1 and spec 6
        /// carry the two format numbers. For the three Sum formats, spec 2 (first format) or spec 7
        /// (second format) is added with 0, 9 or 25. For example, Format1 = SumBarcodeKyan and
        /// Format2 = SumBarcode send spec 1, spec 6, spec 2 = 9 and spec 7 = 25. The method returns
        /// the BAR write's code; the spec result is ignored.
        /// </summary>
        public int SendBarcodeFormat(BarcodeFormat Format1, BarcodeFormat Format2)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            string Command = "";
            try
            {
                Command = "DWL" + "\t" + "BAR" + "\t" + "\r\n";
                // Each format line ends with a bare line break; any tab separators come from
                // GetBarcadeFormat itself.
                Command = Command + BarcodeFormatData.GetBarcadeFormat(Format1) + "\r\n"
                         + BarcodeFormatData.GetBarcadeFormat(Format2) + "\r\n"
                         + "END" + "\t" + "BAR" + "\t" + "\r\n";
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendBarcodeFormat Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                int i = TCPConnectionSendData(Command, 200);
                _transactionDone = true;
                List<SpecItem> newspecs = new List<SpecItem>();
                SpecItem newspec = new SpecItem();
                newspec.SpecNo = 1;
                newspec.SpecValue = BarcodeFormatData.GetBarcadeFormatNumber(Format1);
                newspecs.Add(newspec);
                SpecItem newspec1 = new SpecItem();
                newspec1.SpecNo = 6;
                newspec1.SpecValue = BarcodeFormatData.GetBarcadeFormatNumber(Format2);
                newspecs.Add(newspec1);
                SpecItem newspecc = new SpecItem();
                SpecItem newspec1c = new SpecItem();
                // Each format equals at most one of these values, so each extra spec is added at
                // most once.
                if (Format1 == BarcodeFormat.SumBarcodeHoloo)
                {
                    newspecc.SpecNo = 2;
                    newspecc.SpecValue = 0;
                    newspecs.Add(newspecc);
                }
                if (Format1 == BarcodeFormat.SumBarcodeKyan)
                {
                    newspecc.SpecNo = 2;
                    newspecc.SpecValue = 9;
                    newspecs.Add(newspecc);
                }
                if (Format1 == BarcodeFormat.SumBarcode)
                {
                    newspecc.SpecNo = 2;
                    newspecc.SpecValue = 25;
                    newspecs.Add(newspecc);
                }
                if (Format2 == BarcodeFormat.SumBarcodeHoloo)
                {
                    newspec1c.SpecNo = 7;
                    newspec1c.SpecValue = 0;
                    newspecs.Add(newspec1c);
                }
                if (Format2 == BarcodeFormat.SumBarcodeKyan)
                {
                    newspec1c.SpecNo = 7;
                    newspec1c.SpecValue = 9;
                    newspecs.Add(newspec1c);
                }
                if (Format2 == BarcodeFormat.SumBarcode)
                {
                    newspec1c.SpecNo = 7;
                    newspec1c.SpecValue = 25;
                    newspecs.Add(newspec1c);
                }
                // Idle again immediately before SendSpec, which would otherwise return 4.
                _transactionDone = true;
                SendSpec(newspecs);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendBarcodeFormat", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Sets the scale clock to the given DateTime and waits 100 ms after the write. The year is
        /// sent as its last two digits (2024 becomes "24"), and the other parts are unpadded, so
        /// 2024-03-07 09:05:00 is sent as "TIM\t24\t3\t7\t9\t5\t0\t". The return codes are 4, 1, 6,
        /// 3 or the send code.
        /// </summary>
        public int SendDateTime(DateTime time)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            string year = "";
            string month = "";
            string day = "";
            string hour = "";
            string minute = "";
            string second = "";
            string Command = "";
            try
            {
                // Substring(2, 2) needs a year of at least four digits. Years below 1000 make it
                // throw, which returns 6.
                year = time.Year.ToString().Substring(2, 2);
                month = time.Month.ToString();
                day = time.Day.ToString();
                hour = time.Hour.ToString();
                minute = time.Minute.ToString();
                second = time.Second.ToString();
                Command = "DWL" + "\t" + "TIM" + "\t" + "\r\n" + "TIM" + "\t";
                Command = Command + year + "\t";
                Command = Command + month + "\t";
                Command = Command + day + "\t";
                Command = Command + hour + "\t";
                Command = Command + minute + "\t";
                Command = Command + second + "\t";
                Command = Command + "\r\n" + "END" + "\t" + "TIM" + "\t" + "\r\n";
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendDateTime Data", IP.ToString(), ex.Message);
                return 6;
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                int i = TCPConnectionSendData(Command, 100);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendDateTime", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Applies the store name, device name and device number through two nested sends. The
        /// first is a full text block built from a new TextSettingItem with only those two names
        /// set, so Text1 to Text8 carry whatever that object defaults to. The second sets spec 40
        /// to DeviceNumber. The method returns 0 whenever no exception escapes; the nested codes
        /// are ignored.
        /// </summary>
        public int SendSetting(Setting setting)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            try
            {
                TextSettingItem Text = new TextSettingItem();
                Text.DeviceName = setting.DeviceName;
                Text.StorName = setting.StoreName;
                // Idle before each nested call, since SendTextSetting and SendSpec both refuse
                // with 4 otherwise.
                _transactionDone = true;
                SendTextSetting(Text);
                List<SpecItem> newspecs = new List<SpecItem>();
                SpecItem newspec = new SpecItem();
                newspec.SpecNo = 40;
                newspec.SpecValue = setting.DeviceNumber;
                newspecs.Add(newspec);
                // SendTextSetting restored the flag in its own finally; setting it again here
                // keeps the same precondition explicit for SendSpec.
                _transactionDone = true;
                SendSpec(newspecs);
                return 0;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendSetting", IP.ToString(), ex.Message);
                return 6;
            }
            finally
            {
                _transactionDone = true;
            }
        }



        /// <summary>
        /// Uploads every PLU record and parses each line back into a PluItems, skipping fields this
        /// class does not map. When the upload cannot be parsed, it returns a single item with
        /// Result 4 (busy), 1 (not connected), 11 (model is OldLSG), 5 (empty reply), 2 (no PLU
        /// tag) or 3 (exception). Parsed items carry Result 0. A single bad field fails the whole
        /// call with 3.
        /// </summary>
        public List<PluItems> GetPLU()
        {
            List<PluItems> results = new List<PluItems>();
            if (_transactionDone == false)
            {
                PluItems plus = new PluItems();
                plus.Result = 4;
                results.Add(plus);
                return results;
            }
            if (ScaleConnected == false)
            {
                PluItems plus = new PluItems();
                plus.Result = 1;
                results.Add(plus);
                return results;
            }
            // Checked before the busy flag is taken, so an OldLSG session gets 11 without any
            // network traffic.
            if (ScaleModel == Model.OldLSG)
            {
                PluItems plus = new PluItems();
                plus.Result = 11;
                results.Add(plus);
                return results;
            }
            _transactionDone = false;
            try
            {
                string ResultC = string.Empty;
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // Only the end marker is given, so the result includes everything received before
                // it.
                ResultC = TCPConnectionGetScaleData("UPL" + "\t" + "PLU" + "\t" + "\r\n",
                                                                    "END" + "\t" + "PLU" + "\t" + "\r\n");

                if (ResultC == "")
                {
                    PluItems plus3 = new PluItems();
                    plus3.Result = 5;
                    results.Add(plus3);
                    return results;
                }
                // The > 2 test ignores a tag at the very start of the text.
                if (ResultC.IndexOf("PLU" + "\t") > 2)
                {
                    double temp = 0;
                    double temj = 0;
                    // Steps over the first two line breaks, as the invoice parser does.
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    while (ResultC.IndexOf("PLU" + "\t") > 0)
                    {
                        PluItems pool = new PluItems();
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // The END line's second field is the tag itself ("END\tPLU\t"). Reading
                        // "PLU" where a PLU number belongs therefore marks the end of the list.
                        if (ResultC.Substring(0, ResultC.IndexOf("\t")) == "PLU")
                        {
                            break;
                        }

                        pool.PluNo = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.ItemCode = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.IndexBarcode = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);//PluUnit
                        // Enum.Parse is case-insensitive here and accepts either a member name or
                        // its numeric value, which matches the numeric form SendPLU writes.
                        pool.PluUnit = (PluUnitType)Enum.Parse(typeof(PluUnitType), ResultC.Substring(0, ResultC.IndexOf("\t")), true);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                        ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                        temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        // Prices are "mantissa,exponent" pairs rounded to an int: "12345,2" is
                        // 123.45, which Convert.ToInt32 rounds to 123. Tare, further below, keeps
                        // the fraction as a double.
                        pool.UnitPrice = Convert.ToInt32(temp / Math.Pow(10, temj));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                        ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                        temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        pool.PluCost = Convert.ToInt32(temp / Math.Pow(10, temj));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        temp = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf(",")));
                        ResultC = ResultC.Substring(ResultC.IndexOf(",") + 1, ResultC.Length - ResultC.IndexOf(",") - 1);
                        temj = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        pool.Tare = temp / Math.Pow(10, temj);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // The print format, barcode format and flags are plain integers and are
                        // read without skips between them.
                        pool.PrintFormat = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.BarFormat = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.BarFlags = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        // These five skips step past BarFlags and four unused fields to reach the
                        // name.
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // The name and the seven texts are taken verbatim up to each tab.
                        pool.PluName = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.Text1 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.Text2 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.Text3 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.Text4 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.Text5 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.Text6 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.Text7 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // The print flags use the same Enum.Parse rules as PluUnit.
                        pool.SaleDatePrint = (PrintorNotType)Enum.Parse(typeof(PrintorNotType), ResultC.Substring(0, ResultC.IndexOf("\t")), true);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.SaleTimePrint = (PrintorNotType)Enum.Parse(typeof(PrintorNotType), ResultC.Substring(0, ResultC.IndexOf("\t")), true);
                        // Steps past SaleTimePrint and two further fields before ShelfDatePrint is
                        // read.
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.ShelfDatePrint = (PrintorNotType)Enum.Parse(typeof(PrintorNotType), ResultC.Substring(0, ResultC.IndexOf("\t")), true);
                        // Steps past ShelfDatePrint and four further fields to reach ShelfDate.
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.ShelfDate = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        // Steps past ShelfDate and 24 further fields to reach TaxNo, matching the
                        // 24 zero fields SendPLU writes.
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.TaxNo = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.TaxRate = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        // Ten skips discard TaxRate and the fields that follow it before the loop
                        // looks for the next record.
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // Only fully parsed records are added; an exception part-way through a
                        // record discards it along with everything else.
                        pool.Result = 0;
                        results.Add(pool);
                    }
                }
                else
                {
                    // Reached when no PLU tag appears past the start. The status item is then the
                    // only entry.
                    PluItems plus1 = new PluItems();
                    plus1.Result = 2;
                    results.Add(plus1);
                    return results;
                }

                return results;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("GetPLU", IP.ToString(), ex.Message);
                PluItems plus4 = new PluItems();
                plus4.Result = 3;
                results.Add(plus4);
                return results;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Uploads hot-key assignments and returns one HotKeyItem, with Result 0, for each entry
        /// whose PluNo is positive. When the upload cannot be parsed, the single status item
        /// carries 4 (busy), 1 (not connected), 5 (empty reply), 8 (no SCP tag) or 3 (exception).
        /// </summary>
        public List<HotKeyItem> GetHotKey()
        {
            List<HotKeyItem> results = new List<HotKeyItem>();
            if (_transactionDone == false)
            {
                HotKeyItem plus = new HotKeyItem();
                plus.Result = 4;
                results.Add(plus);
                return results;
            }
            if (ScaleConnected == false)
            {
                HotKeyItem plus = new HotKeyItem();
                plus.Result = 1;
                results.Add(plus);
                return results;
            }
            _transactionDone = false;
            try
            {
                string ResultC = string.Empty;
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // The upload ends at "END\tSCP\t\r\n"; the whole reply up to that point is
                // returned.
                ResultC = TCPConnectionGetScaleData("UPL" + "\t" + "SCP" + "\t" + "\r\n",
                                                                    "END" + "\t" + "SCP" + "\t" + "\r\n");

                if (ResultC == "")
                {
                    HotKeyItem plus3 = new HotKeyItem();
                    plus3.Result = 5;
                    results.Add(plus3);
                    return results;
                }
                if (ResultC.IndexOf("SCP" + "\t") > 2)
                {
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    while (ResultC.IndexOf("SCP" + "\t") > 0)
                    {
                        HotKeyItem pool = new HotKeyItem();
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // As in GetPLU, reading the tag itself in the page field means the END
                        // line has been reached.
                        if (ResultC.Substring(0, ResultC.IndexOf("\t")) == "SCP")
                        {
                            break;
                        }

                        // Each entry is page, key and PLU number, in the same order SendHotKey
                        // writes them.
                        pool.PageNo = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.KeyNo = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.PluNo = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // Keys with PLU 0 are left out, so the list holds only assigned keys.
                        if (pool.PluNo > 0)
                        {
                            pool.Result = 0;
                            results.Add(pool);
                        }
                    }
                    return results;
                }
                else
                {
                    HotKeyItem plus1 = new HotKeyItem();
                    plus1.Result = 8;
                    results.Add(plus1);
                    return results;
                }
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("GetHotKey", IP.ToString(), ex.Message);
                HotKeyItem plus4 = new HotKeyItem();
                plus4.Result = 3;
                results.Add(plus4);
                return results;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Uploads all spec number/value pairs. When the upload cannot be parsed, the single status
        /// item carries 4, 1, 5, 8 or 3, as in GetHotKey. Otherwise the list holds one SpecItem per
        /// pair with Result 0. A value that does not parse as Int32 fails the whole call with 3.
        /// </summary>
        public List<SpecItem> GetSpec()
        {
            List<SpecItem> results = new List<SpecItem>();
            if (_transactionDone == false)
            {
                SpecItem plus = new SpecItem();
                plus.Result = 4;
                results.Add(plus);
                return results;
            }
            if (ScaleConnected == false)
            {
                SpecItem plus = new SpecItem();
                plus.Result = 1;
                results.Add(plus);
                return results;
            }
            _transactionDone = false;
            try
            {
                string ResultC = string.Empty;
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                ResultC = TCPConnectionGetScaleData("UPL" + "\t" + "TMS" + "\t" + "\r\n",
                                                                    "END" + "\t" + "TMS" + "\t" + "\r\n");

                if (ResultC == "")
                {
                    SpecItem plus3 = new SpecItem();
                    plus3.Result = 5;
                    results.Add(plus3);
                    return results;
                }
                if (ResultC.IndexOf("TMS" + "\t") > 2)
                {
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    while (ResultC.IndexOf("TMS" + "\t") > 0)
                    {
                        SpecItem pool = new SpecItem();
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        // The END line's second field is "TMS", which ends the list here.
                        if (ResultC.Substring(0, ResultC.IndexOf("\t")) == "TMS")
                        {
                            break;
                        }

                        // Each line is "TMS\t<number>\t<value>\t", the same layout SendSpec
                        // writes.
                        pool.SpecNo = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.SpecValue = Convert.ToInt32(ResultC.Substring(0, ResultC.IndexOf("\t")));
                        ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                        pool.Result = 0;
                        results.Add(pool);
                    }
                    return results;
                }
                else
                {
                    SpecItem plus1 = new SpecItem();
                    plus1.Result = 8;
                    results.Add(plus1);
                    return results;
                }
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("GetSpec", IP.ToString(), ex.Message);
                SpecItem plus4 = new SpecItem();
                plus4.Result = 3;
                results.Add(plus4);
                return results;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        public TextSettingItem GetText()
        {
            TextSettingItem results = new TextSettingItem();
            if (_transactionDone == false)
            {
                results.Result = 4;
                return results;
            }
            if (ScaleConnected == false)
            {
                results.Result = 1;
                return results;
            }
            _transactionDone = false;
            try
            {
                string ResultC = string.Empty;
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                ResultC = TCPConnectionGetScaleData("UPL" + "\t" + "TMT" + "\t" + "\r\n",
                                                                    "END" + "\t" + "TMT" + "\t" + "\r\n");
                if (ResultC == "")
                {
                    results.Result = 5;
                    return results;
                }
                if (ResultC.IndexOf("TMT" + "\t") > 2)
                {
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    // Two tab skips drop the tag and the slot number, so "TMT\t0\tShop\t" leaves
                    // "Shop\t...".
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.StorName = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    // Moving past the next line break starts the next slot's line.
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.DeviceName = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    // These two lines are passed over without reading a value.
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.Text1 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.Text2 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.Text3 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.Text4 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.Text5 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.Text6 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    results.Text7 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    ResultC = ResultC.Substring(ResultC.IndexOf("\r\n") + 1, ResultC.Length - ResultC.IndexOf("\r\n") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    ResultC = ResultC.Substring(ResultC.IndexOf("\t") + 1, ResultC.Length - ResultC.IndexOf("\t") - 1);
                    // A reply with fewer lines than expected makes one of these Substring calls
                    // throw, and the result becomes 3.
                    results.Text8 = ResultC.Substring(0, ResultC.IndexOf("\t"));
                    results.Result = 0;
                    return results;
                }
                else
                {

                    results.Result = 8;
                    return results;
                }
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("GetText", IP.ToString(), ex.Message);
                results.Result = 3;
                return results;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Sets spec 281 to 1 when Lock is true and to 0 otherwise, through SendSpec. SendMessage
        /// and unlock write the same spec with 8 and 0. The method returns 0 whenever no exception
        /// escapes, regardless of SendSpec's code.
        /// </summary>
        public int LockScale(Boolean Lock)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            try
            {
                List<SpecItem> newspecs = new List<SpecItem>();
                SpecItem newspec = new SpecItem();
                if (Lock == true)
                {
                    newspec.SpecNo = 281;
                    newspec.SpecValue = 1;
                }
                else
                {
                    newspec.SpecNo = 281;
                    newspec.SpecValue = 0;
                }
                newspecs.Add(newspec);
                // Idle again so that the nested SendSpec is not refused with 4.
                _transactionDone = true;
                SendSpec(newspecs);
                return 0;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("LockScale", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Shows a message by writing it into text slot 4, setting spec 281 to 8, and starting a
        /// thread that sets spec 281 back to 0 after duration seconds. It returns 0 once that
        /// thread has started; the nested codes are ignored. Slot 4 keeps the message afterwards
        /// until another text send overwrites it.
        /// </summary>
        public int SendMessage(string message, int duration)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            try
            {
                List<SpecItem> newspecs = new List<SpecItem>();
                SpecItem newspec = new SpecItem();
                newspec.SpecNo = 281;
                newspec.SpecValue = 8;
                newspecs.Add(newspec);
                _transactionDone = true;
                // The text is written before the spec change. SetMessage also releases the busy
                // flag in its own finally, so SendSpec right after it is not refused.
                SetMessage(message);
                SendSpec(newspecs);
                // The reset runs later on its own thread; for example, duration 5 waits 5000 ms.
                // unlock sets the busy flag to idle itself before calling SendSpec.
                Thread thread = new Thread(() => unlock(duration));
                thread.Start();
                return 0;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendMessage", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Writes message into text slot 4 as a one-line TMT block and waits 100 ms. Errors are
        /// only logged, nothing is returned, and _transactionDone is set to true on exit.
        /// </summary>
        internal void SetMessage(string message)
        {
            string Command = "";
            try
            {
                Command = "DWL" + "\t" + "TMT" + "\t" + "\r\n"
                            + "TMT" + "\t" + "4" + "\t" + message + "\t" + "\r\n"
                            + "END" + "\t" + "TMT" + "\t" + "\r\n";
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SetMessage Data", IP.ToString(), ex.Message);
            }
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                // The send code is ignored, so a busy wire silently skips the message.
                int i = TCPConnectionSendData(Command, 100);
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SetMessage", IP.ToString(), ex.Message);
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Runs on the thread started by SendMessage. It sleeps duration × 1000 ms and then sets
        /// spec 281 to 0. A negative duration makes Thread.Sleep throw, which is logged and leaves
        /// the spec unchanged.
        /// </summary>
        internal void unlock(int duration)
        {
            try
            {
                Thread.Sleep(duration * 1000);
                List<SpecItem> newspecs = new List<SpecItem>();
                SpecItem newspec = new SpecItem();
                newspec.SpecNo = 281;
                newspec.SpecValue = 0;
                newspecs.Add(newspec);
                // Set to idle without checking whether another operation is running, so that
                // SendSpec does not return 4.
                _transactionDone = true;
                SendSpec(newspecs);
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("UnLockScale", IP.ToString(), ex.Message);
            }
        }

        /// <summary>
        /// Selects the paper through two specs. Label sets 21 to 1 and 246 to 0; any other
        /// PaperType sets 21 to 0 and 246 to 1. The method returns 0 whenever no exception escapes;
        /// SendSpec's code is ignored.
        /// </summary>
        public int SetPaperType(PaperType Paper)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            try
            {
                List<SpecItem> newspecs = new List<SpecItem>();
                SpecItem newspec = new SpecItem();
                SpecItem newspec1 = new SpecItem();
                if (Paper == PaperType.Label)
                {
                    newspec.SpecNo = 21;
                    newspec.SpecValue = 1;
                    newspec1.SpecNo = 246;
                    newspec1.SpecValue = 0;
                }
                else
                {
                    newspec.SpecNo = 21;
                    newspec.SpecValue = 0;
                    newspec1.SpecNo = 246;
                    newspec1.SpecValue = 1;
                }
                newspecs.Add(newspec);
                newspecs.Add(newspec1);
                // Idle again so that the nested SendSpec is not refused with 4.
                _transactionDone = true;
                SendSpec(newspecs);
                return 0;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SetPaperType", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        /// <summary>
        /// Sends caller-supplied raw protocol text unchanged and waits 500 ms after the write. It
        /// returns 4 when busy, 1 when not connected, 3 if setting timeouts throws, and otherwise
        /// the send helper's code.
        /// </summary>
        public int SendData(string data)
        {
            if (!_transactionDone) { return 4; }
            if (ScaleConnected == false)
                return 1;
            _transactionDone = false;
            try
            {
                TcpClient.ReceiveTimeout = 1000000000;
                TcpClient.SendTimeout = 1000000000;
                int i = TCPConnectionSendData(data, 500);
                return i;
            }
            catch (Exception ex)
            {
                CreateErrorLog.InsertErrorLog("SendData", IP.ToString(), ex.Message);
                return 3;
            }
            finally
            {
                _transactionDone = true;
            }
        }

        #endregion
    }
}
