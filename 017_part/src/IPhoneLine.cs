/*
 * Contract for one phone line: readable line values, plus methods that record the number, date,
 * rings and duration and change the hook and connection state.
 */
using Calbevan.Feature.Base.CallerID;
namespace Calbevan.Feature.CallerID.Define.Interfaces
{
    public interface IPhoneLine : IPhoneLineVariable
    {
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
