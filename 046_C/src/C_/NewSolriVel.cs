using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using SolriVel;

namespace NewDLL
{
    /// <summary>
    /// Owns the scale array, the start-up path for network or serial mode, the background polling
    /// threads and the sale bookkeeping lists; callers subscribe to the three events and then
    /// either use the parameterized constructor or call StartNewSolriVel after the default one.
    /// </summary>
    public class NewSolriVel
    {
        /// <summary>
        /// One slot per scale ID, 256 in all: network scales sit at the last byte of their IPv4
        /// address (0 to 255) and serial scales at the digit taken from the port name; a null slot
        /// means no scale there, and every loop in this class skips null slots.
        /// </summary>
        public SolriVel.SolriVel[] solriVels;
        /// <summary>
        /// EndMessage through FactorNo are cleared to empty strings at the start of each
        /// PrefillScaleForm call; within this class nothing else writes them, and MemoryCount is
        /// never touched.
        /// </summary>
        public string EndMessage { get; set; }
        public string ShopName {get; set;}
        public string Model {get; set;}
        public string Version {get; set;}
        public string ModelName {get; set;}
        public string Version1 {get; set;}
        public string Serial {get; set;}
        public string SIndex {get; set;}
        public string FactorNo { get; set; }
        public string MemoryCount {get; set;}
        /// <summary>
        /// Slot chosen by PrefillScaleForm from the serial port name; the start methods read it
        /// after a failed probe to fetch that scale's ErrComment, so it must be set before the
        /// probe runs.
        /// </summary>
        private int selectedScaleID { get; set; }
        /// <summary>
        /// Every sale row that passes the duplicate check is appended here and stays; the whole
        /// list, not only the new row, is handed to ReceiveSalePacketEvent each time.
        /// </summary>
        private List<object[]> ResultList { get; set; }
        /// <summary>
        /// Window of recent rows used only by Repeted for duplicate detection; AppendKala removes a
        /// row again when the receiver rejects it and trims the oldest 200 once the count passes
        /// 1000.
        /// </summary>
        private List<object[]> TempList { get; set; }
        /// <summary>
        /// Last failure text from start-up or listener set-up; it is private and nothing here reads
        /// it back.
        /// </summary>
        private string Error { get; set; }
        /// <summary>
        /// Runs FoundScales, the accept loop, started by ActiveFoundScale.
        /// </summary>
        private Thread threadFoundScales;
        /// <summary>
        /// Runs SendActivateScaleForAllScales; created only while the field is null, so repeated
        /// starts do not add a second loop until Dispose clears it.
        /// </summary>
        private Thread threadFillGridDailySale;
        /// <summary>
        /// Runs getSaleResponseForAllScales, with the same create-once guard as the thread above.
        /// </summary>
        private Thread threadOnlineSale;
        /// <summary>
        /// Created and started in FoundScales; Dispose stops it.
        /// </summary>
        private System.Net.Sockets.TcpListener tcpListener;
        /// <summary>
        /// Holds "net" or "com": in "net" a scale that fails its probe in InitializeScaleRefrash is
        /// disposed, and AppendKala labels sales with the IP address instead of the port name.
        /// </summary>
        private string RunningMode { get; set; }
        /// <summary>
        /// Starts true and is cleared after any probe in InitializeScaleRefrash and after a
        /// successful one in PrefillScaleForm.
        /// </summary>
        public bool isInFoundScaleMode = true;
        /// <summary>
        /// Passed to the scale constructor in both modes; it is the serial speed for port-based
        /// scales.
        /// </summary>
        public int BaudRate { get; set; }
        /// <summary>
        /// Only serial scales get this flag through their constructor; network scales built in
        /// startFounder always receive false.
        /// </summary>
        public bool isNewProtcol { get; set; }
        /// <summary>
        /// Runs ActiveFoundScale, which spawns the accept loop and then fires FindIPEvent after a
        /// fixed wait.
        /// </summary>
        private Thread threadActiveFoundScales;
        /// <summary>
        /// Becomes true only when a serial scale passes its probe in the start path; every start
        /// resets it to false first.
        /// </summary>
        public bool AddScaleBySerialPort;
        private Thread threadInitialize;
        public delegate void FindScaleDelegate(object scale, int Id);
        /// <summary>
        /// Raised with the whole solriVels array passed as object and the slot id of the scale just
        /// found; InitializeScaleRefrash calls it without a guard, so with no handler attached the
        /// network path throws there and the accept loop's catch swallows it before FindIPsState
        /// and isInFoundScaleMode are updated.
        /// </summary>
        public event FindScaleDelegate FindScaleEvent;
        /// <summary>
        /// Address text indexed by the last IP byte, filled by startFounder for each new network
        /// scale and nulled by Dispose.
        /// </summary>
        public string[] IPs;
        /// <summary>
        /// Set once the ten-second discovery wait in ActiveFoundScale has passed.
        /// </summary>
        public bool isActiveEventIP;
        public delegate void FindIPDelegate(object IP);
        /// <summary>
        /// Raised once per ActiveFoundScale call with the IPs array itself, so a handler that keeps
        /// the reference also sees addresses added later.
        /// </summary>
        public event FindIPDelegate FindIPEvent;
        public delegate Boolean ReceiveSalePacketDelegate(List<object[]> result);
        /// <summary>
        /// Receives the cumulative ResultList after each new row; returning true counts the row as
        /// stored, false removes it from TempList so the same row can be offered again later.
        /// </summary>
        public event ReceiveSalePacketDelegate ReceiveSalePacketEvent;
        /// <summary>
        /// Only allocates the array and lists; no thread or connection starts until
        /// StartNewSolriVel is called.
        /// </summary>
        public NewSolriVel()
        {
           
            if (solriVels == null) solriVels = new SolriVel.SolriVel[256];
            if (ResultList == null) ResultList = new List<object[]>();
            if (TempList == null) TempList = new List<object[]>();

            AddScaleBySerialPort = false;
            if (IPs == null) IPs = new string[256];


        }

