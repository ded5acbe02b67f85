/*
 * Represents one feature as two parts: an engine object built from the service name, and a
 * Calbevan.Features.exe host process started with that name as its argument. Init creates
 * whichever part is missing, engine first. Status is derived from which parts exist and whether
 * the process still responds. Starts, failed starts and host exits are all reported to the engine
 * through FeatureStatusChange. Items compare by name, ignoring case, and Equals(object) also
 * accepts a plain string, which is how the stored list finds a feature by name.
 */
using Calbevan.Feature.Router.TraySide;
using Calbevan.Loger;
using Calbevan.Tray.Defines.Classes;
using Calbevan.Tray.Defines.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using static System.IO.Path;

namespace Calbevan.Tray.Service.Provider.Features
{
    public class FeatureProviderItem : IEquatable<FeatureProviderItem>
    {
        public event ErrorEventHandler OnError;

        /// <summary>
        /// Null means no host is running; a failed start, ExitProcess and the Exited handler each
        /// reset it, and the next Init then starts a new host.
        /// </summary>
        private Process ProcessOfHost;
        public event OnFeatureStatusChange OnFeatureStatusChange;



        private readonly string section = "FeatureProviderItem";

        /// <summary>
        /// Builds an item without loading or starting anything; the caller must call Init before
        /// using it.
        /// </summary>
        public FeatureProviderItem()
        {

        }

        public enFeatureStatus Status
        {
            // Checks run in this order: with no engine the feature counts as closed even if a
            // process exists, and an exited process that the Exited handler has not yet cleared
            // shows as NotResponding.
            get
            {
                if (FeatureEngine == null)
                {
                    return enFeatureStatus.Clossed;
                }
                else if (ProcessOfHost == null)
                {
                    return enFeatureStatus.Opeded;
                }
                else if (ProcessOfHost.HasExited || !ProcessOfHost.Responding)
                {
                    return enFeatureStatus.NotResponding;
                }

                return enFeatureStatus.Running;
            }
        }
        public string ServiceName { get; set; }
        public string AssembelyName { get; set; }
        public IFeatureTraySide FeatureEngine { get; internal set; }

        internal void RunAssembelyHost()
        {
            var fileAddress = Combine(GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Calbevan.Features.exe");
            ProcessStartInfo Psi = new ProcessStartInfo()
            {
                FileName = fileAddress,
                Arguments = ServiceName,
            };

            try
            {
                // Ends any earlier host first, so the item holds at most one process reference.
                if (ProcessOfHost != null)
                {
                    ExitProcess();
                }

                Psi.UseShellExecute = true;
                Psi.WindowStyle = ProcessWindowStyle.Normal;

                ProcessOfHost = new Process();
                ProcessOfHost.StartInfo = Psi;
                ProcessOfHost.Start();
                // Exited only fires when EnableRaisingEvents is true; its handler keeps
                // ProcessOfHost and Status in step with the real process.
                ProcessOfHost.EnableRaisingEvents = true;
                ProcessOfHost.Exited += ProcessOfHost_Exited;
            }
            catch (FileNotFoundException)
            {
                ProcessOfHost = null;
                OnStatusChange(Status);
            }
            catch (ArgumentNullException)
            {
                ProcessOfHost = null;
                OnStatusChange(Status);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                ProcessOfHost = null;
                OnStatusChange(Status);
            }
            OnStatusChange(Status);
        }

        internal void Stop()
        {
            ExitProcess();
        }

        /// <summary>
        /// Tries a graceful close with 5 s to exit, then kills the process and waits 2 s; errors
        /// are logged, and the field is cleared whatever happens.
        /// </summary>
        private void ExitProcess()
        {
            var process = ProcessOfHost;
            try
            {
                process.CloseMainWindow();
                process.WaitForExit(5000);
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(2000);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }

            ProcessOfHost = null;
        }



        internal void CheckFeatureIsResponse()
        {
            Init();
        }

        /// <summary>
        /// Requires FeatureEngine to be set; Init only reaches RunAssembelyHost after
        /// LoadAssembelly has succeeded.
        /// </summary>
        private void OnStatusChange(enFeatureStatus status)
        {
            FeatureEngine.FeatureStatusChange(status);
        }

        private void ProcessOfHost_Exited(object sender, EventArgs e)
        {
            // Clears the field only when the exited process is the current one, so an old host
            // that exits after a restart does not wipe out its replacement.
            if (sender == ProcessOfHost)
                ProcessOfHost = null;
            OnStatusChange(Status);
        }

        protected void ProcessOfHost_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Null or empty lines are skipped, including the null that marks the end of the
            // stream.
            if (!string.IsNullOrEmpty(e.Data))
            {
                OnError?.Invoke(this, new ErrorEventArgs(new ResponseNullException(e.Data)));
            }
        }

        #region Methods

        public FeatureProviderItem(string ServiceName, string AssembelyName)
        {
            this.ServiceName = ServiceName;
            this.AssembelyName = AssembelyName;
            // Loads the engine and starts the host at once; a failure from LoadAssembelly escapes
            // the constructor.
            Init();
        }

        public void LoadAssembelly()
        {
            try
            {
                FeatureEngine = new FeatureTraySide(ServiceName);
                FeatureEngine.init();
            }
            catch (FileNotFoundException)
            {
                var newEx = new FileNotFoundException("Can not find service file " + ServiceName + "!");
                Log.Instance.WriteNew(newEx);
                throw newEx;
            }
            catch (FileLoadException)
            {
                var newEx = new FileLoadException("Can not load service file " + ServiceName + "!");
                Log.Instance.WriteNew(newEx);
                throw newEx;
            }
        }

        public void Init()
        {
            // Each step runs only when its part is missing, so repeated calls cost little; the
            // engine comes first because host status is reported through it.
            if (FeatureEngine == null)
            {
                LoadAssembelly();
            }

            if (ProcessOfHost == null)
            {
                RunAssembelyHost();
            }
        }

        public override bool Equals(object obj)
        {
            try
            {
                // A string is compared with ServiceName ignoring case, so "SCALE" matches "Scale";
                // any other type makes the cast throw and falls back to reference equality, and
                // null also ends in that fallback and returns false.
                var Name = (string)obj;
                return ServiceName.ToLower() == Name.ToLower();
            }
            catch
            {
                return base.Equals(obj);
            }
        }

        public bool Equals(FeatureProviderItem other)
        {
            // Both names must match ignoring case, using the same lowercasing as GetHashCode, so
            // equal items hash alike; a null name on either side throws.
            return other != null &&
                   ServiceName.ToLower() == other.ServiceName.ToLower() &&
                   AssembelyName.ToLower() == other.AssembelyName.ToLower();
        }

        public override int GetHashCode()
        {
            // Combines the lowercased names, so "Scale"/"Scale" and "scale"/"SCALE" give the same
            // value; ListFeatures uses this as the database id, so records are keyed by the names
            // alone.
            var hashCode = -67924640;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ServiceName.ToLower());
            return hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(AssembelyName.ToLower());
        }

        public static bool operator ==(FeatureProviderItem item1, FeatureProviderItem item2)
        {
            // The default comparer treats two nulls as equal and a single null as unequal, and
            // otherwise calls the IEquatable Equals.
            return EqualityComparer<FeatureProviderItem>.Default.Equals(item1, item2);
        }

        public static bool operator !=(FeatureProviderItem item1, FeatureProviderItem item2)
        {
            return !(item1 == item2);
        }

        #endregion

    }
}
