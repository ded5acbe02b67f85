using System.Net;
using System.Runtime.InteropServices;

namespace Calbevan.Feature.Base.Communication
{
    /// <summary>
    /// Captures device specific data
    /// </summary>
    [ComVisible(true)]
    public interface IDetail
    {
        /// <summary>
        /// Raw data of the device
        /// </summary>
        object RawData { get; }
        /// <summary>
        /// Name of device in type
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Status Of device
        /// </summary>
        string Status { get; }
        /// <summary>
        /// Mac Address of device
        /// </summary>
        string Mac { get; }
        /// <summary>
        /// ID of device for use in program
        /// </summary>
        int ID { get; }
        /// <summary>
        /// unit port number in case of com unit is port number com
        /// </summary>
        int Port { get; }
        /// <summary>
        /// Model of device
        /// </summary>
        string Model { get; }
        /// <summary>
        /// IP address of device
        /// </summary>
        IPAddress IP { get; }



    }
}