        /// <summary>
        /// Same start sequence as the parameterized constructor, but usable on an existing
        /// instance: in serial mode it probes when at least one of slots 0 to 254 is empty, where
        /// the constructor needs all 255 empty.
        /// </summary>
        public void StartNewSolriVel(Boolean Network, string ServerIP, int PortNumber, string ComPort, int _BaudRate, bool _isNewProtcol)
        {
            this.isNewProtcol = _isNewProtcol;
            this.BaudRate = _BaudRate;
            if (solriVels == null) solriVels = new SolriVel.SolriVel[256];
            if (ResultList == null) ResultList = new List<object[]>();
            if (TempList == null) TempList = new List<object[]>();
            AddScaleBySerialPort = false;
            bool isExistValue = false;
            int counter = 0;
            if (IPs == null) IPs = new string[256];
            // Network start returns at once: discovery runs on its own thread while the two
            // polling loops below are started on this one.
            if (Network)
            {
               
                RunningMode = "net";
                threadActiveFoundScales = new Thread(new ThreadStart(() => ActiveFoundScale(ServerIP,PortNumber)));
                threadActiveFoundScales.Start();
               
            }
            else//run scale with Com Port
            {
                    RunningMode = "com";
                    // Scans slots 0 to 254 once: an active scale already bound to the same port
                    // aborts the start with an error message before any polling thread starts, and
                    // each empty slot is counted.
                    for (int i = 0; i < 255; i++)
                    {
                        if (solriVels[i] != null)
                        {
                            if (ComPort == solriVels[i].CommPort && solriVels[i].isActive)
                            {
                                Error= "قبلا یک ترازو روی این پورت متصل شده است.لطفا از گزینه دیگری استفاده نمائید";
                                return;
                            }
                        }
                        else
                        {
                            counter++;
                            isExistValue = true;
                        }
                    }
                    if (isExistValue)
                    {
                            // The -1 id is only a placeholder, since PrefillScaleForm replaces it
                            // with the slot derived from the port name, e.g. "COM3" gives slot 3.
                            if (PrefillScaleForm(-1, "",  ComPort, false,BaudRate))
                            {
                                AddScaleBySerialPort = true;
                                isInFoundScaleMode = false;
                            }
                            else
                            {
                                // PrefillScaleForm set selectedScaleID before probing and leaves
                                // the disposed scale in its slot, so this reads the error text
                                // from the scale that just failed.
                                Error = solriVels[selectedScaleID].ErrComment;
                            }
                    }
              }
            // Both polling loops are started whatever the mode; the null checks keep a second
            // start from launching duplicates, and Dispose nulls the fields so a later start can
            // create them again.
            if (threadFillGridDailySale == null)
            {
                threadFillGridDailySale = new System.Threading.Thread(new System.Threading.ThreadStart(SendActivateScaleForAllScales));
                this.threadFillGridDailySale.Start();
            }
            if (threadOnlineSale == null)
            {
                this.threadOnlineSale = new Thread(new ThreadStart(() => getSaleResponseForAllScales()));
                this.threadOnlineSale.Start();
            }
            
                   
        }
 
        /// <summary>
        /// Starts immediately on construction, with the same steps as StartNewSolriVel.
        /// </summary>
        public NewSolriVel(Boolean Network, string ServerIP, int PortNumber, string ComPort, int _BaudRate, bool _isNewProtcol)
        {
            this.isNewProtcol = _isNewProtcol;
            this.BaudRate = _BaudRate;
            if (solriVels == null) solriVels = new SolriVel.SolriVel[256];
            if (ResultList == null) ResultList = new List<object[]>();
            if (TempList == null) TempList = new List<object[]>();
            AddScaleBySerialPort = false;
            bool isExistValue = false;
            int counter = 0;
            if (IPs == null) IPs = new string[256];
            if (Network)
            {
               
                RunningMode = "net";
                threadActiveFoundScales = new Thread(new ThreadStart(() => ActiveFoundScale(ServerIP,PortNumber)));
                threadActiveFoundScales.Start();
               
            }
            else//run scale with Com Port
            {
                // The array was created a few lines above, so in this constructor every slot is
                // null: the port clash check never fires and counter always reaches 255, letting
                // the probe below run.
                RunningMode = "com";
                    for (int i = 0; i < 255; i++)
                    {
                        if (solriVels[i] != null)
                        {
                            if (ComPort == solriVels[i].CommPort && solriVels[i].isActive)
                            {
                                Error= "قبلا یک ترازو روی این پورت متصل شده است.لطفا از گزینه دیگری استفاده نمائید";
                                return;
                            }
                        }
                        else
                        {
                            counter++;
                            isExistValue = true;
                        }
                    }
                    // Both operands are plain bools, so the non-short-circuit & gives the same
                    // result as &&; the probe runs only when all 255 scanned slots were empty.
                    if (counter == 255 &  isExistValue)
                    {
                            if (PrefillScaleForm(-1,"",  ComPort, false,BaudRate))
                            {
                                AddScaleBySerialPort = true;
                                isInFoundScaleMode = false;
                            }
                            else
                            {
                                Error = solriVels[selectedScaleID].ErrComment;
                            }
                    }
              }
            if (threadFillGridDailySale == null)
            {
                threadFillGridDailySale = new System.Threading.Thread(new System.Threading.ThreadStart(SendActivateScaleForAllScales));
                this.threadFillGridDailySale.Start();
            }
            if (threadOnlineSale == null)
            {
                this.threadOnlineSale = new Thread(new ThreadStart(() => getSaleResponseForAllScales()));
                this.threadOnlineSale.Start();
            }
            
                   
        }
        /// <summary>
        /// Each teardown step sits in its own try so one failure, such as a thread that was never
        /// created and is still null, does not skip the remaining steps.
        /// </summary>
        public void Dispose()
        {
            try
            {
                    try { threadOnlineSale.Abort();
                          threadOnlineSale = null;
                        }
                    catch (Exception) { }
                    try { threadActiveFoundScales.Abort();
                         threadActiveFoundScales = null;
                        }
                    catch (Exception) { }
                    try { tcpListener.Stop(); }
                    catch (Exception) { }
                    try { threadFillGridDailySale.Abort();
                          threadFillGridDailySale = null;
                        }
                    catch (Exception) { }
                    try { threadFoundScales.Abort(); }
                    catch (Exception) { }
                    try { threadInitialize.Abort(); }
                    catch (Exception) { }
                    try { Thread.Yield(); }
                    catch (Exception) { }
                    try { tcpListener.Stop(); }
                    catch (Exception) { }
               
                    try { IPs = null; }
                    catch (Exception) { }
                    // Per scale the order is dispose, close the TCP client, shut the socket,
                    // release the serial port, then clear the slot; each step is tried even when
                    // the one before it threw.
                    for (int i = 0; i < solriVels.Length; i++)
                    {
                        if (solriVels[i] != null)
                        {
                            try { solriVels[i].Dispose(); }
                            catch (Exception) { }
                            try { solriVels[i].tcpClient.Close(); }
                            catch (Exception) { }
                            try { solriVels[i].tcpClient.Client.Shutdown(SocketShutdown.Both); }
                            catch (Exception) { }
                            try { solriVels[i].DeActiveSerialPort(); }
                            catch (Exception) { }
                            solriVels[i] = null;
                        }
                    }
                }
            
            catch (Exception) { }
        }
        /// <summary>
        /// Runs on threadActiveFoundScales: starts the accept loop on another thread, waits ten
        /// seconds so scales can connect, then publishes the IPs array once; only addresses
        /// registered by then are in it at that moment.
        /// </summary>
        public void ActiveFoundScale(string serverIP, int PortNumber)
        {
            threadFoundScales = new Thread(new ThreadStart(() => FoundScales(serverIP, PortNumber)));
            threadFoundScales.Start();
            try { Thread.Sleep(10000); }
            catch (Exception) { }
            isActiveEventIP = true;
            var IP1 = IPs;
            // A missing handler or any exception in one is swallowed, so discovery goes on either
            // way.
            try { FindIPEvent(IP1); }
            catch (Exception) { }
        }
        /// <summary>
        /// Probes the scale in slot id after startFounder registered or reconnected it, repeating
        /// Initialize with 50 ms pauses, announces it through FindScaleEvent when usable and in
        /// network mode disposes it otherwise.
        /// </summary>
        private void InitializeScaleRefrash(int id)
        {
       
            object[] r=new object[1];  
            // A -1 id from startFounder makes this index throw, which ends this call and is caught
            // by the accept loop.
            if (solriVels[id] != null)
            {
                
                    Initialize(ref id);
                    // Retry ladder: a scale with no model name, not active, or Version1 of 0 gets
                    // a second try after 50 ms and up to four more; a scale reporting "Unknown"
                    // gets one extra try after 50 ms. At most six Initialize calls are made.
                    if (string.IsNullOrEmpty(solriVels[id].ModelName) || !solriVels[id].isActive || solriVels[id].Version1 == 0)
                    {
                        Thread.Sleep(50); 
                        Initialize(ref id);
                        if (string.IsNullOrEmpty(solriVels[id].ModelName) || !solriVels[id].isActive || solriVels[id].Version1 == 0) Initialize(ref id);
                        else if (solriVels[id].ModelName == "Unknown") { Thread.Sleep(50); Initialize(ref id); }
                        if (string.IsNullOrEmpty(solriVels[id].ModelName) || !solriVels[id].isActive || solriVels[id].Version1 == 0) Initialize(ref id);
                        else if (solriVels[id].ModelName == "Unknown") { Thread.Sleep(50); Initialize(ref id); }
                        if (string.IsNullOrEmpty(solriVels[id].ModelName) || !solriVels[id].isActive || solriVels[id].Version1 == 0) Initialize(ref id);
                        else if (solriVels[id].ModelName == "Unknown") { Thread.Sleep(50); Initialize(ref id); }
                        if (string.IsNullOrEmpty(solriVels[id].ModelName) || !solriVels[id].isActive || solriVels[id].Version1 == 0) Initialize(ref id);
                        else if (solriVels[id].ModelName == "Unknown") { Thread.Sleep(50); Initialize(ref id); }
                    }
                    else
                    { 
                        if (solriVels[id].ModelName == "Unknown") { Thread.Sleep(50); Initialize(ref id); }
                    }

                    // Accepted when the model is known and the scale is active, or when any
                    // nonzero Version1 was read; PrefillScaleForm is stricter and needs all four
                    // conditions at once.
                    if ((!string.IsNullOrEmpty(solriVels[id].ModelName) &&  solriVels[id].isActive && solriVels[id].ModelName!="Unknown") || solriVels[id].Version1 != 0)
                    {
                        // The event receives the array itself, not a copy, so handlers see later
                        // changes to every slot.
                        object[] r1 = this.solriVels;
                        r = r1;
                        FindScaleEvent(r, id);
                        solriVels[id].FindIPsState = false;
                        isInFoundScaleMode = false;
                    }
                    else 
                        if(RunningMode=="net") solriVels[id].Dispose();
            }
            // Cleared on both outcomes, including when the slot was empty.
            isInFoundScaleMode = false;
        }

