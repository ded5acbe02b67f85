/*
 * Runs the SMS service's background loop. A single instance keeps a list of ClientSms entries
 * loaded from the "Clients" LiteDB collection and drives them from three one-shot timers. On each
 * pass a timer first calls CheckConectionStrings to pull new database entries into Clients. It
 * then asks each client to send or receive, and restarts itself in a finally block.
 * AddConnectionString only writes to the database, so a new entry reaches Clients on the next
 * timer pass.
 */
using System;
using System.Threading;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using Calbevan.Tray.Service.WCF;
using Calbevan.Tray.Sms.DAL;
using Calbevan.Tray.Calbevan.Tray.Sms.Common;
using Calbevan.Tray.Sms.Common;

using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Classes;
using Calbevan.Loger;
using Calbevan.Tray.Common.Storage.Records;
using LiteDB;
using Calbevan.Common.Storage;
using Calbevan.Tray.Common.Storage;

namespace Calbevan.Tray.sms
{
    public class BackgroundWorkerEngine
    {
        #region Singleton
        private static readonly object LockObject = new object();
        private static BackgroundWorkerEngine localInstance;

        /// <summary>
        /// The lock makes concurrent first calls create just one instance. Because the constructor
        /// starts every timer, the first read of this property starts all background work.
        /// </summary>
        public static BackgroundWorkerEngine GetInstance
        {
            get
            {
                lock (LockObject)
                {
                    if (localInstance == null)
                    {
                        localInstance = new BackgroundWorkerEngine();
                    }

                    return localInstance;
                }
            }
        }
        #endregion

        public LiteDbList<ClientSms> ClientsDb;

        public System.Timers.Timer TimerSend { get; private set; }
        public System.Timers.Timer TimerSendOldMessage { get; private set; }
        public System.Timers.Timer TimerResive { get; private set; }

        public List<ClientSms> Clients { get; private set; }

        #region Constants

        private readonly string section = "BackgroundWorkerEngine";

        #endregion


        private BackgroundWorkerEngine()
        {
            ClientsDb = new LiteDbList<ClientSms>(CalbevanTrayPaths.Instance.DbCommunication, "Clients");
            Clients = new List<ClientSms>();
            // With AutoReset false, each timer fires once and is restarted at the end of its
            // handler. Passes of one timer therefore never overlap, and the next pass begins 5000
            // ms after the previous one ends.
            TimerSend = new System.Timers.Timer(5000) { AutoReset = false };
            TimerSend.Elapsed += TimerSend_Elapsed;
            TimerSend.Start();

            TimerResive = new System.Timers.Timer(5000) { AutoReset = false };
            TimerResive.Elapsed += TimerResive_Elapsed;
            TimerResive.Start();

            // 3 * 60 * 60 * 1000 = 10,800,000 ms, which is one pass every three hours.
            TimerSendOldMessage = new System.Timers.Timer(3 * 60 * 60 * 1000) { AutoReset = false };
            TimerSendOldMessage.Elapsed += TimerSendOldMessage_Elapsed;
            TimerSendOldMessage.Start();
        }

        private void TimerSendOldMessage_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                CheckConectionStrings();
                foreach (var clientSms in Clients)
                {
                }
            }
            finally
            {
                TimerSendOldMessage.Start();
            }
        }

        private void TimerSend_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                CheckConectionStrings();
                // Iterating a copy keeps the loop valid if CheckConectionStrings, running on
                // another timer's thread, adds to Clients in the meantime. LoadSettings runs
                // before CheckForSend for every client on every pass.
                foreach (var clientSms in new List<ClientSms>(Clients))
                {
                    clientSms.LoadSettings();
                    clientSms.CheckForSend();
                }
            }
            finally
            {
                TimerSend.Start();
            }
        }

        private void TimerResive_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                CheckConectionStrings();
                foreach (var clientSms in new List<ClientSms>(Clients))
                {
                    clientSms.CheckForResive();
                    
                }
            }
            finally
            {
                TimerResive.Start();
            }
        }

        private void CheckConectionStrings()
        {
            // List.Contains uses ClientSms.Equals, which compares ID, so a stored entry already in
            // the list is skipped. This class only ever adds to Clients and never removes from it.
            lock (Clients)
            {
                foreach (var item in ClientsDb.Collection.FindAll())
                {
                    if (!Clients.Contains(item))
                    {
                        Clients.Add(item);
                    }
                }
            }
        }

        public void AddConnectionString(string connectionString)
        {
            lock (ClientsDb)
            {
                // Constructing the ClientSms creates its database assistant and host client and
                // fills ID before the entry is stored.
                ClientsDb.UpsetItem(new ClientSms(connectionString));
            }
        }
    }
}
