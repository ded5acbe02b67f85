/*
 * Windows service class for Calbevan.Service. OnStart brings up the feature provider, then the
 * tray host provider, then the background SMS engine, whose singleton getter starts its timers. A
 * start failure stops the feature provider and rethrows as StartServiceException. OnStop stops the
 * two providers in the same order and only logs errors instead of rethrowing them.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using Calbevan.Tray.Service;
using System.Diagnostics;
using System.Timers;
using Calbevan.Loger;
using Calbevan.Tray.Service.Provider.TrayHost;
using Calbevan.Tray.Service.Provider.Features;
using Calbevan.Tray.sms;

namespace Calbevan.Tray.Service
{
    public class ServiceMain : ServiceBase
    {
        private string mutex_id = "{98B9AECD-7662-4327-AFF4-A81ACFE1B041}";
        private readonly string section = "App";
        private FeatureProvider FeatureProvider;
        private TrayHostProvider TrayHostProvider;
        public ServiceMain()
        {

            InitializeComponent();
        }

        /// <summary>
        /// Runs the start sequence directly, with no arguments, outside the service control
        /// manager.
        /// </summary>
        public void Start()
        {
            OnStart(null);
        }
        /// <summary>
        /// Stops the service when used as a timer's Elapsed handler.
        /// </summary>
        protected void ServiceMain_Elapsed(object sender, ElapsedEventArgs e)
        {
            Stop();
        }

        protected override void OnStart(string[] args)
        {

            Log.Instance.WriteNew(LogMesssageType.Debug, "OnStart()", "Start");

            try
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "OnStart()", "run StartServiceProvider()");
                StartServiceProvider();
                Log.Instance.WriteNew(LogMesssageType.Debug, "OnStart()", "run StartTrayHostProvider()");
                StartTrayHostProvider();
                // Only the getter's side effect matters here: the first read creates the engine
                // and starts its send and receive timers.
                var instance = BackgroundWorkerEngine.GetInstance;
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
                // Stops the provider that was started first, before the failure is rethrown to the
                // service control manager.
                StoptServiceProvider();
                throw new StartServiceException("Can Not Start Service!", e);
            }


            Log.Instance.WriteNew(LogMesssageType.Debug, "OnStart()", "End");

        }

        private void StartTrayHostProvider()
        {
            this.TrayHostProvider = TrayHostProvider.GetInstance;
        }
        private void StopTrayHostProvider()
        {
            this.TrayHostProvider.Stop();
        }

        protected override void OnStop()
        {

            Log.Instance.WriteNew(LogMesssageType.Debug, "OnStop()", "Start");
            try
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "OnStop()", "Run StoptServiceProvider()");
                // Both stops share one try, so if the feature provider's Stop throws,
                // StopTrayHostProvider is not called.
                StoptServiceProvider();

                Log.Instance.WriteNew(LogMesssageType.Debug, "OnStop()", "Run StopTrayHostProvider()");
                StopTrayHostProvider();
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
            }

            Log.Instance.WriteNew(LogMesssageType.Debug, "OnStop()", "End");
        }

        private void StartServiceProvider()
        {
            this.FeatureProvider = FeatureProvider.GetInstance;
        }
        private void StoptServiceProvider()
        {
            this.FeatureProvider.Stop();
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer container when it is set, then the ServiceBase resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // ServiceMain
            // 
            this.CanShutdown = true;
            this.ServiceName = "Calbevan.Service";

        }
        #endregion
    }
}
