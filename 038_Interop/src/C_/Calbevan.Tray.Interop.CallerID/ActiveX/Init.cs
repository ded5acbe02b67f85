/*
 * Exposes caller ID devices to COM clients through one duplex WCF proxy per service location, and
 * turns the service's callbacks into COM events. Init stores the connection string and starts the
 * local Windows service if it is stopped. It then reads caller IDs from the database, maps each
 * device ID to its service location and opens a proxy for each location. Device calls look up the
 * location by device ID, then the proxy by location, and reopen the proxy when it is missing or no
 * longer Opened. A one-shot timer pings each proxy about once a minute and aborts those that time
 * out or fail to communicate, so the next lookup reconnects. The proxy map is shared across
 * threads and guarded by locking the dictionary itself.
 */
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.CalbevanTrayService;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Diagnostics;
using Timer = System.Timers.Timer;
using System.Timers;
using MethodInfo = Calbevan.Feature.Base.ActivX.MethodInfo;
using ParameterInfo = Calbevan.Feature.Base.ActivX.ParameterInfo;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.ActivX;
using System.ServiceModel;
using Calbevan.Tray.Interop.Base;
using Calbevan.Common;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
    /// <summary>
    /// The fixed GUID and the DispIds on members form the COM contract, so changing them breaks
    /// clients bound to the old IDs. AutoDual exposes the public members as a dual interface, and
    /// ComSourceInterfaces lets COM clients sink the events.
    /// </summary>
    [Guid("9EE64D16-63CA-4968-92F6-C692E129A9F5")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IFeatureCallerIDClientCallback))]
    [ComVisible(true)]
    public class CalbevanCallerIDActiveX : Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback, IDisposable
    {
        /// <summary>
        /// Database helper created by the first Init and kept by later Init calls, even if they
        /// pass another connection string; only its caller ID list is read here.
        /// </summary>
        Calbevan.Tray.Common.CalbevanDbAssistant ClientCalbevan { get; set; }

        /// <summary>
        /// Set by Dispose and cleared by Init; the timer handler restarts the timer only while it
        /// is false.
        /// </summary>
        bool exit = false;

        #region Events

        /// <summary>
        /// DispIds 1 to 3 carry the generic test, method-list and exception events, and 1001 to
        /// 1008 carry device events; each is raised from the matching explicit callback further
        /// down.
        /// </summary>
        [DispId(1)]
        public event OnTest OnTest;

        [DispId(2)]
        public event OnGetMethods OnGetMethods;

        [DispId(3)]
        public event OnException OnException;

        [DispId(1001)]
        public event OnCallResive OnCallResive;

        [DispId(1002)]
        public event OnRingResive OnRingResive;

        [DispId(1003)]
        public event OnLineHookOff OnLineHookOff;

        [DispId(1004)]
        public event OnLineHookOn OnLineHookOn;

        [DispId(1005)]
        public event OnDeviceConnect OnDeviceConnect;

        [DispId(1006)]
        public event OnDeviceDisconnect OnDeviceDisconnect;

        [DispId(1007)]
        public event OnGetDevices OnGetDevices;

        [DispId(1008)]
        public event OnGetSerialNumber OnGetSerialNumber;

        #endregion

        #region Variables
        /// <summary>
        /// Controls the local Windows service that StartServices starts; disposed in Dispose.
        /// </summary>
        ServiceController sc = new ServiceController("Calbevan.Service");
        /// <summary>
        /// Troubleshooting text appended to the ObjectDisposedException message in GetDevices.
        /// </summary>
        string messageErrorStructure = ", لطفا برای رفع مشکل موارد زیر را بررسی نمایید:\n" +
            "\t1-ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید.\n" +
            "\t2-نرم افزار را بسته و مجدد اجرا نمایید\n" +
            "\t3-در صورت عدم موفقیت با پشتیبانی تماس حاصل نمایید";
        /// <summary>
        /// Set by Init and sent to the service by every new proxy through InitCallerID.
        /// AddConnectionStringToService throws while it is null, so Init must run before any call
        /// that opens a proxy.
        /// </summary>
        public string ConnectionString { get; private set; }
        /// <summary>
        /// Maps a service location to its open duplex proxy. Keys are case-insensitive, so
        /// locations that differ only in case share one proxy. Every access locks this dictionary
        /// itself.
        /// </summary>
        Dictionary<string, FeatureCallerIDClientClient> _calbevanServicesByIP = new Dictionary<string, FeatureCallerIDClientClient>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a device ID to its service location, filled from the database in Init and from live
        /// device lists in GetDevices. Writes lock it, but the lookups in
        /// calbevanServicesByDeviceID and Test do not.
        /// </summary>
        Dictionary<string, string> _calbevanServiceIPByDeviceID = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Timer CheckClientCommunicationTimer { get; private set; }
        readonly string section = "CalbevanCallerIDActiveX";
        #endregion

        #region PrivateMethods
        
        /// <summary>
        /// The health check is armed at construction, so it runs even before Init; with no proxies
        /// yet, each check loops over an empty map and succeeds.
        /// </summary>
        public CalbevanCallerIDActiveX()
        {
            CheckClientCommunicationTimer = new Timer(60000);
            CheckClientCommunicationTimer.Elapsed += CheckClientCommunicationTimer_Elapsed;
            CheckClientCommunicationTimer.Enabled = true;
            // One-shot mode: each tick fires once, and the handler picks the next delay and
            // restarts the timer itself.
            CheckClientCommunicationTimer.AutoReset = false;
        }
        /// <summary>
        /// Chooses the next delay from the outcome of the check. Example: a failing check sets the
        /// interval to 2000 ms and sleeps 2 s before restarting, so retries come roughly every 4 s.
        /// Once a check passes, the interval goes back to 60000 ms.
        /// </summary>
        private void CheckClientCommunicationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                CheckClientCommunications();
                CheckClientCommunicationTimer.Interval = 60000;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                CheckClientCommunicationTimer.Interval = 2000;
                Thread.Sleep(2000);
            }
            finally
            {
                // Dispose sets exit before stopping the timer, so a tick that is already running
                // does not restart it.
                if (!exit)
                    CheckClientCommunicationTimer.Start();
            }
        }
        /// <summary>
        /// Pings every known proxy and throws the first error only after all of them have been
        /// tried, so one dead service does not stop the others from being checked.
        /// </summary>
        private void CheckClientCommunications()
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "CheckClientCommunications", "Start");
            Dictionary<string, FeatureCallerIDClientClient> _calbevanServicesByIP = new Dictionary<string, FeatureCallerIDClientClient>(StringComparer.OrdinalIgnoreCase);
            // Works on a copy taken under the lock. The service calls then run without holding the
            // lock, and the map cannot change during enumeration.
            lock (this._calbevanServicesByIP)
            {
                _calbevanServicesByIP = new Dictionary<string, FeatureCallerIDClientClient>(this._calbevanServicesByIP, StringComparer.OrdinalIgnoreCase);
            }

            Exception firstError = null;
            foreach (var item in _calbevanServicesByIP)
            {
                try
                {
                    // Goes through calbevanServicesByIP rather than item.Value, so a proxy that is
                    // no longer Opened is reopened before CallerIDCheck.
                    calbevanServicesByIP(item.Key).CallerIDCheck();
                }
                catch (System.TimeoutException ex)
                {
                    Log.Instance.WriteNew(ex);
                    // Abort takes the proxy out of the Opened state, so the next lookup replaces
                    // it with a new connection.
                    item.Value.Abort();
                    firstError = firstError ?? ex;
                }
                catch (CommunicationException ex)
                {
                    Log.Instance.WriteNew(ex);
                    item.Value.Abort();
                    firstError = firstError ?? ex;
                }
                catch (Exception ex)
                {
                    // Other errors, including failures to reopen, are recorded without aborting
                    // the proxy.
                    Log.Instance.WriteNew(ex);
                    firstError = firstError ?? ex;
                }
            }
            // Rethrowing makes the timer handler switch to the 2 second retry.
            if (firstError != null)
                throw firstError;
            Log.Instance.WriteNew(LogMesssageType.Debug, "CheckClientCommunications", "Done");
        }
        private void StartServiceIfNeed()
        {
            StartServices();
        }
        /// <summary>
        /// Starts the local service when it is not running and waits at most 20 seconds. Every
        /// failure is only logged, including a missing service or the wait running out, so Init
        /// carries on.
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
        /// <summary>
        /// Returns an open proxy for a service location and reconnects when the entry is missing,
        /// null or not Opened. C# locks are reentrant for the same thread, so the nested lock in
        /// AddConnectionStringToService does not deadlock. Errors from reconnecting propagate to
        /// the caller.
        /// </summary>
        FeatureCallerIDClientClient calbevanServicesByIP(string index)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "calbevanServicesByIP()", "start", index);

            lock (_calbevanServicesByIP)
            {
                if (!_calbevanServicesByIP.ContainsKey(index) || _calbevanServicesByIP[index] == null || _calbevanServicesByIP[index].State != CommunicationState.Opened)
                {
                    AddConnectionStringToService(index, false);
                }
                if (_calbevanServicesByIP[index] == null)
                {
                    throw new Exception($"Proxy object with data \"{index}\" didnt exist!");
                }
                return _calbevanServicesByIP[index];
            }
        }
        /// <summary>
        /// Resolves a device ID to its service location and then to an open proxy. A device that
        /// neither Init nor GetDevices has recorded throws a localized error.
        /// </summary>
        FeatureCallerIDClientClient calbevanServicesByDeviceID(string index)
        {

            if (!_calbevanServiceIPByDeviceID.ContainsKey(index))
            {
                throw new Exception("سرویسی برای دستگاه " + index + " تعریف نشده است");
            }
            return calbevanServicesByIP(_calbevanServiceIPByDeviceID[index]);
        }
        #endregion

        /// <summary>
        /// Restarts the health timer, stores the connection string and starts the local service if
        /// needed. Then, for each caller ID in the database, it records the device's location and
        /// makes sure a proxy is open. A failing device is logged and skipped, and other errors are
        /// logged, so Init does not report failures to the COM caller.
        /// </summary>
        [DispId(3000)]
        public void Init(string connectionString)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "Init()", "start");
            exit = false;
            CheckClientCommunicationTimer.Start();
            ConnectionString = connectionString;
            try
            {
                StartServiceIfNeed();
                if (ClientCalbevan == null)
                    ClientCalbevan = new Tray.Common.CalbevanDbAssistant(connectionString);
                foreach (var callerId in ClientCalbevan.GetCallerIDs())
                {
                    try
                    {
                        // The mapping is recorded before connecting, so a device whose service is
                        // down can still be routed once the service comes back.
                        calbevanServiceIPByDeviceIDAdd(callerId.DeviceID, callerId.ServiceLocation);
                        // For a location already in the map, calbevanServicesByIP reopens a stale
                        // proxy before State is read, so the explicit add normally runs for new
                        // locations. Holding the lock keeps the check and the add together.
                        lock (_calbevanServicesByIP)
                        if (!_calbevanServicesByIP.ContainsKey(callerId.ServiceLocation) || calbevanServicesByIP(callerId.ServiceLocation).State != CommunicationState.Opened)
                        {
                            AddConnectionStringToService(callerId.ServiceLocation, false);
                        }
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
            Log.Instance.WriteNew(LogMesssageType.Debug, "Init()", "Done");
        }

        /// <summary>
        /// COM-facing alias for Dispose.
        /// </summary>
        [DispId(3001)]
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// The service answers through the OnCallerIDTest callback, which raises OnTest. Failures
        /// are logged with the device ID and every known device ID before they are rethrown.
        /// </summary>
        [DispId(3002)]
        public void Test(string DeviceID, string Argument)
        {
            try
            {
                calbevanServicesByDeviceID(DeviceID).CallerIDTest(DeviceID, Argument);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex, DeviceID, String.Join(",", _calbevanServiceIPByDeviceID.Keys));
                throw ex;
            }
        }

        /// <summary>
        /// The method list arrives later through OnCallerIDGetMethods and the OnGetMethods event,
        /// not as a return value.
        /// </summary>
        [DispId(3003)]
        public void GetMethods(string DeviceID)
        {
            calbevanServicesByDeviceID(DeviceID).CallerIDGetMethods(DeviceID);
        }

        /// <summary>
        /// Parameter holds one device setting as JSON. The method parses it, connects to its
        /// ServiceLocation and checks that the service currently lists its DeviceID. Each stage
        /// that fails throws a localized message carrying the inner error text.
        /// </summary>
        [DispId(3004)]
        public void RefreshSettings(string Parameter)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "RefreshSettings", Parameter);
            if (Parameter.Equals("I Want Exception", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception("Inam Exception");
            }
            var callerIDSettings = new List<CallerIDSettings>();

            try
            {
                callerIDSettings.Add(DeviceSettingAdapter.GetCallerIDSettingFromJson(Parameter));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("اطلاعات ارسالی در قالب صحیح نمی باشد!\nخطا:" + ex.Message);
            }

            foreach (var deviceSettings in callerIDSettings)
            {
                FeatureCallerIDClientClient calbevanCallerID = null;
                try
                {
                    calbevanCallerID = calbevanServicesByIP(deviceSettings.ServiceLocation);
                    Log.Instance.WriteNew(LogMesssageType.Debug, "RefreshSettings", "calbevanServicesByIP(service id) ... Done", deviceSettings);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw new Exception("امکان اتصال با سرویس " + deviceSettings.ServiceLocation + " وجود ندارد!\nخطا:" + ex.Message);
                }

                try
                {
                    List<string> devices = null;
                    try
                    {
                        devices = new List<string>(calbevanCallerID.GetDevicesCallerID());
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("درخواست لیست کالر ایدی ها از سرور " + deviceSettings.ServiceLocation + " با خطا مواجه شد!\nخطا:" + ex.Message);
                    }
                    // Chooses the wording of the not-found message: one phrase when
                    // ServiceLocation is an address of this machine, otherwise a phrase naming the
                    // location.
                    var serviceName = NetworkTools.IsMyIp(deviceSettings.ServiceLocation) ? "این سیستم" : "سیستم " + deviceSettings.ServiceLocation;

                    // List Contains compares ordinally and case-sensitively, unlike the
                    // case-insensitive device map.
                    if (!devices.Contains(deviceSettings.DeviceID))
                        throw new Exception("دستگاه کالرآیدی با سریال نامبر" + deviceSettings.DeviceID + " در سرویس " + serviceName + " یافت نشد!");

                    Log.Instance.WriteNew(LogMesssageType.Debug, "RefreshSettings", "ConnectToScale ... Done", deviceSettings);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }
                Log.Instance.WriteNew(LogMesssageType.Debug, "RefreshSettings", "Done");
            }

        }


        [DispId(4000)]
        public void Check()
        {

        }

        /// <summary>
        /// Routes by device ID and passes parameter to the service unchanged; this method returns
        /// nothing to the caller.
        /// </summary>
        [DispId(2001)]
        public void GetCalls(string DeviceID, long parameter)
        {
            calbevanServicesByDeviceID(DeviceID).GetCalls(DeviceID, parameter);
        }

        /// <summary>
        /// بازگرداندن لیست سریال نامبر های تجهیزاتی که در سیستم وجود دارند
        /// سریال ها با , از هم جدا شده اند
        /// </summary>
        /// <returns>سریال نامبر های تجهیزات با طرح تفکیک , به عنوان جدا کننده بین هر سریال نامبر</returns>
        [DispId(2002)]
        public string GetDevicesStr(string serviceIP)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetDevicesStr()", "start", serviceIP);
            string[] devices = GetDevices(serviceIP);
            Log.Instance.WriteNew(LogMesssageType.Debug, "GetDevicesStr()", "Done", serviceIP);

            // Example: devices A1 and B2 give A1,B2, and a null array gives an empty string. The
            // call to GetDevices also refreshes the device map.
            return devices == null ? "" : string.Join(",", devices);
        }

        /// <summary>
        /// Fetches the device list from one service, records each device against that location so
        /// later device calls can be routed, and returns the list. Connection and request failures
        /// are rethrown as plain exceptions with localized text.
        /// </summary>
        [DispId(2003)]
        public string[] GetDevices(string serviceIP)
        {
            FeatureCallerIDClientClient calbevanCallerID = null;
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetDevices()", "start", serviceIP);
                try
                {
                    calbevanCallerID = calbevanServicesByIP(serviceIP);
                    Log.Instance.WriteNew(LogMesssageType.Debug, "GetDevices", "calbevanServicesByIP(service id) ... Done", serviceIP);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw new Exception("امکان اتصال با سرویس " + serviceIP + " وجود ندارد!\nخطا:" + ex.Message);
                }

                string[] devices = null;
                try
                {
                    devices = calbevanCallerID.GetDevicesCallerID();
                }
                catch (Exception ex)
                {
                    throw new Exception("درخواست لیست کالر ایدی ها از سرور " + serviceIP + " با خطا مواجه شد!\nخطا:" + ex.Message);
                }

                // Devices that are not stored in the database become reachable by device ID only
                // through this update.
                UpdateDevices(devices, serviceIP);
                                
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetDevices()", "Devices = ", string.Join(",", devices));
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetDevices()", "Done", serviceIP);
                return devices;
            }
            catch (System.TimeoutException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanCallerID.Abort();
                throw new Exception("سرویس برروی آدرس " + serviceIP + " در دسترس نمی باشد , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (FaultException ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            catch (CommunicationException ex)
            {
                Log.Instance.WriteNew(ex);
                calbevanCallerID.Abort();
                throw new Exception("ارتباط با سرویس " + serviceIP + " با خطا مواجه شد , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                // Removing the disposed proxy from the map forces the next lookup to build a new
                // one.
                RemoveService(calbevanCallerID);
                throw new Exception("ارتباط با سرویس " + serviceIP + " با خطا مواجه شد  !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            
        }

        /// <summary>
        /// Removes every location mapped to this exact proxy instance. Keys are gathered first,
        /// because removing entries inside the foreach would invalidate the enumerator. A null
        /// argument removes the entries whose proxy is null.
        /// </summary>
        private void RemoveService(FeatureCallerIDClientClient service)
        {
            List<string> removedServices = new List<string>();
            lock (_calbevanServicesByIP)
            {
                foreach (KeyValuePair<string, FeatureCallerIDClientClient> iservice in _calbevanServicesByIP)
                {
                    if (iservice.Value == service)
                    {
                        removedServices.Add(iservice.Key);
                    }
                }
                foreach (var item in removedServices)
                {
                    _calbevanServicesByIP.Remove(item);
                }
            }
        }

        /// <summary>
        /// A device reported by several services ends up mapped to the last service queried.
        /// </summary>
        private void UpdateDevices(string[] devices, string serviceIP)
        {
            foreach (var item in devices)
            {
                calbevanServiceIPByDeviceIDAdd(item, serviceIP);
            }
        }

        /// <summary>
        /// Like GetMethods, this routes by device ID and returns nothing to the caller.
        /// </summary>
        [DispId(2004)]
        public void GetSerialNumber(string DeviceID)
        {
            calbevanServicesByDeviceID(DeviceID).GetSerialNumberCallerID(DeviceID);
        }        

        /// <summary>
        /// The duplex service calls these methods on this object because GetClient passes it as the
        /// InstanceContext. Each one raises the matching COM event, and with no subscriber the
        /// null-conditional Invoke does nothing.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnCallResive(string serialNumber, int line, string call)
        {
            OnCallResive?.Invoke(serialNumber, line, call);
        }

        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnRingResive(string serialNumber, int line, int rings)
        {
            OnRingResive?.Invoke(serialNumber, line, rings);
        }

        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnLineHookOff(string serialNumber, int line)
        {
            OnLineHookOff?.Invoke(serialNumber, line);
        }

        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnLineHookOn(string serialNumber, int line)
        {
            OnLineHookOn?.Invoke(serialNumber, line);
        }

        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnCallerIDConnect(string DeviceID)
        {
            OnDeviceConnect?.Invoke(DeviceID);
        }

        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnCallerIDDisconnect(string DeviceID)
        {
            OnDeviceDisconnect?.Invoke(DeviceID);
        }

        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnGetSerialNumber(string serialNumber)
        {
            OnGetSerialNumber?.Invoke(serialNumber);
        }

        /// <summary>
        /// Copies the array into a CallerIDDeviceSerialCollection before raising OnGetDevices.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnGetDevices(string[] device)
        {
            var devicesCollection = new CallerIDDeviceSerialCollection(new List<string>());

            foreach (var item in device)
            {
                devicesCollection.Add(item);
            }

            OnGetDevices?.Invoke(devicesCollection);
        }

        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnCallerIDTest(string Argument)
        {
            OnTest?.Invoke(Argument);
        }

        /// <summary>
        /// Converts each service-side method description into the COM-side MethodInfo and
        /// ParameterInfo aliases imported at the top, copying fields one by one, including every
        /// parameter.
        /// </summary>
        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnCallerIDGetMethods(Calbevan.Feature.Base.MethodInfo[] Methods)
        {
            var coll = new MethodInfoCollection(new List<MethodInfo>());

            foreach (var mItem in Methods)
            {
                var item = new MethodInfo
                {
                    Attributes = mItem.Attributes,
                    CallingConvention = mItem.CallingConvention,
                    DeclaringType = mItem.DeclaringType,
                    Name = mItem.Name,
                    ReflectedType = mItem.ReflectedType,
                    ReturnType = mItem.ReturnType
                };
                item.Parameters = new ParameterInfoCollection(new List<ParameterInfo>());
                foreach (var pItem in mItem.Parameters)
                {
                    item.Parameters.Add(new ParameterInfo
                    {
                        Name = pItem.Name,
                        ParameterType = pItem.ParameterType
                    });
                }

                coll.Add(item);
            }

            OnGetMethods?.Invoke(coll);
        }

        void Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback.OnCallerIDException(string exception)
        {
            OnException?.Invoke(exception);
        }

        /// <summary>
        /// Ensures an open proxy for a location while holding the map lock. An existing Opened
        /// proxy is returned unless reConnectIfExist is set. A stale proxy is closed first, and if
        /// closing throws, its entry is removed. A new NetTcp proxy is then stored before
        /// InitCallerID sends the connection string, so if InitCallerID fails the new proxy stays
        /// in the map and the error propagates. Every caller here passes false.
        /// </summary>
        private FeatureCallerIDClientClient AddConnectionStringToService(string serviceLocation, bool reConnectIfExist = false)
        {
            // The lock spans both the try and the catch, so the whole check-and-replace is atomic
            // for other users of the map.
            lock (_calbevanServicesByIP)
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "AddConnectionStringToService()", "start", serviceLocation, reConnectIfExist);
                if (ConnectionString == null)
                {
                    throw new Exception("ConnectionString is null");
                }
                FeatureCallerIDClientClient calbevanCallerIDOld = null;
                if (_calbevanServicesByIP.ContainsKey(serviceLocation))
                {
                    calbevanCallerIDOld = _calbevanServicesByIP[serviceLocation];
                    try
                    {
                        if (reConnectIfExist)
                        {
                            calbevanCallerIDOld.Close();
                            calbevanCallerIDOld = null;
                        }
                        else if (calbevanCallerIDOld != null)
                        {
                            if (calbevanCallerIDOld.State == CommunicationState.Opened)
                            {
                                return calbevanCallerIDOld;
                            }
                            else
                            {
                                calbevanCallerIDOld.Close();
                                calbevanCallerIDOld = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RemoveService(calbevanCallerIDOld);
                        Log.Instance.WriteNew(ex);
                    }
                }
                var calbevanCallerID = GetClient(serviceLocation, CommunicationType.NetTcp);

                calbevanServicesByIPAdd(serviceLocation, calbevanCallerID);
                Log.Instance.WriteNew(LogMesssageType.Debug, "AddConnectionStringToService()", "Call InitCallerID", "start");
                calbevanCallerID.InitCallerID(ConnectionString);
                Log.Instance.WriteNew(LogMesssageType.Debug, "AddConnectionStringToService()", "Call InitCallerID", "Done");
                Log.Instance.WriteNew(LogMesssageType.Debug, "AddConnectionStringToService()", "Done", serviceLocation, reConnectIfExist);
                return _calbevanServicesByIP[serviceLocation];
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Builds a duplex proxy whose callbacks land on this object, then opens it; this class
        /// only requests NetTcp. Open failures are rewrapped: a timeout gets a localized message
        /// saying the server did not answer, and other errors keep their message and inner
        /// exception.
        /// </summary>
        private FeatureCallerIDClientClient GetClient(string serviceLocation, CommunicationType cType)
        {
            FeatureCallerIDClientClient calbevanCallerID = null;
            try
            {
                switch (cType)
                {
                    case CommunicationType.NetTcp:
                        calbevanCallerID = new
                            FeatureCallerIDClientClient(
                            new InstanceContext(this),
                            new NetTcpBinding
                            {
                                SendTimeout = new TimeSpan(0, 5, 59),
                                ReceiveTimeout = new TimeSpan(0, 5, 59),
                                CloseTimeout = new TimeSpan(0, 0, 20),
                                OpenTimeout = new TimeSpan(0, 0, 20),
                                TransactionFlow = true,
                                TransferMode = TransferMode.Buffered,
                                TransactionProtocol = TransactionProtocol.OleTransactions,
                                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                                MaxBufferPoolSize = 5242880L,
                                MaxBufferSize = 655360,
                                MaxReceivedMessageSize = 655360L,
                                ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas
                                {
                                    MaxDepth = 32,
                                    MaxStringContentLength = 8192,
                                    MaxArrayLength = 16384,
                                    MaxBytesPerRead = 4096,
                                    MaxNameTableCharCount = 16384
                                },
                                Security = new NetTcpSecurity
                                {
                                    Mode = SecurityMode.None
                                }
                            },
                            new EndpointAddress(string.Format("net.tcp://{0}:{1}/NetCallerID", serviceLocation, Settings.Instance.Service.PortTcp)));
                        break;
                    case CommunicationType.WsHttp:
                        // HTTP duplex variant on the configured HTTP port with path /CallerID; it
                        // uses the same timeouts but the default quotas.
                        calbevanCallerID = new
                            FeatureCallerIDClientClient(
                            new InstanceContext(this),
                            new WSDualHttpBinding(WSDualHttpSecurityMode.None)
                            {
                                SendTimeout = new TimeSpan(0, 5, 59),
                                ReceiveTimeout = new TimeSpan(0, 5, 59),
                                CloseTimeout = new TimeSpan(0, 0, 20),
                                OpenTimeout = new TimeSpan(0, 0, 20),
                            },
                            new EndpointAddress(string.Format("http://{0}:{1}/CallerID", serviceLocation, Settings.Instance.Service.PortHttp)));
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }

            try
            {
                calbevanCallerID.Open();
            }
            catch (System.TimeoutException ex)
            {
                calbevanCallerID = null;
                throw new Exception("از سمت سرور با آدرس  " + serviceLocation + " پاسخی دریافت نشد، از درستی آدرس و اجرا بودن سرویس اطمینان حاصل فرمایید.", ex);
            }
            catch (Exception ex1)
            {
                throw new Exception("خطا در ارتباط با سرویس!\n" + ex1.Message, ex1);
            }
            return calbevanCallerID;
        }

        /// <summary>
        /// Upsert: a known device moves to the new location, and a new device is added.
        /// </summary>
        private void calbevanServiceIPByDeviceIDAdd(string deviceID, string ServiceIP)
        {
            lock (_calbevanServiceIPByDeviceID)
            {
                if (_calbevanServiceIPByDeviceID.ContainsKey(deviceID))
                {
                    _calbevanServiceIPByDeviceID[deviceID] = ServiceIP;
                    return;
                }
                _calbevanServiceIPByDeviceID.Add(deviceID, ServiceIP);
            }
        }

        /// <summary>
        /// Upsert under the lock; the returned entry is read after the lock is released.
        /// </summary>
        private FeatureCallerIDClientClient calbevanServicesByIPAdd(string serviceLocation, FeatureCallerIDClientClient calbevanCallerID)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "calbevanServicesByIPAdd()", "start", serviceLocation, calbevanCallerID);
            lock (_calbevanServicesByIP)
            {
                if (_calbevanServicesByIP.ContainsKey(serviceLocation))
                {
                    _calbevanServicesByIP[serviceLocation] = calbevanCallerID;
                }
                else
                {
                    _calbevanServicesByIP.Add(serviceLocation, calbevanCallerID);
                }
            }
            Log.Instance.WriteNew(LogMesssageType.Debug, "calbevanServicesByIPAdd()", "Done", serviceLocation, calbevanCallerID);
            return _calbevanServicesByIP[serviceLocation];
        }

        private void calbevanServicesByIPRemove(string serviceLocation)
        {
        }

        private void CalbevanCallerIDActiveX_Faulted(object sender, EventArgs e)
        {
            
            
        }

        /// <summary>
        /// Stops the health checks, aborts every proxy and releases the service controller. Entries
        /// stay in the map, and because aborted proxies are not Opened, any later lookup replaces
        /// them.
        /// </summary>
        public void Dispose()
        {
            exit = true;
            CheckClientCommunicationTimer.Stop();
            lock (_calbevanServicesByIP)
            foreach (var item in _calbevanServicesByIP)
            {
                try
                {
                    item.Value.Abort();
                }
                catch (ObjectDisposedException) { continue; }
                // Abort has closed it: a Close after it waits out the close timeout under Mono
            }
            sc.Dispose();
        }
    }
}
