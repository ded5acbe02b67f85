/*
 * Turns a feature name into a live object by loading the feature's assembly, finding the type
 * Calbevan.Feature.{name}.DeviceEngine and creating it with its parameterless constructor. One
 * path loads the file that sits beside the running assembly, and the other loads the assembly by
 * name. Both store their result in DeviceType and DeviceInstance on one shared instance, so each
 * call replaces what an earlier call loaded. Any failure inside either path is logged and rethrown
 * wrapped in ExceptionCantCreateInstanceFromAssemblyDll.
 */
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Security.Policy;
using System.Security.Cryptography;

namespace Calbevan.Feature.Router
{
    public class DeviceEngineLoader
    {
        private static readonly object PadLock = new object();
        private static readonly string section = "DeviceEngineLoader";

        private static DeviceEngineLoader localInstance;
        private static Assembly fileAssembly;

        public static DeviceEngineLoader Instance
        {
            get
            {
                // The lock makes concurrent first callers share a single instance instead of each
                // creating their own.
                lock (PadLock)
                {
                    if (localInstance == null)
                    {
                        localInstance = new DeviceEngineLoader();
                    }
                    return localInstance;
                }
            }
        }

        /// <summary>
        /// Written by both load methods, so it reflects the most recent call.
        /// </summary>
        public Type DeviceType { get; set; }

        public object DeviceInstance { get; set; }

        public void LoadAssembelyFromFile(string featureName)
        {

            Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembly", "Start");
            // For featureName "Scale" this gives Calbevan.Feature.Scale.dll in the directory of
            // the executing assembly; this line sits outside the try, so its errors are not
            // wrapped.
            string DllFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), string.Format("Calbevan.Feature."+featureName +".dll", featureName));
            Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembly", "Load Dll = "+DllFileName);

            try
            {
                Evidence asmEvidence = new Evidence();

                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembly", "Loading Assembely");
                fileAssembly = Assembly.LoadFrom(DllFileName);

                string DloType = string.Format("Calbevan.Feature.{0}.DeviceEngine", featureName);
                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembly", "Type name '"+DloType+"'");

                // With throwOnError false, a missing type yields null, and CreateInstance then
                // throws, which the catch wraps; the name match ignores case.
                DeviceType = fileAssembly.GetType(DloType, false, true);

                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembly", string.Format("Type is {0}",DeviceType));
                DeviceInstance = Activator.CreateInstance(DeviceType);
                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembly", string.Format( "type created = {0}",DeviceInstance));

                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembly", "Done");

            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw new ExceptionCantCreateInstanceFromAssemblyDll(string.Format("Can't create instance of IFeatureDeviceSide from Dll {0}",DllFileName), ex);
            }
        }

        public void LoadAssembelyFromReference(string featureName)
        {
            Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembelyFromReference", "Start");

            try
            {
                string DloType = string.Format("Calbevan.Feature.{0}.DeviceEngine", featureName);

                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembelyFromReference", "Type is " + DloType);
                // Here throwOnError is true, so a missing type throws at once; ignoreCase also
                // lets the type name differ in case.
                DeviceType = Assembly.Load("Calbevan.Feature." + featureName).GetType(DloType, true, true);

                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembelyFromReference", string.Format("Object is {0}",DeviceType));
                // Needs a public parameterless constructor on the found type.
                DeviceInstance = Activator.CreateInstance(DeviceType);
                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembelyFromReference", string.Format("type created = {0}",DeviceInstance));

                Log.Instance.WriteNew(LogMesssageType.VERBOS, "LoadAssembelyFromReference", "Done");
                
            }
            catch (Exception ex)
            {

                Log.Instance.WriteNew(ex);
                throw new ExceptionCantCreateInstanceFromAssemblyDll(string.Format("Can't create instance of {0}", featureName ), ex);
            }
        }
    }
}