        /// <summary>
        /// Builds a serial scale for strPort, stores it in the slot named by the port's fourth
        /// character, probes it with retries 100 ms apart and returns true only when model name,
        /// active flag, a non-"Unknown" model and a nonzero Version1 all hold.
        /// </summary>
        private bool PrefillScaleForm(int _selectedScaleID, string strIP,string strPort,bool isNetwork,int BaudRate)
        {
            Cursor.Current = Cursors.WaitCursor;
            EndMessage = "";
            ShopName = "";
            Model = "";
            Version = "";
            ModelName = "";
            Version1 = "";
            Serial = "";
            SIndex = "";
            FactorNo = "";
            Boolean result = false;
           
            TcpClient client=new TcpClient ();
            // Only one character is read: "COM3" gives 3, but "COM12" gives 1; with an empty port
            // name selectedScaleID keeps its earlier value, which starts at 0.
            if (strPort != "") this.selectedScaleID = Convert.ToInt32(strPort.Substring(3, 1).ToString());
            SolriVel.SolriVel Scale = new SolriVel.SolriVel( false, strPort, "", ref client,BaudRate,this.isNewProtcol);
            Scale .isActive =false;
            Scale.databaseID = 0;
                    _selectedScaleID = selectedScaleID;
                    // The new object replaces whatever the slot held, including a scale on a
                    // different port that mapped to the same digit.
                    solriVels[selectedScaleID] = Scale;
                    Initialize(ref _selectedScaleID);

                    // Same retry ladder as InitializeScaleRefrash, with 100 ms pauses instead of
                    // 50 ms, for at most six Initialize calls.
                    if (string.IsNullOrEmpty(solriVels[_selectedScaleID].ModelName) || !solriVels[_selectedScaleID].isActive || solriVels[_selectedScaleID].Version1 == 0)
                    {
                        Thread.Sleep(100);
                        Initialize(ref _selectedScaleID);
                        if (string.IsNullOrEmpty(solriVels[_selectedScaleID].ModelName) || !solriVels[_selectedScaleID].isActive || solriVels[_selectedScaleID].Version1 == 0) Initialize(ref _selectedScaleID);
                        else if (solriVels[_selectedScaleID].ModelName == "Unknown") { Thread.Sleep(100); Initialize(ref _selectedScaleID); }
                        if (string.IsNullOrEmpty(solriVels[_selectedScaleID].ModelName) || !solriVels[_selectedScaleID].isActive || solriVels[_selectedScaleID].Version1 == 0) Initialize(ref _selectedScaleID);
                        else if (solriVels[_selectedScaleID].ModelName == "Unknown") { Thread.Sleep(100); Initialize(ref _selectedScaleID); }
                        if (string.IsNullOrEmpty(solriVels[_selectedScaleID].ModelName) || !solriVels[_selectedScaleID].isActive || solriVels[_selectedScaleID].Version1 == 0) Initialize(ref _selectedScaleID);
                        else if (solriVels[_selectedScaleID].ModelName == "Unknown") { Thread.Sleep(100); Initialize(ref _selectedScaleID); }
                        if (string.IsNullOrEmpty(solriVels[_selectedScaleID].ModelName) || !solriVels[_selectedScaleID].isActive || solriVels[_selectedScaleID].Version1 == 0) Initialize(ref _selectedScaleID);
                        else if (solriVels[_selectedScaleID].ModelName == "Unknown") { Thread.Sleep(100); Initialize(ref _selectedScaleID); }
                    }
                    else
                    {
                        if (solriVels[_selectedScaleID].ModelName == "Unknown") { Thread.Sleep(100); Initialize(ref _selectedScaleID); }
                    }
                  
                    // On failure the scale is disposed but stays in its slot, which lets the
                    // caller read its ErrComment.
                    if (!string.IsNullOrEmpty(solriVels[_selectedScaleID].ModelName) & solriVels[_selectedScaleID].isActive & solriVels[_selectedScaleID].ModelName!="Unknown" & solriVels[_selectedScaleID].Version1!=0)
                    {
                        object[] r = new object[1];
                        object[] r1 = this.solriVels;
                        r = r1;

                        // Unlike the network path, a missing or failing FindScaleEvent handler
                        // does not stop the success bookkeeping below.
                        try
                        { FindScaleEvent(r, _selectedScaleID); }
                        catch (Exception) { }
                        solriVels[_selectedScaleID].FindIPsState = false;
                        isInFoundScaleMode = false;
                        result =true;
                    }
                    else 
                        solriVels[_selectedScaleID].Dispose();
                  
            return result;
        }
        /// <summary>
        /// Runs on threadFoundScales: binds a listener to serverIP and PortNumber, then accepts
        /// scales one at a time and, on this same thread, registers and probes each before
        /// accepting the next.
        /// </summary>
        private void FoundScales(string serverIP, int PortNumber)
        {
            string ipAddress = "";
            try
            {
                 // A malformed address or a port already in use ends discovery here with Error
                 // set; ActiveFoundScale still fires FindIPEvent after its wait.
                 IPAddress ListenAddress = IPAddress.Parse(serverIP);
                 tcpListener = new TcpListener(ListenAddress, PortNumber);
                 tcpListener.Start();  
            }
            catch (Exception ex)
            {
                Error = ex.Message + "نرم افزار نمیتواند با شبکه ارتباط برقرار کند . لطفا تنظیمات شبکه را اصلاح نمائید";
                return;
            }
            int counter2 = 0;
            // Runs until the thread is aborted; any exception from one connection is swallowed and
            // the loop goes on to the next accept.
            while (true)
            {
                Thread.Sleep(1);
                counter2++;
                try
                {
                    // Blocks until a scale connects; the probe retries below therefore delay
                    // accepting the following scale.
                    TcpClient newclient = tcpListener.AcceptTcpClient();
                    var endpoint = (IPEndPoint)newclient.Client.RemoteEndPoint;
                    ipAddress = endpoint.Address.ToString();
                    System.Net.Sockets.NetworkStream ns = newclient.GetStream();
                    int id = startFounder( ref newclient, ref ns);
                    InitializeScaleRefrash(id);
                   
                }
                catch (Exception ex)
                { 
                }
            }

        }
        /// <summary>
        /// Registers an accepted connection and returns its slot, or -1 when the client is not
        /// connected or registration throws. A known IP address reuses its existing slot; a new one
        /// gets the slot equal to the address's last byte.
        /// </summary>
        private int startFounder(ref TcpClient client, ref System.Net.Sockets.NetworkStream nsx)
        {
            int sID = -1;
            IPEndPoint endpoint = (IPEndPoint)client.Client.RemoteEndPoint;
            string addressIP = endpoint.Address.ToString();
            string addressIPport = endpoint.Port.ToString();
            if (client.Connected)
            {
                try
                {
                    addressIP = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    {
                        int index2 = -1;
                        // Linear search over all 256 slots by full address text; if several slots
                        // match, the highest index wins.
                        for (int i2 = 0; i2 < solriVels.Length; i2++)
                        {
                            if (solriVels[i2] != null) if (solriVels[i2].addressIP == addressIP) index2 = i2;
                        }

                        // Reconnect: the old client is closed and replaced by the new client and
                        // stream, the scale is marked started, available and active, and its
                        // packet listener is restarted, so no fresh object is built.
                        if (index2 >= 0)
                        {
                            solriVels[index2].ResetStatus();
                            solriVels[index2].tcpClient.Close();
                            solriVels[index2].tcpClient = client;
                            solriVels[index2].tcpClient.Client = client.Client;
                            solriVels[index2].netWorkStream = nsx;
                            solriVels[index2].started =  true;
                            solriVels[index2].lastOnlineCheck = System.DateTime.Now;
                            solriVels[index2].isActiveIPport = true;
                            solriVels[index2].isAvailable = true;
                            solriVels[index2].isActive = true;
                            solriVels[index2].SaveLog(addressIP + " :  is Reconnected  with scaleID=" + sID.ToString());

                            solriVels[index2].addressIPport = addressIPport;
                            solriVels[index2].StartThreadListenForPackets();
                            sID = index2;
                        }
                        else
                        {
                            IPEndPoint ip = new IPEndPoint(IPAddress.Parse(addressIP), 0);
                            sID = ip.Address.GetAddressBytes()[3];
                            IPs[sID] = addressIP;
                            SolriVel.SolriVel mScale = new SolriVel.SolriVel(true,"", addressIP, ref client, BaudRate,false);
                            mScale.addressIPport = addressIPport;
                            mScale.addressIP = addressIP;
                            mScale.tcpClient = client;
                            mScale.netWorkStream = nsx;
                            mScale.isActiveIPport = true;
                            mScale.isAvailable = true;
                            // FindIPsState marks the scale as still being discovered; isActive is
                            // left to Initialize.
                            mScale.FindIPsState = true;
                            mScale.lastOnlineCheck = System.DateTime.Now;
                            solriVels[sID] = mScale;
                        }


                    }
                }
                catch (Exception ex)
                {
                   
                }
            }
            return sID;
        }
 
