/*
 * Runs one feature as a Windows Forms application, taking the feature name from the first
 * command-line argument and reporting the outcome as an exit code. Main logs and returns -1 when
 * that argument is missing, -4 when creating or running the FeatureDeviceSide form throws, and 0
 * after the message loop ends. Exceptions raised on the UI thread are sent to the log by
 * Application_ThreadException. LoadAssembly builds a FeatureDeviceSide by reflection from a router
 * assembly next to the executable and wraps any failure in
 * ExceptionCantCreateInstanceFromAssemblyDll.
 */
namespace Calbevan.Services
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security.Policy;
    using System.Threading;
    using System.Windows.Forms;

    using Calbevan.Feature.Router;
    using Calbevan.Feature.Router.FeatureSide;
    using Calbevan.Loger;
    using Calbevan.Tray.Defines;

    internal static class Program
    {
        private static readonly string section = "Program";

        [STAThread]
        internal static int Main(string[] Argunemts)
        {
            Application.EnableVisualStyles();
            // Must run before the first window is created, so it comes ahead of Application.Run.
            Application.SetCompatibleTextRenderingDefault(false);

            // Subscribed before Application.Run so exceptions from form event handlers are logged
            // and the message loop continues.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            string featureName = "";

            try
            {
                // With no arguments this index throws, which the catch below turns into exit code
                // -1.
                featureName = Argunemts[0];
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
                return -1;
            }

            try
            {
                Application.Run(new FeatureDeviceSide(featureName, enDataFlowType.WindowsMessage, true));
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
                return -4;
            }

            return 0;
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.Instance.WriteNew(e.Exception);
        }

        private static Tray.IFeatureDeviceSide LoadAssembly(string featureName)
        {
            Log.Instance.WriteNew(LogMesssageType.Verbos, "LoadAssembly", "Start");

            string dllFileName = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                string.Format("Calbevan.Feature.Router.dll", featureName));

            Log.Instance.WriteNew(LogMesssageType.Verbos, "LoadAssembly", "Load Dll = " + dllFileName);

            try
            {
                var adEvidence = new Evidence();

                Log.Instance.WriteNew(LogMesssageType.Verbos, "LoadAssembly", "Loading Assembely");

                Assembly libraryAssembly = Assembly.LoadFrom(dllFileName);

                string typeName = string.Format("Calbevan.Feature.Router.FeatureSide.FeatureDeviceSide", featureName);

                Log.Instance.WriteNew(LogMesssageType.Verbos, "LoadAssembly", "Type name '" + typeName + "'");

                // Case-insensitive lookup that returns null instead of throwing; a null type makes
                // CreateInstance throw, which the catch below wraps.
                Type featureSideType = libraryAssembly.GetType(typeName, false, true);

                Log.Instance.WriteNew(LogMesssageType.Verbos, "LoadAssembly", string.Format("Type is {0}", featureSideType));

                object libInstance = Activator.CreateInstance(featureSideType, featureName);

                Log.Instance.WriteNew(LogMesssageType.Verbos, "LoadAssembly", string.Format("type created = {0}", libInstance));

                Log.Instance.WriteNew(LogMesssageType.Verbos, "LoadAssembly", "Done");

                return (Tray.IFeatureDeviceSide) libInstance;
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
                // The original exception is kept as the inner exception.
                throw new ExceptionCantCreateInstanceFromAssemblyDll(
                    string.Format("Can't create instance of IFeatureDeviceSide from Dll {0}", dllFileName),
                    e);
            }
        }
    }
}
