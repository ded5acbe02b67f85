/*
 * Data contract for one phone line's call state: caller and city codes, call date, duration, ring
 * count, public and local line numbers, save state and line state.
 */
namespace Calbevan.Feature.Base.CallerID
{
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using Loger;

    [DataContract]
    public class PhoneLineBase
    {
        [DataMember]
        public string TelCityCode { get; set; }

        [DataMember]
        public string TelDate { get; set; }

        /// <summary>
        /// No Name is set on DataMember, so the lowercase property name is also the serialized key,
        /// and renaming it changes the JSON shape.
        /// </summary>
        [DataMember]
        public int telDuration { get; set; }

        [DataMember]
        public string TelFullPhone { get; set; }

        [DataMember]
        public int TelLocalLineNumber { get; set; }

        [DataMember]
        public string TelPhone { get; set; }

        [DataMember]
        public int TelPublicLineNumber { get; set; }

        [DataMember]
        public int TelRing { get; set; }

        [DataMember]
        public enSaveState TelSave { get; set; }

        [DataMember]
        public enLineState TelState { get; set; }
    }
}