    /// <summary>
    /// Probes the scale in ScaleId by protocol and, on success, writes the current Persian date and
    /// time to it; ScaleId is passed by ref but never changed. Every exception is swallowed, so
    /// callers judge the outcome only from the scale's fields.
    /// </summary>
    private void Initialize(ref int ScaleId)
        {
            try
            {
                bool isOldScale=false;
                try
                {
                    if (this.solriVels[ScaleId] != null)
                    {
                        string ScaleIP = solriVels[ScaleId].addressIP;
                        TcpClient client = solriVels[ScaleId].tcpClient;
                        // isNewProtocol is tested before NewVersion, so a scale flagged as both
                        // takes the firmware path.
                        if (solriVels[ScaleId].isNewProtocol)
                        {
                            if (solriVels[ScaleId]._GetFirmwareVersion())
                            {
                                solriVels[ScaleId].BeforeStatus = false;
                                this.solriVels[ScaleId]._GetScaleModel ();
                                // The Persian calendar year is four digits and fits UInt16; the
                                // ToString and Convert round trips only reformat the numbers and
                                // give back the same values.
                                PersianCalendar pc = new PersianCalendar();
                                DateTime nowDate = DateTime.Now;
                                string sysTime = "";
                                sysTime = pc.GetYear(nowDate).ToString("#0000") + '/' + pc.GetMonth(nowDate).ToString("#00") + '/' + pc.GetDayOfMonth(nowDate).ToString("#00") + ' ' + nowDate.Hour.ToString("#00") + ':' + nowDate.Minute.ToString("#00");
                                UInt16 year = Convert.ToUInt16(pc.GetYear(nowDate).ToString("#0000"));
                                byte month = Convert.ToByte(pc.GetMonth(nowDate).ToString("#00"));
                                byte day = Convert.ToByte(pc.GetDayOfMonth(nowDate).ToString("#00"));
                                byte hour = Convert.ToByte(pc.GetHour(nowDate).ToString("#00"));
                                byte minute = Convert.ToByte(pc.GetMinute(nowDate).ToString("#00"));
                                byte second = Convert.ToByte(pc.GetSecond(nowDate).ToString("#00"));
                                // The new-protocol clock call takes year first and includes
                                // seconds; the fixed 1 in the fourth position is passed as is.
                                solriVels[ScaleId]._SetDateClock(year, month, day, 1, hour, minute, second);
                            }
                        }
                        else if (solriVels[ScaleId].NewVersion)
                        {
                            if (solriVels[ScaleId].ReadVersion())
                            {
                                if (solriVels[ScaleId]._GetScaleCapacity())
                                {
                                    // BeforeStatus is set true on this path and false on the
                                    // new-protocol path; SendActivateScaleForAllScales later
                                    // passes it into each request for sale items.
                                    solriVels[ScaleId].BeforeStatus = true;
                                    isOldScale = true;
                                    PersianCalendar pc = new PersianCalendar();
                                    DateTime nowDate = DateTime.Now;
                                    string sysTime = "";
                                    sysTime = pc.GetYear(nowDate).ToString("#0000") + '/' + pc.GetMonth(nowDate).ToString("#00") + '/' + pc.GetDayOfMonth(nowDate).ToString("#00") + ' ' + nowDate.Hour.ToString("#00") + ':' + nowDate.Minute.ToString("#00");
                                    UInt16 year = Convert.ToUInt16(pc.GetYear(nowDate).ToString("#0000"));
                                    byte month = Convert.ToByte(pc.GetMonth(nowDate).ToString("#00"));
                                    byte day = Convert.ToByte(pc.GetDayOfMonth(nowDate).ToString("#00"));
                                    byte hour = Convert.ToByte(pc.GetHour(nowDate).ToString("#00"));
                                    byte minute = Convert.ToByte(pc.GetMinute(nowDate).ToString("#00"));
                                    // The older clock call takes minute first, ends with the year
                                    // and carries no seconds.
                                    solriVels[ScaleId].WriteClockDate(minute, hour, day, month, year);
                                }
                            }
                        }
                        else
                        {
                            // With neither flag set, ReadScaleVersionModel is tried first, and
                            // both flags are read again after it, so whatever that call leaves in
                            // them decides the branch below.
                            bool isNewVersion = false;
                            if (solriVels[ScaleId].ReadScaleVersionModel())
                                isNewVersion = true;
                            else
                            {
                                if (solriVels[ScaleId].NewVersion || solriVels[ScaleId].isNewProtocol)
                                    isNewVersion = true;
                                else
                                    isNewVersion = false;
                            }
                            if (isNewVersion)
                            {
                                if (solriVels[ScaleId].isNewProtocol)
                                {
                                    if (solriVels[ScaleId]._GetFirmwareVersion())
                                    {
                                        solriVels[ScaleId].BeforeStatus = false;
                                        this.solriVels[ScaleId]._GetScaleModel();
                                        PersianCalendar pc = new PersianCalendar();
                                        DateTime nowDate = DateTime.Now;
                                        string sysTime = "";
                                        sysTime = pc.GetYear(nowDate).ToString("#0000") + '/' + pc.GetMonth(nowDate).ToString("#00") + '/' + pc.GetDayOfMonth(nowDate).ToString("#00") + ' ' + nowDate.Hour.ToString("#00") + ':' + nowDate.Minute.ToString("#00");
                                        UInt16 year = Convert.ToUInt16(pc.GetYear(nowDate).ToString("#0000"));
                                        byte month = Convert.ToByte(pc.GetMonth(nowDate).ToString("#00"));
                                        byte day = Convert.ToByte(pc.GetDayOfMonth(nowDate).ToString("#00"));
                                        byte hour = Convert.ToByte(pc.GetHour(nowDate).ToString("#00"));
                                        byte minute = Convert.ToByte(pc.GetMinute(nowDate).ToString("#00"));
                                        byte second = Convert.ToByte(pc.GetSecond(nowDate).ToString("#00"));
                                        solriVels[ScaleId]._SetDateClock(year, month, day, 1, hour, minute, second);
                                    }
                                }
                                else if (solriVels[ScaleId].NewVersion)
                                {
                                    if (solriVels[ScaleId].ReadVersion())
                                    {
                                        if (solriVels[ScaleId]._GetScaleCapacity())
                                        {
                                            solriVels[ScaleId].BeforeStatus = true;
                                            isOldScale = true;
                                            PersianCalendar pc = new PersianCalendar();
                                            DateTime nowDate = DateTime.Now;
                                            string sysTime = "";
                                            sysTime = pc.GetYear(nowDate).ToString("#0000") + '/' + pc.GetMonth(nowDate).ToString("#00") + '/' + pc.GetDayOfMonth(nowDate).ToString("#00") + ' ' + nowDate.Hour.ToString("#00") + ':' + nowDate.Minute.ToString("#00");
                                            UInt16 year = Convert.ToUInt16(pc.GetYear(nowDate).ToString("#0000"));
                                            byte month = Convert.ToByte(pc.GetMonth(nowDate).ToString("#00"));
                                            byte day = Convert.ToByte(pc.GetDayOfMonth(nowDate).ToString("#00"));
                                            byte hour = Convert.ToByte(pc.GetHour(nowDate).ToString("#00"));
                                            byte minute = Convert.ToByte(pc.GetMinute(nowDate).ToString("#00"));
                                            solriVels[ScaleId].WriteClockDate(minute, hour, day, month, year);
                                        }
                                    }
                                }
                                else
                                {
                                    // This fallback sets BeforeStatus before reading the version,
                                    // so the flag stays true even when the reads fail.
                                    solriVels[ScaleId].BeforeStatus = true;
                                    if (solriVels[ScaleId].ReadVersion())
                                    {
                                        if (solriVels[ScaleId].ReadScaleInfo())
                                        {
                                            isOldScale = true;
                                            PersianCalendar pc = new PersianCalendar();
                                            DateTime nowDate = DateTime.Now;
                                            string sysTime = "";
                                            sysTime = pc.GetYear(nowDate).ToString("#0000") + '/' + pc.GetMonth(nowDate).ToString("#00") + '/' + pc.GetDayOfMonth(nowDate).ToString("#00") + ' ' + nowDate.Hour.ToString("#00") + ':' + nowDate.Minute.ToString("#00");
                                            UInt16 year = Convert.ToUInt16(pc.GetYear(nowDate).ToString("#0000"));
                                            byte month = Convert.ToByte(pc.GetMonth(nowDate).ToString("#00"));
                                            byte day = Convert.ToByte(pc.GetDayOfMonth(nowDate).ToString("#00"));
                                            byte hour = Convert.ToByte(pc.GetHour(nowDate).ToString("#00"));
                                            byte minute = Convert.ToByte(pc.GetMinute(nowDate).ToString("#00"));
                                            solriVels[ScaleId].WriteClockDate(minute, hour, day, month, year);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Plain-version scales read version then scale info, and only when
                                // both succeed is the clock written and isOldScale set.
                                solriVels[ScaleId].BeforeStatus = true;
                                if (solriVels[ScaleId].ReadVersion())
                                {
                                    if (solriVels[ScaleId].ReadScaleInfo())
                                    {
                                        isOldScale = true;
                                        PersianCalendar pc = new PersianCalendar();
                                        DateTime nowDate = DateTime.Now;
                                        string sysTime = "";
                                        sysTime = pc.GetYear(nowDate).ToString("#0000") + '/' + pc.GetMonth(nowDate).ToString("#00") + '/' + pc.GetDayOfMonth(nowDate).ToString("#00") + ' ' + nowDate.Hour.ToString("#00") + ':' + nowDate.Minute.ToString("#00");
                                        UInt16 year = Convert.ToUInt16(pc.GetYear(nowDate).ToString("#0000"));
                                        byte month = Convert.ToByte(pc.GetMonth(nowDate).ToString("#00"));
                                        byte day = Convert.ToByte(pc.GetDayOfMonth(nowDate).ToString("#00"));
                                        byte hour = Convert.ToByte(pc.GetHour(nowDate).ToString("#00"));
                                        byte minute = Convert.ToByte(pc.GetMinute(nowDate).ToString("#00"));
                                        solriVels[ScaleId].WriteClockDate(minute, hour, day, month, year);
                                    }
                                }
                            }
                        }
                        try
                        {
                            // Only paths that set isOldScale can activate a scale here, and only
                            // with a model name; the new-protocol paths leave isActive as the
                            // scale object already holds it.
                            if (isOldScale && !string.IsNullOrEmpty(solriVels[ScaleId].ModelName))
                            {
                              solriVels[ScaleId].isActive = true;
                            solriVels[ScaleId].FindIPsState = false;

                            }
                            else
                                solriVels[ScaleId].SaveLog("ترازوی یافته شده برای ثبت ارسال نشد");
                           
                         }
                        catch (Exception ex)
                        { 
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
       
        /// <summary>
        /// Runs on threadFillGridDailySale: sweeps all slots forever and, for each active scale
        /// that is neither busy activating nor processing a sale, sends a request for sale items
        /// matched to its protocol and version.
        /// </summary>
        private void SendActivateScaleForAllScales()
        {
            try
            {
                while (true)
                {
                    Thread.Sleep(1);
                    for (int _selected = 0; _selected < this.solriVels.Length; _selected++)
                    {
                        if (solriVels[_selected] != null)
                        {
                            // The two-second pause happens only for active scales, so a sweep over
                            // N active scales takes at least 2·N seconds while empty or inactive
                            // slots cost nothing.
                            if (solriVels[_selected].isActive)
                            {
                                Thread.Sleep(2000);
                                try
                                {
                                    if (!solriVels[_selected].ActivationBusy)
                                    {
                                        // IsProcesssedSale is true while AppendKala works on this
                                        // scale, so no new request is sent in the middle of a
                                        // packet.
                                        if (!solriVels[_selected].IsProcesssedSale)
                                        {
                                            if (solriVels[_selected].isNewProtocol)
                                            {
                                                // Only new-protocol scales with Version1 from 1 to
                                                // 12 are polled here; later new-protocol versions
                                                // and NewVersion scales are driven from the
                                                // acknowledgement step in AppendKala.
                                                if (solriVels[_selected].Version1 <= 12 && solriVels[_selected].Version1 != 0)
                                                {
                                                    bool x = solriVels[_selected]._SendFactorItems((byte)10, this.solriVels[_selected].BeforeStatus);
                                                }
                                            }
                                            else if (!solriVels[_selected].NewVersion && solriVels[_selected].Version1 > 0 && !solriVels[_selected].isNewProtocol)
                                            {
                                                // Old-style scales need a version read (Version1
                                                // above 0) before they are polled.
                                                bool x = solriVels[_selected].ActivateScale((byte)10, this.solriVels[_selected].BeforeStatus);
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                { }
                            }
                          
                        }
                    }
                }
            }
            catch (Exception ex)
            {

             }
        }
        /// <summary>
        /// Runs on threadOnlineSale: checks every slot about once a millisecond and passes any
        /// active scale with a pending sale packet to AppendKala on this thread, so packets from
        /// different scales are processed one after another.
        /// </summary>
        private void getSaleResponseForAllScales()
        {
            try
            {
                while (true)
                {
                    Thread.Sleep(1);
                    for (int _selected = 0; _selected < this.solriVels.Length; _selected++)
                    {
                        if (solriVels[_selected] != null)
                            if (solriVels[_selected].isActive)
                            {
                                try
                                {
                                    if (solriVels[_selected].isReceivedSalePacket)
                                    {
                                        // AppendKala clears isReceivedSalePacket when it finishes,
                                        // which keeps the next sweep from submitting the same
                                        // packet again.
                                        AppendKala( _selected, (List<object>)solriVels[_selected].SalesArray, solriVels[_selected].SaleNumber,solriVels[_selected].CommPort);
                                    }
                                }
                                catch (Exception) { }
                            }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Turns one sale packet into rows, reports new ones, then tells the scale how to continue.
        /// result is flat with ten values per sale: flag byte, ushort code, barcode, date text,
        /// ushort intEgg, uint w, uint x or y, port text, time, comment.
        /// </summary>
        private void AppendKala( int scaleID, List<object> result, int saleNumber,string _CommPort)
        {
            // Marks the scale as busy with a sale for the whole method, including the failure
            // paths, so the request loop leaves it alone.
            solriVels[scaleID].IsProcesssedSale = true;
            string messageSpecialComment = "";
            Boolean IsRepeatedSale=false;
            int intMunitSaleDataElement = 10;
            String strAppKey, strDate, strServerIP, strBarcode, strCommPort;
            byte collor;
            int intScaleID, intPrice, intTime, intBlackListQty ;
            ushort intTmp, intEgg;
            uint w, x, y;
            double existingWeight,existBalance;
            int beforeBalance, afterBalance;
            int ItemNo;
                                              
            try
            {
                // The list must hold exactly ten values per announced sale, e.g. saleNumber 3
                // needs 30 entries; any other size is dropped by clearing the packet flag without
                // acknowledging the scale.
                if (result.Count == saleNumber * intMunitSaleDataElement)
                {
                    solriVels[scaleID].AppendKalaBusy = true;
                    solriVels[scaleID].GreenStatus = true;
                    strAppKey = "";
                    // The sale label is the scale's IP address in network mode and the port name
                    // in serial mode.
                    if (RunningMode == "net")
                        strServerIP = solriVels[scaleID].addressIP;
                    else
                        strServerIP = _CommPort;
                    existingWeight = 0;
                    beforeBalance =  0;
                    int insertedSaleNumber = 0;
                    PersianCalendar pc = new PersianCalendar();
                    DateTime nowDate = DateTime.Now;
                    Boolean continueIteration = true;
                    int saleConter = 0;
                    int failedSaleConter = 0;
                    int counter2 = 0;
                    IPAddress ip;
                    int id;
                    if (solriVels[scaleID].addressIP != "")
                    {
                        ip = IPAddress.Parse(solriVels[scaleID].addressIP);
                        id = ip.GetAddressBytes()[3];
                    }
                    else
                    {
                        id = Convert.ToInt32(_CommPort.Substring(3, 1));
                    }



                    try
                    {
                        // One sale per pass; saleConter is the zero-based sale index and the loop
                        // ends when it reaches saleNumber. A saleNumber of 0 with an empty list
                        // reaches the first index below, throws, and skips straight to the
                        // acknowledgement step.
                        while (continueIteration)
                        {
                            Thread.Sleep(1);
                            solriVels[scaleID].AppendKalaBusy = true;
                            collor = (byte)result[saleConter * intMunitSaleDataElement];
                            intTmp = (ushort)result[(saleConter * intMunitSaleDataElement) + 1];
                            strBarcode = (string)result[saleConter * intMunitSaleDataElement + 2];
                            strDate = convertDateToFixLenght((string)result[saleConter * intMunitSaleDataElement + 3]);
                            intEgg = (ushort)result[saleConter * intMunitSaleDataElement + 4];
                            w = (uint)result[saleConter * intMunitSaleDataElement + 5];
                            strCommPort = (string)result[saleConter * intMunitSaleDataElement + 7];
                            intTime = Convert.ToInt32(result[saleConter * intMunitSaleDataElement + 8]);
                            messageSpecialComment = result[saleConter * intMunitSaleDataElement + 9].ToString();
                            // With flag 0 the amount is w·x/1000, e.g. w 1500 and x 2000 give
                            // 3000; with any other flag it is w·y, e.g. w 3 and y 250 give 750.
                            if (collor == 0)
                            {
                                x = (uint)result[saleConter * intMunitSaleDataElement + 6];
                                y = 0;
                                existingWeight = (double)w * (double)x / 1000;
                            }
                            else
                            {
                                x = 0;
                                y = (uint)result[saleConter * intMunitSaleDataElement + 6];
                                existingWeight = (double)w * (double)y;
                            }
                            counter2++;
                            // Rows with no positive amount, or w outside 1 to 999999, are not
                            // reported and count as failed.
                            if (existingWeight > 0 & w > 0 & w <= 999999)
                            {
                                string strNoSaleRecord = "";
                                // These four code values are replaced by a marker chosen by the
                                // flag, "** T **" for 1 and "** V **" for 0; any other flag leaves
                                // the marker empty, and every other code is kept as its number
                                // text.
                                if (intTmp == 1121 || intTmp == 1021 || intTmp == 0 || intTmp == 11000)
                                {
                                    if (collor == 1) strNoSaleRecord = "** T **";
                                    else if (collor == 0) strNoSaleRecord = "** V **";
                                }
                                else
                                {
                                    strNoSaleRecord = intTmp.ToString();
                                }
                                // Serial labels containing "COM" are swapped for a fixed text;
                                // since strServerIP is not reset inside the loop, the swap carries
                                // over to later rows.
                                if (strServerIP.IndexOf("COM") >= 0) strServerIP = "متصل با کابل";
                                // Row layout: 0 date, 1 barcode, 2 label, 3 marker or code, 4
                                // intEgg, 5 yes or no text from the flag, 6 w, 7 x divided by 1000
                                // (2000 gives "2"), 8 amount, 9 slot, 10 y, 11 time, 12 comment.
                                object[] Sale = new object[13];
                                for (int k = 0; k < 12; k++)
                                    Sale[k] = 0;
                                Sale[0] = strDate;
                                Sale[1] = strBarcode;
                                Sale[2] = strServerIP;
                                Sale[3] = strNoSaleRecord;
                                Sale[4] = intEgg;
                                if (collor == 0) Sale[5] = "خیر";
                                else Sale[5] = "آری";
                                Sale[6] = w.ToString();
                                Sale[7] = (x / 1000.0).ToString();
                                Sale[8] = existingWeight.ToString();
                                Sale[9] = scaleID;
                                Sale[10] = y;
                                Sale[11] = intTime;
                                Sale[12] = messageSpecialComment;
                                // Rows matching one already in TempList are counted as failed
                                // rather than reported.
                                if (!Repeted(Sale))
                                {
                                    ResultList.Add(Sale);
                                    TempList.Add(Sale);
                                    // There is no guard here, so with no handler attached the call
                                    // throws, the catch below ends the loop, and the counts
                                    // reflect only the rows handled so far.
                                    Boolean Fine = ReceiveSalePacketEvent(ResultList);
                                    if (Fine)
                                    {
                                        // counter2 is raised once per pass and reset at the end of
                                        // each pass, so it is always 1 here and the count grows by
                                        // one per stored row.
                                        insertedSaleNumber = insertedSaleNumber + counter2;
                                    }
                                    else
                                    {
                                        // A rejected row leaves TempList, so a resent copy is not
                                        // treated as a repeat, but it stays in ResultList.
                                        if (TempList.Count > 0) TempList.RemoveRange(TempList.Count - 1, 1);
                                    }
                                }
                                else
                                {
                                    failedSaleConter = failedSaleConter + counter2;
                                    IsRepeatedSale = true;
                                }

                                // Keeps the duplicate window bounded: at 1001 rows the oldest 200
                                // go, leaving 801.
                                if (TempList.Count > 1000) TempList.RemoveRange(0, 200);

                                 
                                counter2 = 0;
                                solriVels[scaleID].SaveLog("sale #" + saleConter + "  is processed");
                                saleConter++;
                                if ((saleConter == saleNumber)) continueIteration = false;
                                
                            }
                            else
                            {

                                solriVels[scaleID].SaveLog("sale #" + saleConter + "  is processed");
                                failedSaleConter = failedSaleConter + counter2;
                                counter2 = 0;
                                IsRepeatedSale = true;
                                saleConter++;
                                if (saleConter == saleNumber) continueIteration = false;
                            }
                        }
                    }
                    catch (Exception e1)
                    { Exception ex = new InvalidOperationException("AppendKala !1154" + e1.Message); }
                    try
                    {
                        solriVels[scaleID].AppendKalaBusy = false;
                        // The scale is acknowledged only when the whole packet is one kind, all
                        // failed or all stored, with at least one; e.g. 3 sales with 2 stored and
                        // 1 repeated match neither count, so only BeforeStatus changes below.
                        if ((Convert.ToInt32(result.Count / intMunitSaleDataElement) == failedSaleConter || Convert.ToInt32(result.Count / intMunitSaleDataElement) == insertedSaleNumber) && (failedSaleConter > 0 || insertedSaleNumber > 0))
                        {
                            Boolean isok = false;
                            // New-protocol scales from Version1 15 and NewVersion scales from
                            // Version1 130 move their item pointer by the counted sales;
                            // Convert.ToByte throws for counts above 255, which skips the rest of
                            // this block, including clearing the packet flag.
                            if ((solriVels[scaleID].isNewProtocol && solriVels[scaleID].Version1 >= 15) || (solriVels[scaleID].NewVersion && solriVels[scaleID].Version1>=130))
                            {
                                if (Convert.ToInt32(result.Count / intMunitSaleDataElement) == failedSaleConter)
                                {
                                    if (failedSaleConter > 0)
                                    { isok = solriVels[scaleID]._MoveFactorItemsPointer(false, true, Convert.ToByte(failedSaleConter)); }
                                }
                                    else if (insertedSaleNumber > 0)
                                    { isok = solriVels[scaleID]._MoveFactorItemsPointer(false, true, Convert.ToByte(insertedSaleNumber)); }
                            }
                            else
                            {
                                // For other scales an all-failed packet is answered by asking
                                // again with true; isok stays false, so a scale without NewVersion
                                // is then also sent ActivateScale with false below.
                                if (Convert.ToInt32(result.Count / intMunitSaleDataElement) == failedSaleConter)
                                {
                                    isok = false;
                                    if (solriVels[scaleID].isNewProtocol) solriVels[scaleID]._SendFactorItems((byte)10, true);
                                    else solriVels[scaleID].ActivateScale((byte)10, true);
                                }
                            }
                            // After a successful pointer move the next batch is requested with
                            // false, through the call that matches the scale's protocol.
                            if (isok)
                            {
                                    if (solriVels[scaleID].isNewProtocol) solriVels[scaleID]._SendFactorItems((byte)10, false);
                                    else solriVels[scaleID].ActivateScale((byte)10, false);
                            }
                            else if (!solriVels[scaleID].NewVersion)
                                 solriVels[scaleID].ActivateScale((byte)10,false);

                        }
                        else
                        {
                            // A mixed or empty result is not acknowledged; BeforeStatus is set by
                            // protocol so the next request from the polling loop carries it.
                            if(solriVels[scaleID].isNewProtocol) solriVels[scaleID].BeforeStatus = false;
                            else solriVels[scaleID].BeforeStatus = true;
                        }
                        // Clearing the flag hands the scale back to getSaleResponseForAllScales
                        // for its next packet.
                        solriVels[scaleID].isReceivedSalePacket = false;
                    }
                    catch (Exception e1)
                    { Exception ex = new InvalidOperationException("AppendKala !1193" + e1.Message); }
                    
                    solriVels[scaleID].GreenStatus = false;
                }
                else
                {
                    solriVels[scaleID].isReceivedSalePacket = false;
                }
            }
                 
            catch (Exception ex1)
            {
            }
            // Runs after every path, including caught exceptions, so the request loop resumes
            // polling this scale.
            solriVels[scaleID].IsProcesssedSale = false;
        }
        /// <summary>
        /// Pads month and day of a slash-separated date to two digits, e.g. a month of 5 becomes
        /// 05; the year is kept as written. Input without two slashes or with a non-numeric part
        /// comes back unchanged.
        /// </summary>
        private string convertDateToFixLenght(string strDate)
        {
            string result = strDate;
            string tmpResult = "";
            int tmpYear = 0;
            int tmpMonth = 0;
            int tmpday = 0;
            string subYear = "";
            string submonth = "";
            string subday = "";

            try
            {

                string obj = strDate;
                // Each part is cut at the next slash and parsed only to decide padding; the
                // original text of the part is what goes into the result.
                obj = strDate.Substring(0, strDate.IndexOf("/"));
                subYear = obj;
                tmpYear = int.Parse(obj);

                strDate = strDate.Substring(strDate.IndexOf("/") + 1);
                obj = strDate.Substring(0, strDate.IndexOf("/"));
                submonth = obj;
                tmpMonth = int.Parse(obj);
                if (tmpMonth < 10)
                    submonth = ("0" + submonth).Trim();

                strDate = strDate.Substring(strDate.IndexOf("/") + 1);
                subday = strDate;
                tmpday = int.Parse(strDate);
                if (tmpday < 10)
                    subday = ("0" + subday).Trim();

                tmpResult = (subYear + "/" + submonth + "/" + subday).Trim();
                return tmpResult;
            }
            catch
            {
                return result;
            }
        }
        /// <summary>
        /// Returns true when TempList already holds a row equal to Sale in all thirteen fields. The
        /// locals are filled by index, not by their names: strAppKey holds index 0, the date text,
        /// and strDate holds index 1, the barcode.
        /// </summary>
        private Boolean Repeted(object[] Sale)
        {
            string strtmpAppKey, strTmpPrdDate, strTmpServerIP, strTmpNoSaleRecord, strTmpCollor;
            int intTmpScaleID, intTmpEgg, intTmpTmp, intTmpTime;
            string strAppKey, strDate, strServerIP, strCollor;
            int intScaleID, intEgg, intTmp, intTime;
            string strTmpDate, strTmpPrice, strTmpCommPort;
            string strDate1, strPrice, strCommPort;
            string messageSpecialComment, TmpmessageSpecialComment;

            strAppKey = ( Sale[0]).ToString();
            strDate = ( Sale[1]).ToString();
            strServerIP = ( Sale[2]).ToString();
            intTmp = Convert.ToInt32(Sale[4]);
            strCollor = (Sale[5]).ToString();
            strDate1 = (Sale[6]).ToString();
            strPrice = ( Sale[7]).ToString();
            strCommPort = ( Sale[8]).ToString();
            intScaleID = Convert.ToInt32(Sale[9]);
            intEgg = Convert.ToInt32(Sale[10]);
            intTime = Convert.ToInt32(Sale[11]);
            messageSpecialComment = Sale[12].ToString();
            int strTmp = 0;
            bool foundSale=false;
            string k = Sale[3].ToString();
                // The two markers map to 11000 and any other text is parsed as a number; an empty
                // marker makes Convert.ToInt32 throw, and the exception ends the sale loop in
                // AppendKala.
                switch (k)
                {
                    case "** T **":
                        strTmp = 11000;
                        break;
                    case "** V **":
                         strTmp = 11000;
                         break;
                    default :
                          strTmp= Convert.ToInt32(Sale[3]);
                          break;
                }
         // Linear scan over at most about 1000 rows; the first full match ends it.
         for (int counter = 0; counter < TempList.Count; counter++)
            {
                strtmpAppKey = (TempList[counter][0]).ToString();
                strTmpPrdDate = (TempList[counter][1]).ToString();
                strTmpServerIP = (TempList[counter][2]).ToString();
                strTmpNoSaleRecord = (TempList[counter][3]).ToString();
                intTmpTmp = Convert.ToInt32(TempList[counter][4]);
                strTmpCollor = (TempList[counter][5]).ToString();
                strTmpDate = (TempList[counter][6]).ToString();
                strTmpPrice = (TempList[counter][7]).ToString();
                strTmpCommPort = (TempList[counter][8]).ToString();
                intTmpScaleID = Convert.ToInt32(TempList[counter][9]);
                intTmpEgg = Convert.ToInt32(TempList[counter][10]);
                intTmpTime =Convert.ToInt32( TempList[counter][11].ToString());
                TmpmessageSpecialComment = (TempList[counter][12]).ToString();

                // Slot, label, date, barcode, intEgg, marker, flag text, w, x, amount, time and
                // comment must all be equal; numbers are compared as int, the rest as their text.
                if (intScaleID == intTmpScaleID)
                {
                    if (strServerIP == strTmpServerIP)
                    {
                        if (strAppKey == strtmpAppKey)
                        {
                            if (strDate == strTmpPrdDate)
                            {
                                if (intTmp == intTmpTmp)
                                {
                                    if (k == strTmpNoSaleRecord)
                                    {
                                        if (strCollor == strTmpCollor)
                                        {
                                            if (strDate1 == strTmpDate)
                                            {
                                                if (strPrice == strTmpPrice)
                                                {
                                                    if (strCommPort == strTmpCommPort )
                                                    {
                                                        if (intTime == intTmpTime)
                                                        {
                                                            if (messageSpecialComment == TmpmessageSpecialComment)
                                                            {
                                                                foundSale = true;
                                                                break;
                                                            }
                                                            
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

          }
            // False for an empty TempList, so the first row after start is always reported.
            return foundSale;
        }
    }
}
