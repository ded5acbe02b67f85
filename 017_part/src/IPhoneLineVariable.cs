/*
 * Read-only view of a phone line: line numbers, full and short phone number, city code, date, ring
 * count, duration, save flag and state.
 */
using Calbevan.Feature.Base.CallerID;
using System.Xml.Serialization;


namespace Calbevan.Feature.CallerID.Define.Interfaces
{
    public interface IPhoneLineVariable {
        string TelCityCode { get; }
        string TelDate { get; }
        int telDuration { get; }
        string TelFullPhone { get; }
        int TelLocalLineNumber { get; }
        string TelPhone { get; }
        int TelPublicLineNumber { get; }
        int TelRing { get; }
        enSaveState TelSave { get; }
        enLineState TelState { get; }
    }
}
