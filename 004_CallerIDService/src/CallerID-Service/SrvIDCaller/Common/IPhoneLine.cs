/*
 * Contract for one phone line's state: public and local line numbers, the received number and its
 * parts, date, ring count, state, duration and save mode. Mutator methods feed events into that
 * state, and ClsPhoneLine implements it.
 */
namespace SrvIdCaller
{
    /// <summary>
    /// واسط معرفی خط نا منطقی تلفن
    /// </summary>
    public interface IPhoneLine
    {
        int TelPublicLineNumber { get; }
        int TelLocalLineNumber { get; }
        string TelFullPhone { get; }
        string TelCityCode { get; }
        string TelPhone { get; }
        string TelDate { get; }
        int TelRing { get; }
        enLineState TelState { get; }
        int telDuration { get; }
        enSaveState TelSave { get; }

        string ToStringMinimal();
        string ToString();
        void Reset();
        void PhoneRecive(string phone);
        void SetDate(string date);
        void SetRings(int rings);
        void SetDuration(int Duration);
        void HookOff();
        void HookOn();
        void Disconnect();
        void Connect();
    }
}
