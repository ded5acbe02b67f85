/*
 * Runs the service with one accounting database address already registered for its SMS worker. The
 * facts check that the worker reaches that address on each tick, that InitCommunication reaches a
 * new one, and that a message can be read from a pty modem's inbox and then removed.
 * DatabaseAddress listens on a free loopback port and releases a semaphore once for each client
 * whose first byte is 0x12. SmsWorkerService writes its record into the communication database
 * through the ServiceProcess callback and deletes it after stopping the service.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Calbevan.Feature.Communication.Gsm.Tests;
using Calbevan.Tests;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.CalbevanTrayService;
using Calbevan.Tray.Service.Tests;
using Calbevan.Tray.Sms.Common;
using LiteDB;
using Xunit;

namespace Calbevan.Tray.Sms.Tests
{
    /// <summary> Where a connection string points the accounting database: a listener on a free port of 127.0.0.1 that counts
    /// the clients opening a SQL Server session (their first packet is a TDS PRELOGIN, type 0x12) and closes them, as
    /// there is no SQL Server here </summary>
    public sealed class DatabaseAddress : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, and ConnectionString reads the chosen port back
        /// from LocalEndpoint once Start has run.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public SemaphoreSlim Sessions { get; } = new SemaphoreSlim(0);

        public DatabaseAddress()
        {
            listener.Start();
            // A background thread does not keep the test process alive; once Stop makes
            // AcceptTcpClient throw, the empty catch ends the thread.
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (var client = listener.AcceptTcpClient())
                        {
                            // ReadByte waits up to 10 seconds for the first byte and returns -1 if
                            // the client closes first, and that case is not counted.
                            client.ReceiveTimeout = 10000;
                            // Each counted connection releases the semaphore once, so each Wait
                            // takes one connection, and two Waits in a row need two connections.
                            if (client.GetStream().ReadByte() == 0x12)
                                Sessions.Release();
                        }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public string ConnectionString =>
            $"Data Source=127.0.0.1,{((IPEndPoint)listener.LocalEndpoint).Port};Initial Catalog=Calbevan;User ID=sa;Password=sa;Connect Timeout=10";

        public void Dispose() => listener.Stop();
    }

    /// <summary> The service under mono-service with one accounting database registered with its SMS worker, as
    /// InitCommunication leaves it where the database answers (the record ClientSms in Communication.db) </summary>
    public sealed class SmsWorkerService : IDisposable
    {
        public DatabaseAddress Registered { get; } = new DatabaseAddress();
        public ServiceProcess Service { get; }
        private readonly string id = "test-" + Guid.NewGuid().ToString("N");

        public SmsWorkerService()
        {
            // Upsert keyed by this run's id replaces a record that already has the id instead of
            // adding a second one.
            Service = new ServiceProcess(() =>
                Clients(clients => clients.Upsert(new BsonDocument { ["_id"] = id, ["ConnectionString"] = Registered.ConnectionString })));
        }

        private static void Clients(Action<ILiteCollection<BsonDocument>> action)
        {
            // Opened in LiteDB's shared mode so other processes can also have the file open.
            using (var db = new LiteDatabase(new ConnectionString { Filename = CalbevanTrayPaths.Instance.DbCommunication, Connection = ConnectionType.Shared }))
                action(db.GetCollection("SettingClients"));
        }

        public void Dispose()
        {
            // Stops the service, then deletes the record, and disposes the listener last.
            Service.Stop();
            Clients(clients => clients.Delete(id));
            Service.Dispose();
            Registered.Dispose();
        }
    }

    [CollectionDefinition("SmsWorker")]
    public class SmsWorkerCollection : ICollectionFixture<SmsWorkerService> { }

    /// <summary> The SMS worker the service starts (BackgroundWorkerEngine, one ClientSms per accounting database) </summary>
    [Collection("SmsWorker")]
    public class SmsWorkerTests
    {
        private readonly SmsWorkerService worker;
        public SmsWorkerTests(SmsWorkerService worker) { this.worker = worker; }

        private FeatureCommunicationClientClient Communication(Callbacks callbacks) =>
            new FeatureCommunicationClientClient(new InstanceContext(callbacks), ServiceProcess.Binding, worker.Service.Address("NetCommunication"));

        [Fact]
        public void InitCommunication_RegistersTheDatabaseWithTheSmsWorker_WhichAsksTheDatabaseForIt()
        {
            using (var database = new DatabaseAddress())
            {
                // The listener closes every connection, so InitCommunication fails with a
                // SqlException, and the stack trace shows it was raised in AddConnectionString.
                var refused = Assert.Throws<FaultException<ExceptionDetail>>(() => Communication(new Callbacks()).InitCommunication(database.ConnectionString));
                Assert.Equal("System.Data.SqlClient.SqlException", refused.Detail.Type);
                Assert.Contains("Calbevan.Tray.sms.BackgroundWorkerEngine.AddConnectionString", refused.Detail.StackTrace);
                // Wait(0) returns at once; it passes only if a PRELOGIN connection had been
                // counted by the time the fault came back.
                Assert.True(database.Sessions.Wait(0));
            }
        }

        [Fact]
        public void SmsWorker_TicksOverTheRegisteredDatabases_AndTheServiceGoesOn()
        {
            // Each Wait takes one counted session, so the second one needs another connection,
            // which the worker's next tick makes.
            Assert.True(worker.Registered.Sessions.Wait(TimeSpan.FromSeconds(30)));
            Assert.True(worker.Registered.Sessions.Wait(TimeSpan.FromSeconds(30))); // and again, at the next tick
            Assert.True(new FeatureGeneralClientClient(ServiceProcess.Binding, worker.Service.Address("General")).IsGeneralServiceReady());
        }

        [Fact]
        public void ReceiveTick_ReadsTheModemsInboxThroughTheFeature_AndRemovesWhatItRead()
        {
            using (FeatureHostProcess.Lock("Communication.Gsm"))
            using (var modem = new ModemOnPty())
            {
                // The modem's port name gets its unique ID before the connect, as in the service
                // tests.
                var uniqueID = new FeatureGeneralClientClient(ServiceProcess.Binding, worker.Service.Address("General")).GetDeviceUniqueID(modem.PortName, true);
                var callbacks = new Callbacks();
                var communication = Communication(callbacks);
                communication.ConnectToCommunication(new CommunicationSettings(
                    $"{{\"ServiceLocation\":\"127.0.0.1\",\"DeviceID\":\"{modem.PortName}\",\"DeviceType\":\"GSM\",\"DeviceModel\":\"Gsm\",\"BaudRate\":\"BaudRate_9600\"}}"));
                Assert.NotNull(callbacks.WaitFor("OnCommunicationConnect"));
                // Polls readiness for up to 20 seconds; unlike the service test, nothing asserts
                // it afterwards, so the later calls run anyway.
                for (var watch = System.Diagnostics.Stopwatch.StartNew(); !communication.IsCommunicationReady(uniqueID) && watch.Elapsed.TotalSeconds < 20; )
                    Thread.Sleep(200);

                modem.Receive("+989121234567", "سلام، موجودی");
                // Exactly one message is expected back for the arguments -1 and 10000.
                var message = Assert.Single(communication.ReadMessageFromMemory(uniqueID, -1, 10000));
                // its memory number is its place in the inbox, which RemoveMessageFromMemory takes
                Assert.Equal((0, "+989121234567", "سلام، موجودی"), (message.MemoryNumber, message.PhoneNumber, message.Message));
                Assert.Equal("1403/01/01", CommonFunc.MiladiToShamsi(message.Timestamp)); // the modem's 24/03/20: the day ClientSms files it under

                // Removes the message by the memory number just read, and after that the modem's
                // inbox must be empty.
                Assert.True(communication.RemoveMessageFromMemory(uniqueID, message.MemoryNumber, 10000));
                Assert.Empty(modem.Inbox);
            }
        }
    }
}
