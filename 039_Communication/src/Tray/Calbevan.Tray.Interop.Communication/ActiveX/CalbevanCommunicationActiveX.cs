/*
 * Exposes one COM object that reaches remote communication services over WCF duplex channels,
 * keeping one client channel per service host, and turns the services' callbacks into COM events.
 * Init must run first: it stores the connection string, reads the configured communications from
 * the database, maps each device's UniqueID to its service host and opens a channel per host. The
 * access and messaging methods then resolve a ServiceLocation and DeviceID pair to a UniqueID,
 * find the host through that map and call the service on the cached channel, which is rebuilt when
 * it is missing, Faulted or Closed. Every channel is created with this object as its callback
 * instance, so replies from all hosts arrive through the explicit callback methods, which raise
 * the matching COM events. A timer takes a snapshot of the channel table once a minute, and Close
 * or Dispose aborts every channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Tray.Common;
using System.ServiceModel;
using Calbevan.Tray.Interop.Base;
using Calbevan.Loger;
using System.ServiceModel.Channels;
using CalbevanTrayService = Calbevan.Tray.Common.CalbevanTrayService;
using System.Threading;
using System.Timers;
using System.Runtime.InteropServices;
using MethodInfo = Calbevan.Feature.Base.ActivX.MethodInfo;
using ParameterInfo = Calbevan.Feature.Base.ActivX.ParameterInfo;
using ParameterInfoCollection = Calbevan.Feature.Base.ActivX.ParameterInfoCollection;
using Tools = Calbevan.Tray.Common.Classes.Tools;
using System.Collections.Concurrent;
using Calbevan.Tray.Common.Storage.Records;
using Calbevan.Tray.Common.Storage;

namespace Calbevan.Tray.Interop.Communication.ActiveX
{
    /// <summary>
    /// AutoDual exposes the public members through a class interface for early- and late-bound COM
    /// callers, and ComSourceInterfaces ties the public events to the dispinterface declared below,
    /// whose DispIds COM sinks use to receive them.
    /// </summary>
    [
    Guid("9E8C63EF-4837-4499-932E-B392CFF7510C"),
    ClassInterface(ClassInterfaceType.AutoDual),
    ComVisible(true),
    ComSourceInterfaces(typeof(IFeatureCommunicationClientCallback))
    ]
    public class CalbevanCommunicationActiveX : CalbevanTrayService.IFeatureCommunicationClientCallback, IDisposable
    {

        #region Properities
        /// <summary>
        /// Read from the settings once, when the object is built, and formatted into the HTTP
        /// endpoint address in GetClient.
        /// </summary>
        public Object ServicePort { get; private set; } = Settings.Instance.Service.PortHttp;
        /// <summary>
        /// Read once at construction and formatted into the net.tcp endpoint address, which is the
        /// address used by every channel opened through AddConnectionStringToService.
        /// </summary>
        public Object ServicePortTcp { get; private set; } = Settings.Instance.Service.PortTcp;
        #endregion

        #region Fields
        private readonly string section = "CalbevanCommunicationActiveX";
        #endregion

        #region Events
        [DispId(1)]
        public event OnTest OnTest;
        [DispId(2)]
        public event OnGetMethods OnGetMethods;
        [DispId(3)]
        public event OnException OnException;
        #endregion

        /// <summary>
        /// Set by Init and read by AddConnectionStringToService, which refuses to build any channel
        /// while it is still null.
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// Built on the first Init only and reused by later calls; its GetCommunications supplies
        /// the ServiceLocation and DeviceID pairs that Init connects.
        /// </summary>
        CalbevanDbAssistant ClientCalbevan;

        public System.Timers.Timer CheckClientCommunicationTimer { get; private set; }

        #region Private Method

        /// <summary>
        /// A multi-line, numbered tail appended to the user-facing message thrown when a call hits
        /// an ObjectDisposedException.
        /// </summary>
        string messageErrorStructure = ", لطفا برای رفع مشکل موارد زیر را بررسی نمایید:\n" +
            "\t1-ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید.\n" +
            "\t2-نرم افزار را بسته و مجدد اجرا نمایید\n" +
            "\t3-در صورت عدم موفقیت با پشتیبانی تماس حاصل نمایید";

        private bool exit;


        /// <summary>
        /// Channel cache keyed by service host with case-insensitive keys, so locations that differ
        /// only in letter case share one channel.
        /// </summary>
        Dictionary<string, CalbevanTrayService.FeatureCommunicationClientClient> _calbevanServicesByIP = new Dictionary<string, CalbevanTrayService.FeatureCommunicationClientClient>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a device's UniqueID to the host that serves it; filled by Init and RefreshSettings
        /// and read by every per-device call.
        /// </summary>
        Dictionary<Guid, string> _calbevanServiceIPByUniqueID = new Dictionary<Guid, string>();

        /// <summary>
        /// Returns the cached channel for a host unless it is absent, Faulted or Closed; in those
        /// cases it builds, stores and initializes a new one. A channel in any other state, such as
        /// Opening, is returned as it is.
        /// </summary>
        private CalbevanTrayService.FeatureCommunicationClientClient calbevanServicesByIP(string index)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "calbevanServicesByIP()", "start", index);
            if (!_calbevanServicesByIP.ContainsKey(index) || _calbevanServicesByIP[index].State == CommunicationState.Faulted || _calbevanServicesByIP[index].State == CommunicationState.Closed)
                return AddConnectionStringToService(index);
            return _calbevanServicesByIP[index];
        }

        private CalbevanTrayService.FeatureCommunicationClientClient calbevanServicesByUniqueID(Guid index)
        {
            // The Dictionary indexer throws KeyNotFoundException for a UniqueID that neither Init
            // nor RefreshSettings has registered.
            return calbevanServicesByIP(_calbevanServiceIPByUniqueID[index]);
        }

        #endregion
        public CalbevanCommunicationActiveX()
        {
            // The interval is 60000 ms, so the first check runs one minute after construction.
            CheckClientCommunicationTimer = new System.Timers.Timer(60000);
            CheckClientCommunicationTimer.Elapsed += new ElapsedEventHandler(CheckClientCommunicationTimer_Elapsed);
            // Enabled starts the timer at once; with AutoReset false it elapses a single time per
            // Start, and the handler restarts it itself.
            CheckClientCommunicationTimer.Enabled = true;
            CheckClientCommunicationTimer.AutoReset = false;//رفتار تکرار را صفر کن - دو بار اجرا نشه
        }

        /// <summary>
        /// Restarts the one-shot timer in finally, so checks keep running whatever happens: after a
        /// clean pass the next one comes in 60 s, and after a logged failure it comes in 2 s.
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
            }
            finally
            {
                CheckClientCommunicationTimer.Start();
            }
        }

        private void CheckClientCommunications()
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "CheckClientCommunications", "Start");
            // The copy is made under the same lock that calbevanServicesByIPAdd takes, so
            // iteration runs over a consistent snapshot while other threads can still add or
            // replace channels.
            Dictionary<string, CalbevanTrayService.FeatureCommunicationClientClient> calbevanServicesByIP = new Dictionary<string, CalbevanTrayService.FeatureCommunicationClientClient>(StringComparer.OrdinalIgnoreCase);
            lock (_calbevanServicesByIP)
                calbevanServicesByIP = new Dictionary<string, CalbevanTrayService.FeatureCommunicationClientClient>(_calbevanServicesByIP, StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, CalbevanTrayService.FeatureCommunicationClientClient> item in calbevanServicesByIP)
            {
            }
            Log.Instance.WriteNew(LogMesssageType.Debug, "CheckClientCommunications", "Done");
        }

        #region System methods

        [DispId(3000)]
        public void Init(string connectionString)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "Init()", "start");
            this.ConnectionString = connectionString;
            try
            {

                if (ClientCalbevan == null)
                    ClientCalbevan = new CalbevanDbAssistant(connectionString);
                // Each record has its own try, so a record that fails the device lookup or the
                // connection is logged and the loop moves on to the next one.
                foreach (var item in ClientCalbevan.GetCommunications())
                {
                    try
                    {
                        var iDRecord = NetworkDataStorage.Instance.GetRecordDeviceID(item.ServiceLocation, item.DeviceID);
                        calbevanServiceIPByUniqueIDAdd(iDRecord.UniqueID, item.ServiceLocation);
                        // calbevanServicesByIP may itself rebuild a Faulted or Closed channel
                        // before its State is read; a channel that is still not Opened then goes
                        // to AddConnectionStringToService, which closes and replaces it.
                        if ((!_calbevanServicesByIP.ContainsKey(item.ServiceLocation) || calbevanServicesByIP(item.ServiceLocation).State != CommunicationState.Opened))
                        {
                            AddConnectionStringToService(item.ServiceLocation);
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

        [DispId(3001)]
        public void Close()
        {
            Dispose();
        }

        #endregion

        #region Access methods

        [DispId(3002)]
        public void Test(string ServiceLocation, string DeviceID, string Argument)
        {
            try
            {
                var iDRecord = Tools.Device.GetUniqueID(ServiceLocation, DeviceID);
                calbevanServicesByUniqueID(iDRecord.UniqueID).CommunicationTest(iDRecord.UniqueID, Argument);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex, DeviceID, String.Join(",", _calbevanServiceIPByUniqueID.Keys));
            }
        }

        [DispId(3003)]
        public void GetMethods(string ServiceLocation, string DeviceID)
        {
            var iDRecord = Tools.Device.GetUniqueID(ServiceLocation, DeviceID);
            if(iDRecord == null)
            {
                throw new Exception("Cant get RecordDeviceID from service!");
            }
            calbevanServicesByUniqueID(iDRecord.UniqueID).CommunicationGetMethods(iDRecord.UniqueID);
        }

        [DispId(3004)]
        public void RefreshSettings(string Parameter)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "RefreshSettings", Parameter);
            if(Parameter.Equals("I Want Exception",
                StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception("Inam Exception");
            }
            // a device given by its settings, as Init takes it from the database: its service connects it
            var settings = new CommunicationSettings(Parameter);
            // Registering the UniqueID first lets the later per-device calls find this host.
            calbevanServiceIPByUniqueIDAdd(Tools.Device.GetUniqueID(settings.ServiceLocation, settings.DeviceID).UniqueID, settings.ServiceLocation);
            try
            {
                // If InitCommunication fails with a FaultException, the channel stored just before
                // it is still in the cache. The next lookup returns it unless it is Faulted or
                // Closed, and in that case a fresh channel is built. Other exception types leave
                // the method.
                calbevanServicesByIP(settings.ServiceLocation);
            }
            catch (FaultException ex)
            {
                // the service's InitCommunication registers the database with its SMS worker: one that doesn't answer is logged, the connection stays
                Log.Instance.WriteNew(ex);
            }
            calbevanServicesByIP(settings.ServiceLocation).ConnectToCommunication(settings);
            Log.Instance.WriteNew(LogMesssageType.Debug, "RefreshSettings", "Done");
        }

        #endregion

        #region Clinet External Messages

        [DispId(2001)]
        public string SendMessage(string ServiceLocation, string DeviceID, string phone, string message)
        {
            var iDRecord = Tools.Device.GetUniqueID(ServiceLocation, DeviceID);
            return calbevanServicesByUniqueID(iDRecord.UniqueID).SendMessage(iDRecord.UniqueID, phone, message);
        }

        [DispId(2002)]
        public string SendMultiMediaMessage(string ServiceLocation, string DeviceID, string phone, string message)
        {
            var iDRecord = Tools.Device.GetUniqueID(ServiceLocation, DeviceID);
            return calbevanServicesByUniqueID(iDRecord.UniqueID).SendMultiMediaMessage(iDRecord.UniqueID, phone, message);
        }

        [DispId(2004)]
        public string SendUSSD(string ServiceLocation, string DeviceID, string message, int timeout)
        {
            try
            {
                var iDRecord = Tools.Device.GetUniqueID(ServiceLocation, DeviceID);
                return calbevanServicesByUniqueID(iDRecord.UniqueID).SendUSSD(iDRecord.UniqueID, message, timeout);
            }
            catch (TimeoutException timeProblem)
            {
                Log.Instance.WriteNew(timeProblem);
                // Abort leaves the channel Closed, so the next lookup for this host builds a new
                // one instead of reusing the broken one.
                calbevanServicesByIP(ServiceLocation)?.Abort();
                // Replaces the WCF exception with a user-facing message that names the host; the
                // original exception is only in the log.
                throw new Exception("سرویس برروی آدرس " + ServiceLocation + " در دسترس نمی باشد" +
                    " , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (System.ServiceModel.FaultException unknownFault)
            {
                Log.Instance.WriteNew(unknownFault);
                throw unknownFault;
            }
            catch (CommunicationException commProblem)
            {
                Log.Instance.WriteNew(commProblem);
                calbevanServicesByIP(ServiceLocation)?.Abort();
                throw new Exception("ارتباط با سرویس " + ServiceLocation + " با خطا مواجه شد" +
                    " , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (ObjectDisposedException ex)
            {
                // The channel is not aborted here; the message gets the messageErrorStructure tail
                // instead.
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + ServiceLocation + " با خطا مواجه شد " +
                    " !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        [DispId(2005)]
        public bool IsDeviceReady(string ServiceLocation, string DeviceID)
        {

            try
            {
                var idRecord = Tools.Device.GetUniqueID(ServiceLocation, DeviceID);
                return calbevanServicesByUniqueID(idRecord.UniqueID).IsCommunicationReady(idRecord.UniqueID);
            }
            catch (TimeoutException timeProblem)
            {
                Log.Instance.WriteNew(timeProblem);
                calbevanServicesByIP(ServiceLocation)?.Abort();
                throw new Exception("سرویس برروی آدرس " + ServiceLocation + " در دسترس نمی باشد" +
                    " , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (System.ServiceModel.FaultException unknownFault)
            {
                Log.Instance.WriteNew(unknownFault);
                throw unknownFault;
            }
            catch (CommunicationException commProblem)
            {
                Log.Instance.WriteNew(commProblem);
                calbevanServicesByIP(ServiceLocation)?.Abort();
                throw new Exception("ارتباط با سرویس " + ServiceLocation + " با خطا مواجه شد" +
                    " , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");

            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + ServiceLocation + " با خطا مواجه شد " +
                    " !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }

        }

        [DispId(2006)]
        public DataCommunicationInfoItem GetCommunicationInfo(string ServiceLocation, string DeviceID, params string[] arguments)
        {
            try
            {
                var idRecord = Tools.Device.GetUniqueID(ServiceLocation, DeviceID);
                return calbevanServicesByUniqueID(idRecord.UniqueID).GetCommunicationInfo(idRecord.UniqueID, arguments);
            }
            catch (TimeoutException timeProblem)
            {
                Log.Instance.WriteNew(timeProblem);
                calbevanServicesByIP(ServiceLocation)?.Abort();
                throw new Exception("سرویس برروی آدرس " + ServiceLocation + " در دسترس نمی باشد" +
                    " , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (System.ServiceModel.FaultException unknownFault)
            {
                Log.Instance.WriteNew(unknownFault);
                throw unknownFault;
            }
            catch (CommunicationException commProblem)
            {
                Log.Instance.WriteNew(commProblem);
                calbevanServicesByIP(ServiceLocation)?.Abort();
                throw new Exception("ارتباط با سرویس " + ServiceLocation + " با خطا مواجه شد" +
                    " , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + ServiceLocation + " با خطا مواجه شد " +
                    " !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        #endregion

        #region Execut Feature External Messages
        /// <summary>
        /// Calls a service method by name with string arguments. It has no DispId attribute, and
        /// unlike its siblings its final catch logs the DeviceID and the registered UniqueIDs and
        /// returns null instead of throwing.
        /// </summary>
        public object[] DynamicalMethod(string ServiceLocation, string DeviceID, string Method, params string[] arguments)
        {
            try
            {
                var idRecord = Tools.Device.GetUniqueID(ServiceLocation, DeviceID);
                return calbevanServicesByUniqueID(idRecord.UniqueID).DynamicalMethod(idRecord.UniqueID, Method, arguments);
            }
            catch (TimeoutException timeProblem)
            {
                Log.Instance.WriteNew(timeProblem);
                calbevanServicesByIP(ServiceLocation)?.Abort();
                throw new Exception("سرویس برروی آدرس " + ServiceLocation + " در دسترس نمی باشد" +
                    " , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (System.ServiceModel.FaultException unknownFault)
            {
                Log.Instance.WriteNew(unknownFault);
                throw unknownFault;
            }
            catch (CommunicationException commProblem)
            {
                Log.Instance.WriteNew(commProblem);
                calbevanServicesByIP(ServiceLocation)?.Abort();
                throw new Exception("ارتباط با سرویس " + ServiceLocation + " با خطا مواجه شد" +
                    " , لطفا ارتباط شبکه خود با سرویس و فعال بودن سرویس در سرور را چک نمایید !");
            }
            catch (ObjectDisposedException ex)
            {
                Log.Instance.WriteNew(ex);
                throw new Exception("ارتباط با سرویس " + ServiceLocation + " با خطا مواجه شد " +
                    " !" + messageErrorStructure);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex, DeviceID, String.Join(",", _calbevanServiceIPByUniqueID.Keys));
                return null;
            }
        }

        #endregion

        #region Callbacks

        [DispId(1001)]
        public event OnGetMessage OnGetMessage;
        /// <summary>
        /// The callback handlers are explicit interface implementations invoked by WCF. Each one
        /// unpacks RecordDeviceID into ServiceLocation and DeviceID and raises the COM event; the
        /// null-conditional invoke makes it a no-op when nothing is subscribed.
        /// </summary>
        void CalbevanTrayService.IFeatureCommunicationClientCallback.OnGetDelivery(RecordDeviceID device, string Phone, int ReferenceNumber, DateTime TimeStamp, bool Status)
        {
            OnGetDelivery?.Invoke(device.ServiceLocation, device.DeviceID, Phone, ReferenceNumber, TimeStamp, Status);
        }

        [DispId(1002)]
        public event OnGetDelivery OnGetDelivery;
        void CalbevanTrayService.IFeatureCommunicationClientCallback.OnGetMessage(RecordDeviceID device, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts)
        {
            OnGetMessage?.Invoke(device.ServiceLocation, device.DeviceID, Phone, ReferenceNumber, SequenceNumber, TextMessage, TimeStamp, TotalParts);
        }

        [DispId(1003)]
        public event OnGetUSSDResponse OnGetUSSDResponse;
        void CalbevanTrayService.IFeatureCommunicationClientCallback.OnGetUSSDResponse(RecordDeviceID device, string Message, string Status)
        {
            OnGetUSSDResponse?.Invoke(device.ServiceLocation, device.DeviceID, Message, Status);
        }

        [DispId(1004)]
        public event OnDeviceConnect OnDeviceConnect;
        void CalbevanTrayService.IFeatureCommunicationClientCallback.OnCommunicationConnect(RecordDeviceID device)
        {
            OnDeviceConnect?.Invoke(device.ServiceLocation, device.DeviceID);
        }

        [DispId(1005)]
        public event OnDeviceDisconnect OnDeviceDisconnect;
        void CalbevanTrayService.IFeatureCommunicationClientCallback.OnCommunicationDisconnect(RecordDeviceID device)
        {
            OnDeviceDisconnect?.Invoke(device.ServiceLocation, device.DeviceID);
        }

        /// <summary>
        /// Forwards the service's test reply as it is; this is the only place that raises OnTest.
        /// </summary>
        void CalbevanTrayService.IFeatureCommunicationClientCallback.OnCommunicationTest(string Argument)
        {
            OnTest?.Invoke(Argument);
        }

        /// <summary>
        /// Copies each service-side method description into the COM-visible ActivX types, carrying
        /// over attributes, calling convention, name, declaring, reflected and return types, and
        /// each parameter's name and type. It then raises OnGetMethods once with the whole
        /// collection, so an empty array still raises it with an empty collection.
        /// </summary>
        void CalbevanTrayService.IFeatureCommunicationClientCallback.OnCommunicationGetMethods(Feature.Base.MethodInfo[] Methods)
        {
            var methodInfoLocal = new Feature.Base.ActivX.MethodInfoCollection(new List<Feature.Base.ActivX.MethodInfo>());

            foreach (Feature.Base.MethodInfo item in Methods)
            {
                var newMethodInfo = new Feature.Base.ActivX.MethodInfo();
                newMethodInfo.Attributes = item.Attributes;
                newMethodInfo.CallingConvention = item.CallingConvention;
                newMethodInfo.Name = item.Name;
                newMethodInfo.DeclaringType = item.DeclaringType;
                newMethodInfo.ReflectedType = item.ReflectedType;
                newMethodInfo.ReturnType = item.ReturnType;
                newMethodInfo.Parameters = new ParameterInfoCollection(new List<ParameterInfo>());
                foreach (var p in item.Parameters)
                {
                    newMethodInfo.Parameters.Add(new Feature.Base.ActivX.ParameterInfo()
                    {
                        Name = p.Name,
                        ParameterType = p.ParameterType
                    });
                }
                methodInfoLocal.Add(newMethodInfo);
            }
            OnGetMethods?.Invoke(methodInfoLocal);
        }

        /// <summary>
        /// Forwards the service's exception text to OnException as a string.
        /// </summary>
        void CalbevanTrayService.IFeatureCommunicationClientCallback.OnCommunicationException(string exception)
        {
            OnException?.Invoke(exception);
        }

        #endregion

        #region Calbevan Calbles 

        /// <summary>
        /// Precondition: Init has set ConnectionString. An existing Opened channel is returned
        /// unless reConnectIfExist is set; any other existing channel is closed, and a failure of
        /// that Close is logged and ignored. The new channel is stored before InitCommunication
        /// runs, so a failing InitCommunication leaves it in the cache while the exception is
        /// logged and rethrown.
        /// </summary>
        private CalbevanTrayService.FeatureCommunicationClientClient AddConnectionStringToService(string serviceLocation , bool reConnectIfExist = false)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "AddConnectionStringToService()", "start", serviceLocation, reConnectIfExist);
                if (ConnectionString == null)
                    throw new Exception("ConnectionString is null");
                CalbevanTrayService.FeatureCommunicationClientClient calbevanCommunication = null;
                if (_calbevanServicesByIP.ContainsKey(serviceLocation))
                {
                    try
                    {
                        if (reConnectIfExist)
                        {
                            _calbevanServicesByIP[serviceLocation].Close();
                        }
                        else
                        {
                            if (_calbevanServicesByIP[serviceLocation].State == CommunicationState.Opened)
                                return _calbevanServicesByIP[serviceLocation];
                            _calbevanServicesByIP[serviceLocation].Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }
                }
                calbevanCommunication = GetClient(serviceLocation, CommunicationType.TCP);
                calbevanServicesByIPAdd(serviceLocation, calbevanCommunication);
                Log.Instance.WriteNew(LogMesssageType.Debug, "AddConnectionStringToService()", "Call InitCommunication", "start");
                // Sends the stored connection string to the service over the new channel; this is
                // the first service call made on it.
                calbevanCommunication.InitCommunication(ConnectionString);
                Log.Instance.WriteNew(LogMesssageType.Debug, "AddConnectionStringToService()", "Call InitCommunication", "Done");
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
        /// Every channel gets an InstanceContext on this object, which routes its duplex callbacks
        /// to the explicit handlers above. Both bindings use 21 min 59 s send and receive timeouts
        /// and 59 s open and close timeouts. The TCP binding caps buffer pool size at 5242880 bytes
        /// (5 MiB) and buffers and messages at 655360 bytes (640 KiB).
        /// </summary>
        private CalbevanTrayService.FeatureCommunicationClientClient GetClient(string serviceLocation, CommunicationType cType)
        {
            CalbevanTrayService.FeatureCommunicationClientClient calbevanCommunication = null;
            switch (cType)
            {
                case CommunicationType.TCP:
                    calbevanCommunication = new CalbevanTrayService.FeatureCommunicationClientClient(
                    new InstanceContext(this)
                    , new NetTcpBinding()
                    {
                        SendTimeout = new TimeSpan(0, 21, 59),
                        ReceiveTimeout = new TimeSpan(0, 21, 59),
                        CloseTimeout = new TimeSpan(0, 0, 59),
                        OpenTimeout = new TimeSpan(0, 0, 59),

                        TransactionFlow = true,
                        TransferMode = TransferMode.Buffered,
                        TransactionProtocol = TransactionProtocol.OleTransactions,
                        HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                        MaxBufferPoolSize = 5242880,
                        MaxBufferSize = 655360,
                        MaxReceivedMessageSize = 655360,
                        MaxConnections = 250,
                        ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
                        {
                            MaxDepth = 32,
                            MaxStringContentLength = 8192,
                            MaxArrayLength = 16384,
                            MaxBytesPerRead = 4096,
                            MaxNameTableCharCount = 16384
                        },
                        Security = new NetTcpSecurity()
                        {
                            Mode = SecurityMode.None
                        }
                    }
                    , new EndpointAddress(string.Format("net.tcp://{0}:{1}/NetCommunication", serviceLocation, ServicePortTcp))
                );
                    break;
                case CommunicationType.HTTP:
                    calbevanCommunication = new CalbevanTrayService.FeatureCommunicationClientClient(
                   new InstanceContext(this)
                   , new WSDualHttpBinding(WSDualHttpSecurityMode.None)
                   {
                       SendTimeout = new TimeSpan(0, 21, 59),
                       ReceiveTimeout = new TimeSpan(0, 21, 59),
                       CloseTimeout = new TimeSpan(0, 0, 59),
                       OpenTimeout = new TimeSpan(0, 0, 59),
                   }
                   , new EndpointAddress(string.Format("http://{0}:{1}/Communication", serviceLocation, ServicePort))
               );
                    break;
            }
            return calbevanCommunication;
        }

        #endregion

        #region Class methods

        /// <summary>
        /// Upsert: the last host registered for a UniqueID wins. A device registered first under
        /// one host and then under another sends all later calls to the second host.
        /// </summary>
        private void calbevanServiceIPByUniqueIDAdd(Guid UniqueID, string ServiceIP)
        {
            lock (_calbevanServiceIPByUniqueID)
            {
                if (_calbevanServiceIPByUniqueID.ContainsKey(UniqueID))
                {
                    _calbevanServiceIPByUniqueID[UniqueID] = ServiceIP;
                    return;
                }
                _calbevanServiceIPByUniqueID.Add(UniqueID, ServiceIP);
            }
        }

        /// <summary>
        /// Upsert under the dictionary's lock. Replacing an entry does not close the old channel
        /// here; AddConnectionStringToService closes it before calling this.
        /// </summary>
        private CalbevanTrayService.FeatureCommunicationClientClient calbevanServicesByIPAdd(string serviceLocation, CalbevanTrayService.FeatureCommunicationClientClient calbevanCommunication)
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "calbevanServicesByIPAdd()", "start", serviceLocation, calbevanCommunication);
            lock (_calbevanServicesByIP)
            {
                if (_calbevanServicesByIP.ContainsKey(serviceLocation))
                {
                    _calbevanServicesByIP[serviceLocation] = calbevanCommunication;
                }
                else
                {
                    _calbevanServicesByIP.Add(serviceLocation, calbevanCommunication);
                }
            }
            Log.Instance.WriteNew(LogMesssageType.Debug, "calbevanServicesByIPAdd()", "Done", serviceLocation, calbevanCommunication);
            return _calbevanServicesByIP[serviceLocation];
        }

        private void calbevanServicesByIPRemove(string serviceLocation)
        {
        }
        #endregion

        private void CalbevanCommunicationActiveX_Faulted(object sender, EventArgs e)
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Aborts every cached channel but leaves the entries in place. Aborted channels are
        /// Closed, so a later lookup would rebuild them.
        /// </summary>
        public void Dispose()
        {
            exit = true;
            foreach (var item in _calbevanServicesByIP)
            {
                item.Value.Abort();
                // Abort has closed it: a Close after it waits out the close timeout under Mono
            }
        }
        #endregion

    }

    /// <summary>
    /// The IDispatch source interface that COM clients implement to receive the events. Its members
    /// are matched to the class's events by DispId.
    /// </summary>
    [
    Guid("942E915C-D420-46A5-9F77-6FD4B2F9F061"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)
    ]
    public interface IFeatureCommunicationClientCallback
    {
        #region Events
        [DispId(1)]
        void OnTest(string TestParam);
        [DispId(2)]
        void OnGetMethods(Feature.Base.ActivX.MethodInfoCollection Methods);
        [DispId(3)]

        void OnException(Exception exception);
        #endregion

        [DispId(1001)]
        void OnGetMessage(string ServiceLocation, string DeviceID, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts);
        [DispId(1002)]
        void OnGetDelivery(string ServiceLocation, string DeviceID, string Phone, int ReferenceNumber, DateTime TimeStamp, bool Status);
        [DispId(1003)]
        void OnGetUSSDResponse(string ServiceLocation, string DeviceID, string Message, string Status);
        [DispId(1005)]
        void OnDeviceConnect(string ServiceLocation, string DeviceID);
        [DispId(1006)]
        void OnDeviceDisconnect(string ServiceLocation, string DeviceID);
    }

    /// <summary>
    /// Delegate types for the COM events declared in the class, one signature per event.
    /// </summary>
    public delegate void OnDeviceConnect(string ServiceLocation, string DeviceID);
    public delegate void OnDeviceDisconnect(string ServiceLocation, string DeviceID);
    public delegate void OnException(string exception);
    public delegate void OnGetDelivery(string ServiceLocation, string DeviceID, string Phone, int ReferenceNumber, DateTime TimeStamp, bool Status);
}
