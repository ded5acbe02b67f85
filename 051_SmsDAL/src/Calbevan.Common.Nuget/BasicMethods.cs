/*
 * Exposes two functions of a native library through the IBasicMethods interface; ConnectLock picks
 * the ordinary or the silent entry point by a flag and returns whatever string the native call
 * gives back, without checking or changing it.
 */
namespace Sms.DAL
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.EntityClient;
    using System.Runtime.InteropServices;
    
    public class BasicMethods:IBasicMethods
    {
        /// <summary>
        /// Both imports use StdCall and Unicode, so the library must export these exact entry names
        /// and return UTF-16 text.
        /// </summary>
        [DllImport("BasicMethods_IXVILOR.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "Connect_Lock")]
        public static extern string Connect_Lock(uint AppCode, uint Major_Version, uint Minor_Version);

        [DllImport("BasicMethods_IXVILOR.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "Connect_Lock_Silent")]
        public static extern string Connect_Lock_Silent(uint AppCode, uint Major_Version, uint Minor_Version);

        public string ConnectLock(uint AppCode, uint Major_Version, uint Minor_Version, bool silent)
        {
            string res;
            if (silent)
                res = Connect_Lock_Silent(AppCode, Major_Version, Minor_Version);
            else
                res = Connect_Lock(AppCode, Major_Version, Minor_Version);

            return res;
        }
    
    }
}
