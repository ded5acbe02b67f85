/*
 * Describes a scale's identity and settings, from version and store to MAC, port and IP; every
 * field is read-only except ID.
 */
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Calbevan.Feature.Base
{
    /// <summary>
    /// Captures scale specific data
    /// </summary>
    [ComVisible(true)]
    public interface IScaleDetail
    {
        /// <summary>
        /// RawData is typed object and is the one member without DataMember.
        /// </summary>
        object RawData { get; }

        [DataMember]
        string Version { get; }

        [DataMember]
        string Name { get; }

        [DataMember]
        string StoreName { get; }

        [DataMember]
        string Status { get; }

        [DataMember]
        string Mac { get; }

        [DataMember]
        int ID { get; set; }

        [DataMember]
        string StoreCode { get; }

        [DataMember]
        string Group { get; }

        [DataMember]
        int Port { get; }

        [DataMember]
        string Model { get; }

        [DataMember]
        IPAddress IP { get; }
    }
}
