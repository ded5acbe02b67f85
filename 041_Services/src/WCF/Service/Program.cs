/*
 * Entry point of the Windows service: it creates ServiceMain and hands it to ServiceBase.Run,
 * logging each step.
 */
using System;
using System.ServiceProcess;
using Calbevan.Loger;

namespace Calbevan.Tray.Service
{
    static class Program
    {
        static readonly string section = "Program";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static internal void Main()
        {
            Log.Instance.WriteNew(LogMesssageType.Debug, "Program", "Create Service ... ");

            ServiceBase[] ServicesToRun = new ServiceBase[] { new ServiceMain() };

            Log.Instance.WriteNew(LogMesssageType.Debug, "Program", "Create Service ... ", "Done");

            try
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "Program", "Run service ...");
                // Run blocks until the service stops. A failure is logged and rethrown wrapped in
                // CanNotRunServiceException, so "Exit" is logged only after a normal return.
                ServiceBase.Run(ServicesToRun);
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
                throw new CanNotRunServiceException("Can not run service!", e);
            }

            Log.Instance.WriteNew(LogMesssageType.Debug, "Program", "Exit");
        }


    }
}
