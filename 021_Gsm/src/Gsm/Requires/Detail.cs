/*
 * Wraps an mCore.SMS object as a device's IDetail: Name and Model are read from it on each access,
 * while Mac, Port, Status and IP are set by callers.
 */
using Calbevan.Feature.Base.Communication;

namespace Calbevan.Feature.Communication.Gsm.Requires
{
    public class Detail : IDetail
    {
        public Detail(mCore.SMS device)
        {
            RawData = device;
        }

        public object RawData { get; set; }

        /// <summary>
        /// Both getters cast RawData back to mCore.SMS, so if RawData is replaced by any other type
        /// the cast gives null and the getter throws NullReferenceException.
        /// </summary>
        public string Name => (RawData as mCore.SMS).Manufacturer + " " + (RawData as mCore.SMS).Model;

        public string Status { get; set; }

        public string Mac { get; set; }

        public int ID { get; }

        public int Port { get; set; }

        public string Model => (RawData as mCore.SMS).Model;


        public System.Net.IPAddress IP { get; set; }
    }
}
