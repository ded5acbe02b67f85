/*
 * Exposes a COM/ActiveX object that lets a host program drive weighing scales through remote scale
 * services over WCF duplex channels. Init or InitWithParameter reads scale settings from the
 * database, maps each device ID to its service location, and opens one TCP client per location.
 * The per-device methods then resolve device → location → client and forward the call. Replies
 * reach this object as service callbacks, which it re-raises as COM events. A self-rescheduling
 * timer runs CheckClientCommunications to reopen dropped clients. The two dictionaries are the
 * shared state, ConnectionString must be set before any client is opened, and Dispose stops the
 * timer and aborts every client.
 */
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.ActivX;
using Calbevan.Loger;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.CalbevanTrayService;
using Calbevan.Tray.Interop.Base;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.ServiceModel;
using System.Timers;
using System.Runtime.InteropServices;
using System.ServiceModel.Channels;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using MethodInfo = Calbevan.Feature.Base.MethodInfo;
using ParameterInfo = Calbevan.Feature.Base.ParameterInfo;
using TimeoutException = System.TimeoutException;

namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    /// <summary>
    /// The fixed GUID and the AutoDual class interface give COM clients a stable class identity and
    /// early-bound access. ComSourceInterfaces publishes the callback interface as the event
    /// source, so COM hosts can subscribe to the events declared below.
    /// </summary>
    [
     Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000000"),
    ClassInterface(ClassInterfaceType.AutoDual),
    ComSourceInterfaces(typeof(IFeatureScaleClientCallback)),
    ComVisible(true)
    ]
    public class SolriVelActiveX : Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback, IDisposable
    {
        /// <summary>
        /// Set by Init. AddConnectionStringToService throws while it is null, and it passes this
        /// value to each service through InitScale.
        /// </summary>
        public string ConnectionString { get; private set; }
        /// <summary>
        /// Returns the stored client for a service location, or opens and stores a new one when the
        /// location is absent. A client that is present but aborted or closed is returned as it is;
        /// only AddConnectionStringToService replaces it, for example during a timer pass.
        /// </summary>
        private FeatureScaleClientClient calbevanServicesByIP(string index)
        {
            if (!_calbevanServicesByIP.ContainsKey(index))
                return AddConnectionStringToService(index);
            else
                return _calbevanServicesByIP[index];
        }
        /// <summary>
        /// Set true by Dispose and false by Init; the timer handler restarts the timer only while
        /// it is false.
        /// </summary>
        public bool exit { get; private set; }
        /// <summary>
        /// One-shot timer whose Elapsed handler reschedules it, so connection-check passes never
        /// overlap.
        /// </summary>
        public System.Timers.Timer CheckClientCommunicationTimer { get; private set; }
        #region Private Members

        /// <summary>
        /// Maps each service location to its client, with keys compared case-insensitively. Writes
        /// go through calbevanServicesByIPAdd under a lock on this dictionary, and
        /// CheckClientCommunications copies it under the same lock before iterating.
        /// </summary>
        Dictionary<string, FeatureScaleClientClient> _calbevanServicesByIP = new Dictionary<string, FeatureScaleClientClient>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps each device ID to the service location that hosts its scale, case-insensitively.
        /// CheckDeviceID accepts only IDs present here; entries come from Init and from
        /// RefreshSettings once the scale reports ready.
        /// </summary>
        Dictionary<string, string> calbevanServiceIPByScaleIP = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Created on the first Init and kept for later calls, even if a later Init passes a
        /// different connection string.
        /// </summary>
        private CalbevanDbAssistant ClientCalbevan = null;
        /// <summary>
        /// Localized troubleshooting text appended to most user-facing error messages below.
        /// </summary>
        private string messageErrorStructure = ", لطفا برای رفع مشکل موارد زیر را بررسی نمایید:\n\t1-ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید.\n\t2-نرم افزار را بسته و مجدد اجرا نمایید\n\t3-در صورت عدم موفقیت با پشتیبانی تماس حاصل نمایید";

        /// <summary>
        /// COM dispatch IDs: 1 to 3 for the test, method-list and exception events, and 1001 to
        /// 1010 for scale events. The methods use 2001 onward for scale operations and 3000 onward
        /// for setup and checks.
        /// </summary>
        [DispId(1)]
        public event OnTest OnTest;
        [DispId(2)]
        public event OnGetMethods OnGetMethods;
        [DispId(3)]
        public event OnException OnException;
        [DispId(1001)]
        public event OnResponse OnClearAllMemory;
        [DispId(1002)]
        public event OnResponseByMemoryNumber OnClearMemoryByNumber;
        [DispId(1003)]
        public event OnScaleConnect OnScaleConnect;
        [DispId(1004)]
        public event OnDeliverProductToScale OnDeliveredProductToScale;
        [DispId(1005)]
        public event OnScaleDisconnect OnScaleDisconnect;
        [DispId(1006)]
        public event OnResponseByMemoryNumber OnGetBlankMemoryNumber;
        [DispId(1007)]
        public event OnGetDateTime OnGetDateTime;
        [DispId(1008)]
        public event OnGetFactor OnGetFactor;
        [DispId(1009)]
        public event OnGetProducts OnGetProduct;
        [DispId(1010)]
        public event OnWeightChange OnWeightChange;

        /// <summary>
        /// Log section name used by the constructor's log entry.
        /// </summary>
        private readonly string section = "SolriVelActiveX";

        #endregion
        /// <summary>
        /// Setting Enabled to true starts the timer here, so the first check runs 10 seconds after
        /// creation, even before Init. With no clients yet, that pass loops over nothing and does
        /// not throw.
        /// </summary>
        public SolriVelActiveX()
        {
            Log.Instance.WriteNew(LogMesssageType.Enter, section, "OCX Object Create");
            CheckClientCommunicationTimer = new System.Timers.Timer(10000);//10 second
            CheckClientCommunicationTimer.Elapsed += CheckClientCommunicationTimer_Elapsed;
            CheckClientCommunicationTimer.Enabled = true;
            // AutoReset false makes each Elapsed fire once; the handler itself calls Start again.
            CheckClientCommunicationTimer.AutoReset = false;
        }
        /// <summary>
        /// Runs one connection check and chooses the next delay. CheckClientCommunications throws
        /// the first failure it met, and that throw is what routes control to the catch and its
        /// shorter retry.
        /// </summary>
        private void CheckClientCommunicationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                CheckClientCommunications();
                // A clean pass waits 10 × 1000 = 10,000 ms before the next check.
                CheckClientCommunicationTimer.Interval = 10 * 1000;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                // After any failure the next check comes in 2 × 1000 = 2,000 ms, so a dropped
                // service is retried quickly.
                CheckClientCommunicationTimer.Interval = 2 * 1000;
            }
            finally
            {
                // Rescheduling in finally covers both outcomes. Once Dispose has set exit, the
                // chain ends after the pass already in flight.
                if (!exit)
                    CheckClientCommunicationTimer.Start();
            }
        }
        /// <summary>
        /// Loads every scale from the database, records device ID → service location, and opens a
        /// client for each location that lacks an open one. The Windows service is started first,
        /// and ConnectionString is stored before any client opens, because
        /// AddConnectionStringToService refuses to work without it. Failures are logged and never
        /// thrown: one bad scale is skipped and the rest still register.
        /// </summary>
        [DispId(3000)]
        public void Init(string connectionString, bool NewScale)
        {
            Log.Instance.WriteNew(LogMesssageType.Enter, "Init()", "start", connectionString, NewScale);
            exit = false;
            // Restarts the check timer in case Dispose or Close had stopped it.
            CheckClientCommunicationTimer.Start();
            try
            {
                StartServiceIfNeed();
                ConnectionString = connectionString;
                if (ClientCalbevan == null)
                    ClientCalbevan = new CalbevanDbAssistant(connectionString);
                // Any database error here skips the whole loop and lands in the outer catch,
                // leaving the maps as they were.
                IEnumerable<ScaleSettings> scaleSettings = ClientCalbevan.GetScales();
                foreach (var scale in scaleSettings)
                {
                    try
                    {
                        // The device is mapped even when opening its service fails below, so later
                        // calls for it reach the lazy lookup instead of failing CheckDeviceID.
                        calbevanServiceIPByScaleIPAdd(scale.DeviceID, scale.ServiceLocation);
                        // Several scales can share one location. This test keeps the second scale
                        // on a location from calling for a client that is already open; two scales
                        // on one location end up sharing one client.
                        if (!_calbevanServicesByIP.ContainsKey(scale.ServiceLocation) || _calbevanServicesByIP[scale.ServiceLocation].State != CommunicationState.Opened)
                            AddConnectionStringToService(scale.ServiceLocation);
                        Log.Instance.WriteNew(LogMesssageType.Information, scale);
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            Log.Instance.WriteNew(LogMesssageType.Enter, "Init()", "Done");
        }
        /// <summary>
        /// Controller for the local Windows service named here; Dispose disposes it.
        /// </summary>
        ServiceController sc = new ServiceController("Calbevan.Service");
        private void StartServiceIfNeed()
        {
            StartServices();
        }
        /// <summary>
        /// Starts the service only when it is not running, then waits up to 20 seconds for the
        /// Running state. Reading Status can itself throw, for example when the service is not
        /// installed, so both levels only log and Init carries on.
        /// </summary>
        private void StartServices()
        {
            try
            {
                if (sc.Status != ServiceControllerStatus.Running)
                {
                    try
                    {
                        sc.Start();
                        // A timeout while waiting throws into the inner catch and is only logged;
                        // Init continues and its first client open reports any real outage.
                        sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 20));
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }
        [DispId(4000)]
        public void Check()
        {

        }

        /// <summary>
        /// Inserts or overwrites under a lock, so a device that moved to another location keeps
        /// only the newest location.
        /// </summary>
        private void calbevanServiceIPByScaleIPAdd(string deviceID, string ServiceIP)
        {
            lock (calbevanServiceIPByScaleIP)
            {
                if (calbevanServiceIPByScaleIP.ContainsKey(deviceID))
                    calbevanServiceIPByScaleIP[deviceID] = ServiceIP;
                else
                    calbevanServiceIPByScaleIP.Add(deviceID, ServiceIP);
            }
        }
        /// <summary>
        /// Drops every device mapped to the given location. Keys are gathered first because a
        /// Dictionary can't be changed while it is being enumerated.
        /// </summary>
        private void calbevanServicesByScaleIPRemove(string ServiceIP)
        {
            lock (calbevanServiceIPByScaleIP)
            {
                List<string> toRemove = new List<string>();
                foreach (var item in calbevanServiceIPByScaleIP)
                {
                    if (item.Value == ServiceIP)
                        toRemove.Add(item.Key);
                }
                foreach (string item in toRemove)
                {
                    calbevanServiceIPByScaleIP.Remove(item);
                }
            }
        }
        /// <summary>
        /// Returns an open client for the location. It reuses the stored client when that client is
        /// Opened and reConnectIfExist is false. Otherwise it closes a stored client that is not
        /// Closed, opens a new TCP client, stores it and sends InitScale, so the service always
        /// learns the database before the client is handed out. Example: a stored Faulted client is
        /// closed, the inner catch logs any error from that, and a fresh client replaces it.
        /// </summary>
        FeatureScaleClientClient AddConnectionStringToService(string serviceLocation, bool reConnectIfExist = false)
        {
            Log.Instance.WriteNew(LogMesssageType.Enter, "AddConnectionStringToService()", "start", serviceLocation, reConnectIfExist);
            FeatureScaleClientClient solriVel = null;
            try
            {
                // Without a connection string the service can't be initialized, so no client is
                // opened.
                if (ConnectionString == null)
                    throw new Exception("ConnectionString is null");
                if (_calbevanServicesByIP.ContainsKey(serviceLocation))
                {
                    try
                    {
                        solriVel = calbevanServicesByIP(serviceLocation);
                        // With reConnectIfExist, an Opened or Opening client is closed so that a
                        // fresh one always replaces it.
                        if (reConnectIfExist)
                        {
                            if (solriVel.State == CommunicationState.Opened || solriVel.State == CommunicationState.Opening)
                            {
                                solriVel.Close();
                                solriVel = null;
                            }
                        }
                        else
                        {
                            // The normal fast path: an open client is returned without touching
                            // the service.
                            if (solriVel.State == CommunicationState.Opened)
                                return solriVel;
                            else if (solriVel.State != CommunicationState.Closed)
                            {
                                solriVel.Close();
                                solriVel = null;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }
                }
                // GetClient wraps its own open failures in a plain Exception, so those reach the
                // last catch below without an Abort. The typed catches see failures from
                // InitScale.
                solriVel = GetClient(serviceLocation, CommunicationType.TCP);
                calbevanServicesByIPAdd(serviceLocation, solriVel);

                // The client is stored before InitScale, so a failed InitScale leaves it in the
                // map, aborted by the catches below, for a later pass to replace.
                solriVel.InitScale(ConnectionString, true);
                Log.Instance.WriteNew(LogMesssageType.Enter, "AddConnectionStringToService()", "end");
                return solriVel;
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                // Abort releases a channel that may be faulted without waiting for the close
                // timeout.
                solriVel?.Abort();
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                solriVel?.Abort();
                throw ex;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Builds a duplex client whose callbacks reach this object through the InstanceContext,
        /// then opens it. The TCP address joins the location, Settings' PortTcp and the path
        /// NetScale; HTTP uses PortHttp and the path Scale. Any other type leaves client null, so
        /// Open fails and is reported through the second catch.
        /// </summary>
        private FeatureScaleClientClient GetClient(string serviceLocation, CommunicationType cType)
        {
            FeatureScaleClientClient client = null;
            try
            {
                switch (cType)
                {
                    case CommunicationType.TCP:
                        {
                            #region TCP CLient
                            // Send and receive timeouts of 21 min 59 s let long scale operations
                            // finish, while open and close get 59 s each. The buffer pool is
                            // 524288 × 10 = 5,242,880 bytes, and the buffer and message limits are
                            // each 65536 × 10 = 655,360 bytes. With buffered transfer those two
                            // limits must stay equal. Channel security is turned off.
                            client = new FeatureScaleClientClient(new InstanceContext(this), new NetTcpBinding
                            {
                                SendTimeout = new TimeSpan(0, 21, 59),
                                ReceiveTimeout = new TimeSpan(0, 21, 59),
                                CloseTimeout = new TimeSpan(0, 0, 59),
                                OpenTimeout = new TimeSpan(0, 0, 59),
                                TransactionFlow = true,
                                TransferMode = TransferMode.Buffered,
                                TransactionProtocol = TransactionProtocol.OleTransactions,
                                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                                MaxBufferPoolSize = 524288 * 10,//for send long message
                                MaxBufferSize = 65536 * 10,//for send long message
                                MaxReceivedMessageSize = 65536 * 10,
                                ReaderQuotas = new XmlDictionaryReaderQuotas
                                 {
                                     MaxDepth = 32,
                                     MaxStringContentLength = 8192,//for send long message
                                     MaxArrayLength = 16384,
                                     MaxBytesPerRead = 4096,
                                     MaxNameTableCharCount = 16384
                                 },
                                Security = new NetTcpSecurity
                                {
                                    Mode = SecurityMode.None
                                }
                            }, new EndpointAddress("net.tcp://" + serviceLocation + ":" + Settings.Instance.Service.PortTcp + "/" + "NetScale"));
                            #endregion
                            break;
                        }
                    case CommunicationType.HTTP:
                        {
                            #region Http Client
                            client = new FeatureScaleClientClient(new InstanceContext(this), new WSDualHttpBinding(WSDualHttpSecurityMode.None)
                            {
                                SendTimeout = new TimeSpan(0, 21, 59),
                                ReceiveTimeout = new TimeSpan(0, 21, 59),
                                CloseTimeout = new TimeSpan(0, 0, 59),
                                OpenTimeout = new TimeSpan(0, 0, 59),
                            }, new EndpointAddress("http://" + serviceLocation + ":" + Settings.Instance.Service.PortHttp + "/" + "Scale"));
                            #endregion
                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);

            }
            try
            {
                // Open failures are rethrown as a plain Exception, with the original kept as the
                // inner exception.
                client.Open();
            }
            catch (TimeoutException ex)
            {
                // A timeout becomes a localized no-reply message that names the location.
                client = null;
                throw new Exception("از سمت سرور با آدرس  " + serviceLocation + " پاسخی دریافت نشد، از درستی آدرس و اجرا بودن سرویس اطمینان حاصل فرمایید.", ex);
            }
            catch (Exception ex)
            {
                // Any other open failure keeps its own message after a localized prefix.
                throw new Exception("خطا در ارتباط با سرویس!" + "\n" + ex.Message, ex);
            }
            return client;

        }

        /// <summary>
        /// Inserts or overwrites under the lock, then reads the entry back through the lookup. The
        /// lookup finds the entry just written, so it never opens another client.
        /// </summary>
        FeatureScaleClientClient calbevanServicesByIPAdd(string serviceLocation, FeatureScaleClientClient solriVel)
        {
            lock (_calbevanServicesByIP)
            {
                if (_calbevanServicesByIP.ContainsKey(serviceLocation))
                    _calbevanServicesByIP[serviceLocation] = solriVel;
                else
                    _calbevanServicesByIP.Add(serviceLocation, solriVel);
            }
            return calbevanServicesByIP(serviceLocation);
        }
        private void SolriVelActiveX_Faulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a SQL Server connection string from its parts and hands it to Init. A user name
        /// of WINDOWS, in any letter case, leaves the user and password unset.
        /// </summary>
        [DispId(3001)]
        public void InitWithParameter(string ServerName, string DatabaseName, string UserName, string Password, bool NewScale)
        {
            var con = new SqlConnectionStringBuilder();
            con.DataSource = ServerName;
            con.InitialCatalog = DatabaseName;
            if (!UserName.Equals("WINDOWS", StringComparison.CurrentCultureIgnoreCase))
            {
                con.Password = Password;
                con.UserID = UserName;
            }
            con.IntegratedSecurity = true;

            Init(con.ConnectionString, NewScale);
        }
        /// <summary>
        /// COM hosts call this to release the object; it does the same as Dispose.
        /// </summary>
        [DispId(3002)]
        public void Close()
        {
            Dispose();
        }
        /// <summary>
        /// Registers one scale from a JSON settings text in three passes. First it makes sure the
        /// scale's service has an open client, then it asks the service to connect to the scale,
        /// then it requires IsScaleReady before mapping the device. Each pass throws on its first
        /// failure with a localized message, so the device is mapped only after all three succeed.
        /// Unlike Init, failures here reach the caller.
        /// </summary>
        [DispId(3003)]
        public void RefreshSettings(string Parameter)
        {
            Log.Instance.WriteNew(LogMesssageType.Enter, "RefreshSettings", Parameter);
            // A parameter equal to this text, ignoring case, throws at once, before any parsing or
            // connection.
            if (Parameter.Equals("I Want Exception", StringComparison.CurrentCultureIgnoreCase))
                throw new Exception("Inam Exception");
            List<ScaleSettings> scaleSettings = new List<ScaleSettings>();
            try
            {
                // Parse errors are logged and replaced by a localized message; the original
                // exception is not attached.
                scaleSettings.Add(DeviceSettingAdapter.GetScaleSettingFromJson(Parameter));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("دریافت اطلاعات از دیتابیس با مشکل مواجه شد!");
            }
            foreach (ScaleSettings scale in scaleSettings)
            {
                try
                {
                    // Reuses an open client for the location, or opens one and sends InitScale
                    // first.
                    AddConnectionStringToService(scale.ServiceLocation);
                    Log.Instance.WriteNew(LogMesssageType.Enter, "RefreshSettings", "AddConnectionStringToService ... Done", scale);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    // The connection failure is logged and replaced by a localized message naming
                    // the location.
                    throw new Exception("امکان اتصال با سرویس " + scale.ServiceLocation + " وجود ندارد!" + messageErrorStructure);
                }
            }
            foreach (ScaleSettings scale in scaleSettings)
            {
                try
                {
                    // The whole settings object is sent to the service as its ToString text.
                    calbevanServicesByIP(scale.ServiceLocation).ConnectToScale(scale.ToString(), true);
                    Log.Instance.WriteNew(LogMesssageType.Enter, "RefreshSettings", "ConnectToScale ... Done", scale);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    // The message names both the device and the location, so the host can tell a
                    // scale fault from a service fault.
                    throw new Exception("امکان اتصال با ترازو " + scale.DeviceID + " برروی سرویس " + scale.ServiceLocation + " وجود ندارد!" + messageErrorStructure);
                }
            }
            try
            {
                foreach (ScaleSettings scale in scaleSettings)
                {
                    // A false answer is turned into an exception, so readiness is treated as
                    // required, not advisory.
                    bool IsScaleRedy = calbevanServicesByIP(scale.ServiceLocation).IsScaleReady(scale.DeviceID);
                    if (IsScaleRedy == false)
                        throw new Exception("جوابی از ترازو " + scale.DeviceID + " دریافت نشد!" + messageErrorStructure);
                    else
                    {
                        // The device is mapped only here, after the readiness check; a scale that
                        // fails the check stays unknown to CheckDeviceID.
                        calbevanServiceIPByScaleIPAdd(scale.DeviceID, scale.ServiceLocation);
                        Log.Instance.WriteNew(LogMesssageType.Enter, "RefreshSettings", "IsScaleReady ... Done", scale);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            Log.Instance.WriteNew(LogMesssageType.Enter, "RefreshSettings", "Done");
        }
        /// <summary>
        /// Visits every known service location, reopens its client if needed, and calls ScaleCheck.
        /// Every location is tried even after one fails. The first exception is thrown at the end,
        /// which the timer handler uses to shorten its next delay.
        /// </summary>
        [DispId(3004)]
        public void CheckClientCommunications()
        {
            Log.Instance.WriteNew(LogMesssageType.Enter, "CheckClientCommunications", "Start");
            Dictionary<string, FeatureScaleClientClient> _calbevanServices;
            // Iterating a copy lets AddConnectionStringToService store replacement clients in the
            // real map during the loop without breaking the enumeration.
            lock (_calbevanServicesByIP)
                _calbevanServices = new Dictionary<string, FeatureScaleClientClient>(_calbevanServicesByIP, StringComparer.OrdinalIgnoreCase);

            Exception firstError = null;
            foreach (var _calbevanService in _calbevanServices)
            {
                try
                {
                    // Without reConnectIfExist, an Opened client is reused and anything else is
                    // replaced before ScaleCheck runs.
                    AddConnectionStringToService(_calbevanService.Key).ScaleCheck();
                }
                catch (TimeoutException ex)
                {
                    // Aborts the client taken from the snapshot, which may already have been
                    // replaced in the map by a newer one.
                    _calbevanService.Value.Abort();
                    Log.Instance.WriteNew(ex);
                    firstError = firstError ?? ex;
                }
                catch (CommunicationException ex)
                {
                    _calbevanService.Value.Abort();
                    Log.Instance.WriteNew(ex);
                    firstError = firstError ?? ex;
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    firstError = firstError ?? ex;
                }
            }
            // Only the first error is rethrown; the later ones exist only in the log.
            if (firstError != null)
                throw firstError;
            Log.Instance.WriteNew(LogMesssageType.Enter, "CheckClientCommunications", "Done");
        }
        /// <summary>
        /// Removes every location whose client is this exact instance, compared by reference. Keys
        /// are collected first because the map can't change during enumeration.
        /// </summary>
        private void RemoveService(FeatureScaleClientClient service)
        {
            List<string> garbage = new List<string>();
            foreach (var obj in _calbevanServicesByIP)
            {
                if (obj.Value == service)
                    garbage.Add(obj.Key);
            }
            foreach (var obj in garbage)
            {
                _calbevanServicesByIP.Remove(obj);
            }
        }
        /// <summary>
        /// Forwards a test request to the service hosting the device; the service's OnScaleTest
        /// callback raises the OnTest event. CheckDeviceID runs outside the try, so an unknown
        /// device throws here without being logged.
        /// </summary>
        [DispId(3011)]
        public void Test(string DeviceID, string Argument)
        {
            CheckDeviceID(DeviceID);
            try
            {
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).ScaleTest(DeviceID, Argument);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                // The aborted client stays in the map, and the next call for this device gets it
                // back as it is until a timer pass reopens the location.
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !", calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address) + messageErrorStructure);
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !", calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address) + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Asks the service for its method list, which OnScaleGetMethods turns into the
        /// OnGetMethods event. Failures propagate unwrapped, without the message mapping the other
        /// methods apply.
        /// </summary>
        [DispId(3012)]
        public void GetMethods(string DeviceID)
        {
            CheckDeviceID(DeviceID);
            calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).ScaleGetMethods(DeviceID);
        }
        [DispId(3013)]
        public void Select(string ipScale, string scaleName)
        {
        }
        /// <summary>
        /// Clears the products stored on one scale. This method and the per-device ones after it
        /// share one pattern: check that the device is mapped, resolve device → location → client,
        /// and forward the call. Nothing is returned, so any data has to come back through a
        /// callback.
        /// </summary>
        [DispId(2001)]
        public void ClearProducts(string DeviceID)
        {
            try
            {
                // Inside the try, so an unknown device is logged by the last catch and then
                // rethrown.
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).ClearProducts(DeviceID);
            }
            catch (TimeoutException ex)
            {
                // A timeout aborts the client and is reported with its endpoint address plus the
                // troubleshooting text.
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !", calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address) + messageErrorStructure);
            }
            catch (FaultException ex)
            {
                // A FaultException is a reply from the service and leaves the channel usable, so
                // it is rethrown without an Abort. This catch must stay before the
                // CommunicationException catch, because FaultException derives from it, and
                // otherwise the client would be aborted for it.
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                // Other communication errors fault the channel, so the client is aborted like
                // after a timeout.
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !", calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address) + messageErrorStructure);
            }
            catch (ObjectDisposedException ex)
            {
                // An ObjectDisposedException means the client was already closed or aborted. The
                // message names the location from the device map instead of reading anything from
                // the disposed client.
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Removes the product held in one memory slot of the scale; the number is passed through
        /// without a range check.
        /// </summary>
        [DispId(2002)]
        public void RemoveProductByMemoryNumber(string DeviceID, int number)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).RemoveProductByMemoryNumber(DeviceID, number);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !", calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address) + messageErrorStructure);
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !", calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address) + messageErrorStructure);
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Copies the COM product into the service's product type field by field. Type is cast
        /// between the two enums by numeric value, so both enums must keep matching values.
        /// </summary>
        [DispId(2003)]
        public void SetProduct(string DeviceID, ScaleProduct product)
        {
            try
            {
                CheckDeviceID(DeviceID);
                ScaleProductBase prduo = new ScaleProductBase
                {
                    BarCode = product.BarCode,
                    Code = product.Code,
                    MemoryNumber = product.MemoryNumber,
                    Name = product.Name,
                    Price = product.Price,
                    ScaleName = product.ScaleName,
                    Type = (Calbevan.Feature.Base.EnProductType)product.Type,
                };
                // The shortcut is optional; when it is null, the service product keeps its default
                // Shortcut value.
                if (product.Shortcut != null)
                    prduo.Shortcut = new Calbevan.Feature.Base.ScaleHotKey
                    {
                        KeyNumber = product.Shortcut.KeyNumber,
                        Group = product.Shortcut.Group,
                        MemoryNumber = product.Shortcut.MemoryNumber,
                        PageNumber = product.Shortcut.PageNumber,
                    };
                // A product with an unusable field is rejected by the service and arrives here as
                // a FaultException, not as a dropped channel.
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).SetProduct(DeviceID, prduo);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Converts the whole collection the same way SetProduct converts one product and sends it
        /// in a single call; an empty collection sends an empty array.
        /// </summary>
        [DispId(2004)]
        public void SetProducts(string DeviceID, ScaleProductCollection scaleProducts)
        {
            try
            {
                CheckDeviceID(DeviceID);
                List<ScaleProductBase> products = new List<ScaleProductBase>();
                foreach (ScaleProduct product in scaleProducts)
                {
                    ScaleProductBase prduo = new ScaleProductBase
                    {
                        BarCode = product.BarCode,
                        Code = product.Code,
                        MemoryNumber = product.MemoryNumber,
                        Name = product.Name,
                        Price = product.Price,
                        ScaleName = product.ScaleName,
                        Type = (Calbevan.Feature.Base.EnProductType)product.Type,
                    };
                    if (product.Shortcut != null)
                        prduo.Shortcut = new Calbevan.Feature.Base.ScaleHotKey
                        {
                            KeyNumber = product.Shortcut.KeyNumber,
                            Group = product.Shortcut.Group,
                            MemoryNumber = product.Shortcut.MemoryNumber,
                            PageNumber = product.Shortcut.PageNumber,
                        };
                    products.Add(prduo);
                }
                // One call for the whole batch, so a timeout here covers all the products, not
                // just one.
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).SetProducts(DeviceID, products.ToArray());
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Requests one product by memory number; nothing is returned here.
        /// </summary>
        [DispId(2005)]
        public void GetProduct(string DeviceID, int number)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).GetProduct(DeviceID, number);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Passes offset and limit straight to the service for paging, with no range check here.
        /// </summary>
        [DispId(2006)]
        public void GetProducts(string DeviceID, int offset, int limit)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).GetProducts(DeviceID, offset, limit);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// The date-time travels as the caller's text; this method does not parse it.
        /// </summary>
        [DispId(2007)]
        public void SetDateTime(string DeviceID, string datetime)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).SetDateTime(DeviceID, datetime);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Requests the invoice with the given number; nothing is returned here.
        /// </summary>
        [DispId(2008)]
        public void GetFactor(string DeviceID, int number)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).GetFactor(DeviceID, number);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Requests the scale's last invoice, following the same forwarding and error mapping as
        /// GetFactor.
        /// </summary>
        [DispId(2009)]
        public void GetLastFactor(string DeviceID)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).GetLastFactor(DeviceID);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Requests the invoices the service has not yet marked as read; nothing is returned here.
        /// </summary>
        [DispId(2010)]
        public void GetUnReadFactors(string DeviceID)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).GetUnReadFactors(DeviceID);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Requests the first free memory slot; the OnGetBlankMemoryNumber callback re-raises such
        /// a slot number as the event of the same name.
        /// </summary>
        [DispId(2011)]
        public void GetFirstBlankMemoryNumber(string DeviceID)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).GetFirstBlankMemoryNumber(DeviceID);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Requests the scale's clock, which the OnGetDateTime callback re-raises as the
        /// OnGetDateTime event.
        /// </summary>
        [DispId(2012)]
        public void GetDateTime(string DeviceID)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).GetDateTime(DeviceID);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Sends products to the bill scales' services, grouped by scale group. It first runs
        /// CheckClientCommunications, so any unreachable service aborts the whole call before
        /// anything is sent. GroupNo 0 sends every group from the database and afterwards updates
        /// each group's products there. A nonzero GroupNo sends only that group and passes true as
        /// the second argument. Returns true whenever it returns at all.
        /// </summary>
        [DispId(2013)]
        public bool SendProductByScaleGroup(int GroupNo)
        {
            this.CheckClientCommunications();
            // Only the scales this database call returns are targeted; others keep their products.
            IEnumerable<ScaleSettings> scales = this.ClientCalbevan.GetBillScales();
            List<FeatureScaleClientClient> services = new List<FeatureScaleClientClient>();
            foreach (ScaleSettings localScale in scales)
            {
                // Several scales can share a service, and Contains compares clients by reference,
                // so each service gets the groups once. A location with no client makes the
                // indexer throw KeyNotFoundException.
                if (!services.Contains(_calbevanServicesByIP[localScale.ServiceLocation]))
                    services.Add(_calbevanServicesByIP[localScale.ServiceLocation]);
            }
            IEnumerable<ScaleGroup> scaleGroups;
            // A nonzero number is wrapped in a one-item list, so the send loop below handles both
            // cases the same way.
            if (GroupNo != 0)
                scaleGroups = new List<ScaleGroup>() { new ScaleGroup { GroupNo = GroupNo } };
            else
                scaleGroups = this.ClientCalbevan.GetScaleGroups();
            foreach (FeatureScaleClientClient service in services)
            {
                // Clients that are not Opened are skipped without an error.
                if (service.State == CommunicationState.Opened)
                {
                    try
                    {
                        foreach (ScaleGroup group in scaleGroups)
                        {
                            service.SendProductByScaleGroup(group.GroupNo, GroupNo != 0);
                            // A 500 ms pause separates sends: with 3 groups and 2 open services
                            // that is 6 sends and about 3 seconds of waiting.
                            Thread.Sleep(500);
                        }
                    }
                    catch (TimeoutException ex)
                    {
                        Log.Instance.WriteNew(ex);
                        service.Abort();
                        throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, service.Endpoint.Address));
                    }
                    catch (FaultException ex)
                    {
                        Log.Instance.WriteNew(ex);
                        throw ex;
                    }
                    catch (CommunicationException ex)
                    {
                        Log.Instance.WriteNew(ex);
                        service.Abort();
                        throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, service.Endpoint.Address));
                    }
                    catch (ObjectDisposedException ex)
                    {
                        Log.Instance.WriteNew(ex);
                        throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, service.Endpoint.Address));
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                        throw ex;
                    }
                }
            }
            // Runs only after every open service has taken every group; any send failure above
            // throws before the database is touched.
            if (GroupNo == 0)
            {
                foreach (ScaleGroup group in scaleGroups)
                {
                    // Each product is written back per group through UpdateDbProduct.
                    var products = ClientCalbevan.GetProductByScaleGroup(group.GroupNo);
                    foreach (CalbevanDbAssistant.DatabaseProduct product in products)
                    {
                        ClientCalbevan.UpdateDbProduct(group.GroupNo, product);
                    }
                }

            }
            return true;
        }
        /// <summary>
        /// Asks every bill-scale service to remove one group's products. Unlike the send, it runs
        /// no communication check first and does not skip clients that are not Opened. The first
        /// failing service stops the loop, so services after it are not asked.
        /// </summary>
        [DispId(2014)]
        public bool ClearProductByScaleGroup(int GroupNo)
        {
            IEnumerable<ScaleSettings> scales = this.ClientCalbevan.GetBillScales();
            List<FeatureScaleClientClient> services = new List<FeatureScaleClientClient>();
            foreach (ScaleSettings localScale in scales)
            {
                if (!services.Contains(_calbevanServicesByIP[localScale.ServiceLocation]))
                    services.Add(_calbevanServicesByIP[localScale.ServiceLocation]);
            }
            foreach (FeatureScaleClientClient service in services)
            {
                try
                {
                    // A false answer from the service is turned into a localized error naming the
                    // endpoint.
                    if (!service.ClearProductByScaleGroup(GroupNo))
                        throw new Exception(string.Format("حذف کالا برروی سرویس {0} با مشکل مواجه شد !" + messageErrorStructure, service.Endpoint.Address));
                }
                catch (FaultException ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }
                catch (TimeoutException ex)
                {
                    Log.Instance.WriteNew(ex);
                    service.Abort();
                    throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, service.Endpoint.Address));
                }
                catch (CommunicationException ex)
                {
                    Log.Instance.WriteNew(ex);
                    service.Abort();
                    throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, service.Endpoint.Address));
                }
                catch (ObjectDisposedException ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, service.Endpoint.Address));
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }
            }
            return true;
        }
        /// <summary>
        /// Like GetFactor, but it also passes the date text to the service unparsed.
        /// </summary>
        [DispId(2015)]
        public void GetFactorByDate(string DeviceID, int number, string date)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).GetFactorByDate(DeviceID, number, date);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Finds the device from the barcode row in the database, then forwards the raw barcode to
        /// that device's service. A missing barcode row and a row without a device ID each throw
        /// their own localized message. A device that isn't mapped yields a message naming the
        /// device.
        /// </summary>
        [DispId(2016)]
        public void GetFactorByBarcode(string barcode)
        {
            Barcode barcodeObj = null;
            try
            {
                // The database lookup comes before any device check, so a bad barcode fails
                // without any service call.
                barcodeObj = ClientCalbevan.GetBarcodeFromDb(barcode);
                if (barcodeObj == null)
                    throw new Exception("در ساختار بانک اطلاعاتی شما مشکلاتی وجود دارد, برای رفع مشکل با پشتیبان تماس برقرار کنید.");
                if (string.IsNullOrEmpty(barcodeObj.DeviceID))
                    throw new Exception("اطلاعات بارکد با قالب تعریف شده مطابقت ندارد!");
                // The generic unknown-device message is replaced by a localized one naming the
                // device ID.
                try
                {
                    CheckDeviceID(barcodeObj.DeviceID);
                }
                catch
                {
                    throw new Exception("ترازو برروی آدرس " + barcodeObj.DeviceID + " در دسترس نمی باشد  !" + messageErrorStructure);
                }
                calbevanServicesByIP(calbevanServiceIPByScaleIP[barcodeObj.DeviceID]).GetFactorByBarcode(barcode);
            }
            catch (TimeoutException ex)
            {
                // In this method's catches the messages name the device ID rather than the
                // endpoint address.
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[barcodeObj.DeviceID]).Abort();
                throw new Exception("سرویس برروی آدرس " + barcodeObj.DeviceID + " در دسترس نمی باشد  !" + messageErrorStructure);
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[barcodeObj.DeviceID]).Abort();
                throw new Exception("ارتباط با سرویس " + barcodeObj.DeviceID + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + barcodeObj.DeviceID + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Requests the current weight from the client for the caller-given service location rather
        /// than the mapped one, yet the device must still be mapped to pass CheckDeviceID. Weight
        /// values arrive through OnWeightChange.
        /// </summary>
        [DispId(2017)]
        public void GetScaleWeight(string ServiceLocation, string DeviceID)
        {
            try
            {
                CheckDeviceID(DeviceID);
                calbevanServicesByIP(ServiceLocation).GetScaleWeight(DeviceID);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Sends a zero command for the device to the client of the given service location. There
        /// is no CheckDeviceID here, so an unmapped device is still forwarded, and an unknown
        /// location opens a new client through the lookup.
        /// </summary>
        [DispId(2018)]
        public void SetZero(string ServiceIP, string DeviceID)
        {
            try
            {
                // The ObjectDisposedException catch below does not derive from
                // CommunicationException, so its place in the catch order does not change which
                // catch runs.
                calbevanServicesByIP(ServiceIP).SetZero(DeviceID);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(ServiceIP).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(ServiceIP).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Routed like SetZero, but sends a tare command.
        /// </summary>
        [DispId(2019)]
        public void SetTare(string ServiceIP, string DeviceID)
        {
            try
            {
                calbevanServicesByIP(ServiceIP).SetTare(DeviceID);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(ServiceIP).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(ServiceIP).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// The only per-device method that returns the service's answer directly: true when the
        /// service reports the scale ready.
        /// </summary>
        [DispId(2020)]
        public bool IsScaleReady(string DeviceID)
        {
            try
            {
                CheckDeviceID(DeviceID);
                // The service's answer is returned directly; a false answer is not turned into an
                // exception here, unlike in RefreshSettings.
                return calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).IsScaleReady(DeviceID);
            }
            catch (TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("سرویس برروی آدرس {0} در دسترس نمی باشد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Abort();
                throw new Exception(string.Format("ارتباط با سرویس {0} با خطا مواجه شد  !" + messageErrorStructure, calbevanServicesByIP(calbevanServiceIPByScaleIP[DeviceID]).Endpoint.Address));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + calbevanServiceIPByScaleIP[DeviceID] + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Guard used by the per-device methods. It matches IDs ignoring case because of the
        /// dictionary's comparer, so ab and AB name the same device. A null ID makes the dictionary
        /// throw ArgumentNullException.
        /// </summary>
        private void CheckDeviceID(string deviceID)
        {
            if (!calbevanServiceIPByScaleIP.ContainsKey(deviceID))
                throw new Exception("Device " + deviceID + " didnt exist in devices!");
        }

        #region Callbacks

        /// <summary>
        /// The callback handlers below run when the service calls back over the duplex channel, and
        /// each re-raises the matching COM event. With no subscriber, the null-conditional invoke
        /// does nothing. Most of them do not pass the DeviceID argument on.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnClearAllMemory(string DeviceID)
        {
            this.OnClearAllMemory?.Invoke();
        }
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnClearMemoryByNumber(string DeviceID, int MemoryNumber)
        {
            // Only the slot number is passed on.
            this.OnClearMemoryByNumber?.Invoke(MemoryNumber);
        }
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnScaleConnect(string DeviceID)
        {
            this.OnScaleConnect?.Invoke();
        }
        /// <summary>
        /// Maps the service product back to the COM type; the shortcut is not copied, so the
        /// event's product has none.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnDeliveredProductToScale(string DeviceID, ScaleProductBase product)
        {
            this.OnDeliveredProductToScale?.Invoke(new ScaleProduct
            {
                BarCode = product.BarCode,
                Code = product.Code,
                MemoryNumber = product.MemoryNumber,
                Name = product.Name,
                Price = product.Price,
                ScaleName = product.ScaleName,
                Type = (EnProductType)product.Type
            });
        }
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnScaleDisconnect(string DeviceID)
        {
            this.OnScaleDisconnect?.Invoke();
        }
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnGetBlankMemoryNumber(string DeviceID, int MemoryNumber)
        {
            this.OnGetBlankMemoryNumber?.Invoke(MemoryNumber);
        }
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnGetDateTime(string DeviceID, DateTime datetime)
        {
            this.OnGetDateTime?.Invoke(datetime);
        }
        /// <summary>
        /// Copies the invoice header, then each line item, into the COM invoice type before raising
        /// OnGetFactor.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnGetFactor(string DeviceID, ScaleFactorBase factor)
        {
            var scaleFactor = new ScaleFactor
            {
                Cashier = factor.Cashier,
                Date = factor.Date,
                MemoryNumber = factor.MemoryNumber,
                Number = factor.Number,
                Off = factor.Off,
                ProductCount = factor.ProductCount,
                ScaleMac = factor.ScaleMac,
                ScaleName = factor.ScaleName,
                SumAll = factor.SumAll,
                SumTotal = factor.SumTotal,
                Tax = factor.Tax,
                Time = factor.Time,
            };
            // Items are added to the collection the COM invoice already holds; this handler does
            // not create one.
            foreach (FactorItemBase item in factor.Items)
                scaleFactor.Items.Add(new FactorItem
                {
                    MemoryNumber = item.MemoryNumber,
                    Price = item.Price,
                    ProductCode = item.ProductCode,
                    UnitPrice = item.UnitPrice,
                    WeightOrCount = item.WeightOrCount
                });
            this.OnGetFactor?.Invoke(scaleFactor);
        }
        /// <summary>
        /// Wraps the array in a COM-visible collection; an empty array raises the event with an
        /// empty collection.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnGetProduct(string DeviceID, ScaleProductBase[] products)
        {
            ScaleProductCollection scaleProducts = new ScaleProductCollection(new List<ScaleProduct>());
            foreach (var product in products)
            {
                scaleProducts.Add(new ScaleProduct
                {
                    BarCode = product.BarCode,
                    Code = product.Code,
                    MemoryNumber = product.MemoryNumber,
                    Name = product.Name,
                    Price = product.Price,
                    ScaleName = product.ScaleName,
                    Type = (EnProductType)product.Type,
                });

            }
            this.OnGetProduct?.Invoke(scaleProducts);
        }
        /// <summary>
        /// Passes on the location and the device ID along with the value, so weight events from
        /// several scales stay distinguishable.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnWeightChange(string ServiceLocation, string DeviceID, double value)
        {
            this.OnWeightChange?.Invoke(ServiceLocation, DeviceID, value);
        }
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnScaleTest(string Argument)
        {
            this.OnTest?.Invoke(Argument);
        }
        /// <summary>
        /// Turns the service's method descriptors, with their parameters, into the COM-visible
        /// collections carried by OnGetMethods.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnScaleGetMethods(MethodInfo[] Methods)
        {
            MethodInfoCollection new_Methods = new MethodInfoCollection(new List<Feature.Base.ActivX.MethodInfo>());
            foreach (var item in Methods)
            {
                Feature.Base.ActivX.MethodInfo method = new Feature.Base.ActivX.MethodInfo
                {
                    Attributes = item.Attributes,
                    CallingConvention = item.CallingConvention,
                    DeclaringType = item.DeclaringType,
                    Name = item.Name,
                    ReflectedType = item.ReflectedType,
                    ReturnType = item.ReturnType,
                };

                method.Parameters = new ParameterInfoCollection(new List<Feature.Base.ActivX.ParameterInfo>());
                foreach (ParameterInfo parameter in item.Parameters)
                {
                    method.Parameters.Add(new Feature.Base.ActivX.ParameterInfo
                    {
                        Name = parameter.Name,
                        ParameterType = parameter.ParameterType,
                    });
                }
                new_Methods.Add(method);
            }
            this.OnGetMethods?.Invoke(new_Methods);
        }
        /// <summary>
        /// Forwards an error text sent by the service to COM hosts.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClientCallback.OnScaleException(string exception)
        {
            this.OnException?.Invoke(exception);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Sets exit before stopping the timer, so a handler that is already running won't restart
        /// it. Then it releases the service controller and aborts every client; the clients stay in
        /// the map.
        /// </summary>
        public void Dispose()
        {
            exit = true;
            CheckClientCommunicationTimer.Stop();
            sc.Dispose();
            foreach (var item in _calbevanServicesByIP)
            {
                item.Value.Abort();
                // Abort has closed it: a Close after it waits out the close timeout under Mono
            }
        }

        #endregion
    }
}
