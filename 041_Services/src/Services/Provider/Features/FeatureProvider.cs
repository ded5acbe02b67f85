/*
 * Owns the service's single feature registry, which keeps one host process per feature. The first
 * read of GetInstance ends any processes whose names contain CALBEVAN.FEATURES. It then opens the
 * feature list stored in ServiceProvider.db under the common application data folder, and that
 * step loads the stored features and starts their hosts. GetFeature finds or creates a feature
 * while holding a lock on the list, and makes sure the feature is up before returning it. Stop
 * shuts all features down in parallel and waits for every one of them.
 */
using Calbevan.Loger;
using Calbevan.Tray.Defines.Enums;
using Calbevan.Tray.Service.Provider.Features.Storage;
using Calbevan.Tray.Service.WCF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using static System.Environment;
using static System.IO.Path;

namespace Calbevan.Tray.Service.Provider.Features
{
    public class FeatureProvider
    {
        private static FeatureProvider localInstance;
        private ListFeatures Features;

        public static FeatureProvider GetInstance
        {
            get
            {
                if (localInstance == null)
                {
                    localInstance = new FeatureProvider();
                }

                return localInstance;
            }
        }

        private readonly string section = "FeatureProvider";

        private FeatureProvider()
        {
            // Must run before the list is loaded, because loading calls Init on each stored
            // feature and that starts Calbevan.Features.exe; clearing afterwards would kill those
            // new hosts as well.
            ClearHosts();
            var DatabasePath = Combine(GetFolderPath(SpecialFolder.CommonApplicationData), @"CALBEVAN/ServiceProvider.db");

            Features = new ListFeatures(DatabasePath);
        }

        private void ClearHosts()
        {
            try
            {
                Process[] processess = Process.GetProcesses();
                if (processess.Where(p => p.ProcessName.ToUpper().Contains("CALBEVAN.FEATURES")).Count() > 0)
                {
                    foreach (var log in processess.Where(p => p.ProcessName.ToUpper().Contains("CALBEVAN.FEATURES")))
                    {
                        try
                        {
                            // Each matching process is asked to close and given 3 s, then killed
                            // and given 2 s more; errors on one process are swallowed so that the
                            // others are still handled.
                            log.CloseMainWindow();
                            log.WaitForExit(3000);
                            if (!log.HasExited)
                            {
                                log.Kill();
                                log.WaitForExit(2000);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        internal FeatureProviderItem GetFeature(string name)
        {
            lock (Features)
            {
                var findedFeture = Features.GetFeature(name);
                if (findedFeture != null)
                {
                    // Calls Init again, so a feature whose host has exited gets a new host before
                    // it is handed out.
                    findedFeture.CheckFeatureIsResponse();
                }

                return findedFeture;
            }
        }

        internal void Stop()
        {
            List<Thread> killThreads = new List<Thread>();

            foreach (var item in Features.Items)
            {
                // One foreground thread per feature lets the slow shutdowns overlap, since each
                // can wait about 7 s in ExitProcess; the Joins below keep Stop from returning
                // until all threads are done.
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        item.Stop();
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }
                })
                { IsBackground = false };
                thread.Start();
                killThreads.Add(thread);
            }

            foreach (var item in killThreads)
            {
                item.Join();
            }
        }
    }
}
