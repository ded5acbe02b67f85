/*
 * Wraps a ThreadPoolTCPServerAndSerial that talks to scales over TCP or serial. Start runs Run on
 * a new thread; Run builds the pool, subscribes private handlers to its events and starts it. Each
 * private handler re-raises a matching public event, so callers subscribe on Calmenia instead of
 * on the pool. The connect and disconnect handlers also keep ClientList and the shared Connections
 * list up to date. Most outgoing requests forward straight to the pool, but GetFactor,
 * DeliveredFactor and GetLastFactor build command strings themselves and send them through
 * SendData. SendData blocks, polling the Delivered flag until GetFactorFromScale sets it.
 */
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace DrabeRix
{
    public class Calmenia
    {
        /// <summary>
        /// Handshake flag between SendData and GetFactorFromScale. SendData clears it before
        /// sending and polls it, and GetFactorFromScale sets it once a factor has arrived and its
        /// subscribers have run.
        /// </summary>
        private bool Delivered = false;
        private Thread thread;
        /// <summary>
        /// Stays null until Run has executed on the worker thread. Until then Stop does nothing,
        /// and every request method and OpenPort would throw a NullReferenceException.
        /// </summary>
        private ThreadPoolTCPServerAndSerial CalmeniaThreadPool;
        /// <summary>
        /// The constructor always overwrites this, and Run copies it into the pool before starting
        /// it.
        /// </summary>
        private int TcpPort = 8080;
        private string action = "";
        private string TempId = "0";
        private string status = "";

        public ConnectionType ConnectionType { get; set; }
        /// <summary>
        /// Memory number of the most recently received factor. GetLastFactor sends it back in its
        /// acknowledgement command, so it must be set by GetFactorFromScale before that command is
        /// built.
        /// </summary>
        private string MemoryNumberReciveFactor = "0";
        public string LogFilePath { get; set; }
        /// <summary>
        /// One entry per scale IP, added or refreshed in ConnectCalmeniaClient. Entries are never
        /// removed in this class.
        /// </summary>
        public List<ClientModel> ClientList { get; set; }
        private readonly string section = "Calmenia";

        /// <summary>
        /// Only records the settings and creates an empty ClientList; nothing connects until Start
        /// is called.
        /// </summary>
        public Calmenia(ConnectionType connectionType = ConnectionType.Wireless, int port = 8080)
        {
            TcpPort = port;
            ConnectionType = connectionType;
            ClientList = new List<ClientModel>();
        }

        /// <summary>
        /// Returns immediately, while Run builds the pool on the new thread. Each call makes a new
        /// thread and a new pool, which replaces the reference held in CalmeniaThreadPool.
        /// </summary>
        public void Start()
        {
            thread = new Thread(Run);
            thread.Start();
        }
        /// <summary>
        /// Only clears the pool's Flag; the thread and the pool object are kept. If Run has not yet
        /// assigned the pool, this does nothing.
        /// </summary>
        public void Stop()
        {
            if (CalmeniaThreadPool != null)
                CalmeniaThreadPool.Flag = false;
        }
        /// <summary>
        /// Body of the worker thread. Every handler is attached before the pool starts, so no event
        /// raised by the pool finds a handler missing.
        /// </summary>
        private void Run()
        {
            try
            {
                // Requests a single-threaded apartment for this thread. Any exception is logged,
                // and setup continues without it.
                Thread.CurrentThread.TrySetApartmentState(System.Threading.ApartmentState.STA);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }

            CalmeniaThreadPool = new ThreadPoolTCPServerAndSerial(ConnectionType);
            CalmeniaThreadPool.TcpPort = TcpPort;
            CalmeniaThreadPool.OnGetFactorFromScale += GetFactorFromScale;
            CalmeniaThreadPool.OnGetProductFromScale += GetProductFromScale;
            CalmeniaThreadPool.OnConnectCalmeniaClient += ConnectCalmeniaClient;
            CalmeniaThreadPool.OnDisconnectCalmeniaClient += DisconnectCalmeniaClient;
            CalmeniaThreadPool.OnDeliveredProductToCalmeniaClient += DeliveredProductToCalmeniaClient;
            CalmeniaThreadPool.OnGetDisplayFromScale += GetDisplayFromScale;
            CalmeniaThreadPool.OnGetDateTime += GetDateTime;
            CalmeniaThreadPool.OnEnablePassword += EnablePassword;
            CalmeniaThreadPool.OnDisablePassword += DisablePassword;
            CalmeniaThreadPool.OnChangePassword += ChangePassword;
            CalmeniaThreadPool.OnGetSerialNumber += GetSerialNumber;
            CalmeniaThreadPool.OnGetTimeClock += GetTimeClock;
            CalmeniaThreadPool.OnGetBlankMemoryNumber += GetBlankMemoryNumber;
            CalmeniaThreadPool.OnClearMemoryByNumber += ClearMemoryByNumber;
            CalmeniaThreadPool.OnGetDailySaleState += GetDailySaleState;
            CalmeniaThreadPool.OnGetOneProductFromScale += GetOneProduct;
            CalmeniaThreadPool.OnGetPhone1 += GetPhone1;
            CalmeniaThreadPool.OnGetPhone2 += GetPhone2;
            CalmeniaThreadPool.OnGetPhone3 += GetPhone3;
            CalmeniaThreadPool.OnGetHeaderLine1 += GetHeaderLine1;
            CalmeniaThreadPool.OnGetHeaderLine2 += GetHeaderLine2;
            CalmeniaThreadPool.OnGetFooterLine1 += GetFooterLine1;
            CalmeniaThreadPool.OnGetFooterLine2 += GetFooterLine2;
            CalmeniaThreadPool.OnClearAllMemory += ClearAllMemory;



            // Started last, after TcpPort and all event handlers are in place.
            CalmeniaThreadPool.Start();
        }

        /// <summary>
        /// This and the following private handlers are the pool's event targets. Each one raises
        /// its public counterpart with the same arguments, and does nothing when no one has
        /// subscribed.
        /// </summary>
        public event OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;
        private void GetOneProduct(string scaleName, string ScaleAddress, ProductModel product)
        {
            if (OnGetOneProductFromScale != null)
                OnGetOneProductFromScale(scaleName, ScaleAddress, product);
        }

        public event OnGetPhone1ClientDelegate OnGetPhone1;
        private void GetPhone1(string scaleName, string ScaleAddress, string phone)
        {
            if (OnGetPhone1 != null)
                OnGetPhone1(scaleName, ScaleAddress, phone);
        }

        public event OnGetPhone2ClientDelegate OnGetPhone2;
        private void GetPhone2(string scaleName, string ScaleAddress, string phone)
        {
            if (OnGetPhone2 != null)
                OnGetPhone2(scaleName, ScaleAddress, phone);
        }

        public event OnGetPhone3ClientDelegate OnGetPhone3;
        private void GetPhone3(string scaleName, string ScaleAddress, string phone)
        {
            if (OnGetPhone3 != null)
                OnGetPhone3(scaleName, ScaleAddress, phone);
        }

        public event OnGetHeaderLine1ClientDelegate OnGetHeaderLine1;
        private void GetHeaderLine1(string scaleName, string ScaleAddress, string headerLine)
        {
            if (OnGetHeaderLine1 != null)
                OnGetHeaderLine1(scaleName, ScaleAddress, headerLine);
        }

        public event OnGetHeaderLine2ClientDelegate OnGetHeaderLine2;
        private void GetHeaderLine2(string scaleName, string ScaleAddress, string headerLine)
        {
            if (OnGetHeaderLine2 != null)
                OnGetHeaderLine2(scaleName, ScaleAddress, headerLine);
        }

        public event OnGetFooterLine1ClientDelegate OnGetFooterLine1;
        private void GetFooterLine1(string scaleName, string ScaleAddress, string footerLine)
        {
            if (OnGetFooterLine1 != null)
                OnGetFooterLine1(scaleName, ScaleAddress, footerLine);
        }

        public event OnGetFooterLine2ClientDelegate OnGetFooterLine2;
        private void GetFooterLine2(string scaleName, string ScaleAddress, string footerLine)
        {
            if (OnGetFooterLine2 != null)
                OnGetFooterLine2(scaleName, ScaleAddress, footerLine);
        }

        public event OnGetDailySaleStateClientDelegate OnGetDailySaleState;
        private void GetDailySaleState(string scaleName, string ScaleAddress, DrabeRix.DailySaleStatus dailyStatus)
        {
            if (OnGetDailySaleState != null)
                OnGetDailySaleState(scaleName, ScaleAddress, dailyStatus);
        }

        public event OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;
        private void ClearMemoryByNumber(string scaleName, string ScaleAddress, string memoryNumber)
        {
            if (OnClearMemoryByNumber != null)
                OnClearMemoryByNumber(scaleName, ScaleAddress, memoryNumber);
        }

        public event OnClearAllMemoryClientDelegate OnClearAllMemory;
        private void ClearAllMemory(string scaleName, string ScaleAddress)
        {
            if (OnClearAllMemory != null)
                OnClearAllMemory(scaleName, ScaleAddress);
        }

        public event OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;
        private void GetBlankMemoryNumber(string scaleName, string ScaleAddress, string blankMemoryNumber)
        {
            if (OnGetBlankMemoryNumber != null)
                OnGetBlankMemoryNumber(scaleName, ScaleAddress, blankMemoryNumber);
        }

        public event OnTimeClockCalmeniaClientDelegate OnGetTimeClock;
        private void GetTimeClock(string scaleName, string ScaleAddress, string clock)
        {
            if (OnGetTimeClock != null)
                OnGetTimeClock(scaleName, ScaleAddress, clock);
        }

        public event OnGetSerialNumberCalmeniaClientDelegate OnGetSerialNumber;
        private void GetSerialNumber(string scaleName, string ScaleAddress, string serialNumber)
        {
            if (OnGetSerialNumber != null)
                OnGetSerialNumber(scaleName, ScaleAddress, serialNumber);
        }

        public event OnChangePasswordCalmeniaClientDelegate OnChangePassword;
        private void ChangePassword(string scaleName, string ScaleAddress, string password)
        {
            if (OnChangePassword != null)
                OnChangePassword(scaleName, ScaleAddress, password);
        }

        public event OnEnablePasswordCalmeniaClientDelegate OnEnablePassword;
        /// <summary>
        /// The pool passes a third string, but the public event takes only the scale name and
        /// address, so that value is not passed on.
        /// </summary>
        private void EnablePassword(string scaleName, string ScaleAddress, string dateTime)
        {
            if (OnEnablePassword != null)
                OnEnablePassword(scaleName, ScaleAddress);
        }

        public event OnDisablePasswordCalmeniaClientDelegate OnDisablePassword;
        /// <summary>
        /// Same shape as EnablePassword: the third argument is dropped when the public event is
        /// raised.
        /// </summary>
        private void DisablePassword(string scaleName, string ScaleAddress, string dateTime)
        {
            if (OnDisablePassword != null)
                OnDisablePassword(scaleName, ScaleAddress);
        }

        public event OnGetDateTimeCalmeniaClientDelegate OnGetDateTime;
        private void GetDateTime(string scaleName, string ScaleAddress, string dateTime)
        {
            if (OnGetDateTime != null)
                OnGetDateTime(scaleName, ScaleAddress, dateTime);
        }

        public event OnGetDisplayFromScaleDelegate OnGetDisplayFromScale;
        private void GetDisplayFromScale(string scaleName, string ScaleAddress, string weight, string unitPrice, string totalPrice)
        {
            if (OnGetDisplayFromScale != null)
                OnGetDisplayFromScale(scaleName, ScaleAddress, weight, unitPrice, totalPrice);
        }

        public event OnGetFactorFromScaleDelegate OnGetFactorFromScale;
        /// <summary>
        /// Order matters here. The memory number is stored first, so GetLastFactor can acknowledge
        /// it. The public event runs next, and Delivered is set last, so a waiting SendData resumes
        /// only after the subscribers have returned.
        /// </summary>
        private void GetFactorFromScale(string scaleName, string ScaleAddress, FactorModel factor)
        {
            MemoryNumberReciveFactor = factor.MemoryNumber;

            if (OnGetFactorFromScale != null)
                OnGetFactorFromScale(scaleName, ScaleAddress, factor);
            Delivered = true;
        }

        public event OnGetProductFromScaleDelegate OnGetProductFromScale;
        private void GetProductFromScale(string scaleName, string ScaleAddress, List<ProductModel> productList)
        {
            if (OnGetProductFromScale != null)
                OnGetProductFromScale(scaleName, ScaleAddress, productList);
        }

        public event OnDisconnectCalmeniaClientDelegate OnDisconnectCalmeniaClient;
        /// <summary>
        /// Removes only the first connection thread whose ScaleAddress equals the address, and the
        /// port is not compared. The public event is raised whether or not a match was found.
        /// </summary>
        private void DisconnectCalmeniaClient(string address, string port)
        {
            ICalmeniaClientThread itemToRemove = Connections.ListcConnectionThreads.FirstOrDefault(con => con.ScaleAddress.Equals(address));
            if (itemToRemove != null)
                Connections.ListcConnectionThreads.Remove(itemToRemove);

            if (OnDisconnectCalmeniaClient != null)
                OnDisconnectCalmeniaClient(address, port);
        }

        public event OnDeliveredProductToCalmeniaClientDelegate OnDeliveredProductToCalmeniaClient;
        private void DeliveredProductToCalmeniaClient(string scaleName, string ScaleAddress, ProductModel product)
        {
            if (OnDeliveredProductToCalmeniaClient != null)
            {
                OnDeliveredProductToCalmeniaClient(scaleName, ScaleAddress, product);
            }
        }

        public event OnConnectCalmeniaClientDelegate OnConnectCalmeniaClient;
        /// <summary>
        /// Raises the public event first, then records the scale in ClientList, keyed by IP.
        /// </summary>
        private void ConnectCalmeniaClient(string ScaleAddress, string scalePort)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "ConnectCalmeniaClient(" + ScaleAddress + "," + scalePort + ")", "Start");
            if (OnConnectCalmeniaClient != null)
            {
                Log.Instance.WriteNew(LogMesssageType.Information, "ConnectCalmeniaClient(" + ScaleAddress + "," + scalePort + ")", "Event exist and rise");
                OnConnectCalmeniaClient(ScaleAddress, scalePort);
            }
            // Count of existing entries with this IP. It decides between adding a new entry and
            // refreshing an existing one.
            int searchClientCount = ClientList.Where(clientList => clientList.Ip == ScaleAddress)
                              .ToList()
                              .Count();

            // First connection from this IP: a Live entry is added with an empty Name and empty
            // Data.
            if (searchClientCount == 0)
            {
                ClientList.Add(new ClientModel()
                {
                    Ip = ScaleAddress,
                    Name = "",
                    Data = "",
                    Port = scalePort,
                    Status = ClientStatus.Live
                });
            }
            else if (searchClientCount == 1)
            {
                // Exactly one entry matches, so its Port and Status are refreshed in place. When
                // two or more entries share the IP, neither branch runs and ClientList is left
                // unchanged.
                ClientList.FirstOrDefault(clientList => clientList.Ip == ScaleAddress).Ip = ScaleAddress;
                ClientList.FirstOrDefault(clientList => clientList.Ip == ScaleAddress).Port = scalePort;
                ClientList.FirstOrDefault(clientList => clientList.Ip == ScaleAddress).Status = ClientStatus.Live;
            }
            Log.Instance.WriteNew(LogMesssageType.Information, "ConnectCalmeniaClient(" + ScaleAddress + "," + scalePort + ")", "Done");
        }


        #region Call Action on Others

        /// <summary>
        /// The methods in this region forward to the pool with the same arguments. They need Run to
        /// have assigned CalmeniaThreadPool first.
        /// </summary>
        public void SendProductListToScale(string scaleName, string ScaleAddress, List<ProductModel> productList)
        {
            CalmeniaThreadPool.SendProductListToScale(scaleName, ScaleAddress, productList);
        }
        /// <summary>
        /// startIndex and offset are passed through as strings, with no parsing or range checks
        /// here.
        /// </summary>
        public void GetProductListFromScale(string scaleName, string ScaleAddress, string startIndex, string offset)
        {
            CalmeniaThreadPool.GetProductListFromScale(scaleName, ScaleAddress, startIndex, offset);
        }

        public void GetUnReadFactorsFromScale(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetUnReadFactorsFromScale(scaleName, ScaleAddress);
        }

        public void GetDisplayInfo(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetDisplayInfo(scaleName, ScaleAddress);
        }

        public void GetDateTime(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetDateTime(scaleName, ScaleAddress);
        }

        public void DisablePassword(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.DisablePassword(scaleName, ScaleAddress);
        }

        public void EnablePassword(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.EnablePassword(scaleName, ScaleAddress);
        }

        public void SetPassword(string scaleName, string ScaleAddress, string password)
        {
            CalmeniaThreadPool.SetPassword(scaleName, ScaleAddress, password);
        }
        public void GetPassword(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetPassword(scaleName, ScaleAddress);
        }

        public void GetScaleSerialNumber(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetScaleSerialNumber(scaleName, ScaleAddress);
        }

        public void GetPhone1(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetPhone1(scaleName, ScaleAddress);
        }
        public void GetPhone2(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetPhone2(scaleName, ScaleAddress);
        }
        public void GetPhone3(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetPhone3(scaleName, ScaleAddress);
        }

        public void GetHeaderLine1(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetHeaderLine1(scaleName, ScaleAddress);
        }

        public void GetHeaderLine2(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetHeaderLine2(scaleName, ScaleAddress);
        }

        public void GetFooterLine1(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetFooterLine1(scaleName, ScaleAddress);
        }

        public void GetFooterLine2(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.GetFooterLine2(scaleName, ScaleAddress);
        }

        public void SetPhone1(string scaleName, string ScaleAddress, string Phone1)
        {
            CalmeniaThreadPool.SetPhone1(scaleName, ScaleAddress, Phone1);
        }
        public void SetPhone2(string scaleName, string ScaleAddress, string Phone2)
        {
            CalmeniaThreadPool.SetPhone2(scaleName, ScaleAddress, Phone2);
        }
        public void SetPhone3(string scaleName, string ScaleAddress, string Phone3)
        {
            CalmeniaThreadPool.SetPhone3(scaleName, ScaleAddress, Phone3);
        }

        public void SetHeaderLine1(string scaleName, string ScaleAddress, string HeaderLine1)
        {
            CalmeniaThreadPool.SetHeaderLine1(scaleName, ScaleAddress, HeaderLine1);
        }

        public void SetHeaderLine2(string scaleName, string ScaleAddress, string HeaderLine2)
        {
            CalmeniaThreadPool.SetHeaderLine2(scaleName, ScaleAddress, HeaderLine2);
        }

        public void SetFooterLine1(string scaleName, string ScaleAddress, string FooterLine1)
        {
            CalmeniaThreadPool.SetFooterLine1(scaleName, ScaleAddress, FooterLine1);
        }

        public void SetFooterLine2(string scaleName, string ScaleAddress, string FooterLine2)
        {
            CalmeniaThreadPool.SetFooterLine2(scaleName, ScaleAddress, FooterLine2);
        }

        public void SetDailySaleState(string scaleName, string ScaleAddress, DailySaleStatus State)
        {
            CalmeniaThreadPool.SetDailySaleState(scaleName, ScaleAddress, State);
        }

        public void GetProductByMemoryNumber(string scaleName, string ScaleAddress, string memoryNumber)
        {
            CalmeniaThreadPool.GetProductByMemoryNumber(scaleName, ScaleAddress, memoryNumber);
        }

        public void ClearProductFromScaleByMemoryNumber(string scaleName, string ScaleAddress, string MemoryNumber)
        {
            CalmeniaThreadPool.ClearProductFromScaleByMemoryNumber(scaleName, ScaleAddress, MemoryNumber);
        }

        public void ClearAllProductFromMemory(string scaleName, string ScaleAddress)
        {
            CalmeniaThreadPool.ClearAllProductFromMemory(scaleName, ScaleAddress);
        }

        public void FindFirstBlankMemoryNumber(string scaleName, string ScaleAddress, string startMemoryNumberFrom)
        {
            CalmeniaThreadPool.FindFirstBlankMemoryNumber(scaleName, ScaleAddress, startMemoryNumberFrom);
        }

        /// <summary>
        /// Joins the parts as year/month/day_hour:minut without padding, so hour "9" and minute "5"
        /// give a tail of "_9:5".
        /// </summary>
        public void SetRealTimeClock(string scaleName, string ScaleAddress, string year, string month, string day, string hour, string minut)
        {
            CalmeniaThreadPool.SetRealTimeClock(scaleName, ScaleAddress, year + "/" + month + "/" + day + "_" + hour + ":" + minut);
        }




        #endregion

        /// <summary>
        /// Appends one timestamped line holding the address and the data to a monthly text file
        /// under LogFilePath\Log. The file name is FromTo, then an underscore, then the year
        /// followed by the month, with no zero padding.
        /// </summary>
        public void CreateLog(string Data, string ScaleAddress, string FromTo = "To")
        {

            // Creates the file if it does not exist, and disposes the stream right away so the
            // StreamWriter below can open it for appending. The Log folder itself is not created
            // here.
            if (!File.Exists(LogFilePath + "\\Log\\" + FromTo + "_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + ".txt"))
                File.Create(LogFilePath + "\\Log\\" + FromTo + "_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + ".txt").Dispose();

            // Appends in UTF-8. The path is built again from DateTime.Now, so a call made exactly
            // at a month boundary can check one file name and write another.
            StreamWriter sw = new StreamWriter(LogFilePath + "\\Log\\" + FromTo + "_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + ".txt", true, Encoding.UTF8);
            sw.WriteLine(DateTime.Now.ToString() + " " + ScaleAddress + " " + Data);
            sw.Close();
        }
        /// <summary>
        /// Sends one command and waits for the factor handshake. It returns true only if Delivered
        /// becomes true within 60 polls of 100 ms, about six seconds.
        /// </summary>
        private bool SendData(string Data, string ScaleAddress)
        {
            // Cleared before sending, so an earlier delivery cannot count as the reply to this
            // command.
            Delivered = false;
            try
            {
                // Uses the last connection thread registered for this address. If there is none,
                // LastOrDefault yields null, and the call throws into the catch below, which
                // returns false.
                Connections.ListcConnectionThreads.Where(c => c.ScaleAddress.Equals(
                 ScaleAddress)).LastOrDefault().OnSendDataToClient(Data);

                // Logs with FromTo left at "To", so outgoing commands go to the To_ file.
                CreateLog(Data, ScaleAddress);

                int TimerDelivered = 0;
                while (!Delivered)
                {
                    System.Threading.Thread.Sleep(100);
                    TimerDelivered++;
                    // After the 60th 100 ms sleep, the wait gives up and returns false, leaving
                    // Delivered false.
                    if (TimerDelivered == 60)
                        return false;
                }
                // Consumed here, so the next SendData starts from a cleared flag.
                Delivered = false;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                return false;
            }
            return true;
        }
        private string AcceptConnectet(string Data)
        {
            return Data.Substring(Data.IndexOf('S') + 1, Data.IndexOf(',') - Data.IndexOf('S') - 1);
        }

        public bool GetFactor(string ScaleName, string ScaleAddress, string ScalePort, string MemoryNumber)
        {
            action = "GetFactor";
            try
            {
                string commandSend = "@S" + ScaleName + ",I200,A" + MemoryNumber + ",D0,$";
                return SendData(commandSend, ScaleAddress);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same command layout as GetFactor, but with the I204 code.
        /// </summary>
        public bool DeliveredFactor(string ScaleName, string MemoryNumber, string ScaleAddress, string ScalePort)
        {

            try
            {
                string commandSend = "@S" + ScaleName + ",I204,A" + MemoryNumber + ",D0,$";
                return SendData(commandSend, ScaleAddress);

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends I206 with memory 0. If the handshake succeeds, it acknowledges with
        /// DeliveredFactor, using the memory number that GetFactorFromScale just stored.
        /// </summary>
        public bool GetLastFactor(string ScaleNumber, string ScaleAddress, string ScalePort)
        {
            // status is "readfactor" only while this method runs, and it is reset to "" on both
            // return paths.
            status = "readfactor";

            string commandSend = "@S" + ScaleNumber + ",I206,A0,D0,$";
            if (SendData(commandSend, ScaleAddress))
            {
                // This result is not checked, so the method returns true even if the
                // acknowledgement times out.
                DeliveredFactor(ScaleNumber, MemoryNumberReciveFactor, ScaleAddress, ScalePort);
            }
            else
            {
                status = "";
                return false;
            }
            status = "";
            return true;
        }

        /// <summary>
        /// These three private delegate types are not used by any member of this class.
        /// </summary>
        private delegate void AddToListdelegate(string address, string port);
        private delegate void AddToListBoxdelegate(string address, string port, string data);
        private delegate void RemoveFromListBoxdelegate(string address, string port);

        /// <summary>
        /// Signatures of the public events above. Every one except the two password-toggle
        /// delegates passes the scale name and address followed by the received value.
        /// </summary>
        public delegate void OnChangePasswordCalmeniaClientDelegate(string scaleName, string ScaleAddress, string password);
        public delegate void OnClearAllMemoryClientDelegate(string scaleName, string ScaleAddress);
        public delegate void OnClearMemoryByNumberClientDelegate(string scaleName, string ScaleAddress, string memoryNumber);
        public delegate void OnDisablePasswordCalmeniaClientDelegate(string scaleName, string ScaleAddress);
        public delegate void OnEnablePasswordCalmeniaClientDelegate(string scaleName, string ScaleAddress);
        public delegate void OnGetBlankMemoryNumberClientDelegate(string scaleName, string ScaleAddress, string blankMemoryNumber);
        public delegate void OnGetDailySaleStateClientDelegate(string scaleName, string ScaleAddress, DailySaleStatus dailyStatus);
        public delegate void OnGetDateTimeCalmeniaClientDelegate(string scaleName, string ScaleAddress, string dateTime);
        public delegate void OnGetDisplayFromScaleDelegate(string scaleName, string ScaleAddress, string weight, string unitPrice, string totalPrice);
        public delegate void OnGetFactorFromScaleDelegate(string scaleName, string ScaleAddress, FactorModel factor);
        public delegate void OnGetFooterLine1ClientDelegate(string scaleName, string ScaleAddress, string footerLine);
        public delegate void OnGetFooterLine2ClientDelegate(string scaleName, string ScaleAddress, string footerLine);
        public delegate void OnGetHeaderLine1ClientDelegate(string scaleName, string ScaleAddress, string headerLine);
        public delegate void OnGetHeaderLine2ClientDelegate(string scaleName, string ScaleAddress, string headerLine);
        public delegate void OnGetOneProductFromScaleDelegate(string scaleName, string ScaleAddress, ProductModel product);
        public delegate void OnGetPhone1ClientDelegate(string scaleName, string ScaleAddress, string phone);
        public delegate void OnGetPhone2ClientDelegate(string scaleName, string ScaleAddress, string phone);
        public delegate void OnGetPhone3ClientDelegate(string scaleName, string ScaleAddress, string phone);
        public delegate void OnGetProductFromScaleDelegate(string scaleName, string ScaleAddress, List<ProductModel> productList);
        public delegate void OnGetSerialNumberCalmeniaClientDelegate(string scaleName, string ScaleAddress, string serialNumber);
        public delegate void OnTimeClockCalmeniaClientDelegate(string scaleName, string ScaleAddress, string clock);

        /// <summary>
        /// Asks the pool to add a serial client on the given port number. It returns true unless
        /// AddSerialClient throws. The "Done" entry is logged in both cases because it sits in the
        /// finally block.
        /// </summary>
        public bool OpenPort(int SerialPort)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Information, $"OpenPort({SerialPort})", "Start");
                CalmeniaThreadPool.AddSerialClient(SerialPort);
                return true;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                return false;
            }
            finally
            {
                Log.Instance.WriteNew(LogMesssageType.Information, $"OpenPort({SerialPort})", "Done");
            }
        }
    }
}
