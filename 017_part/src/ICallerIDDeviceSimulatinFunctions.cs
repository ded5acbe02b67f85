using Calbevan.Feature.CallerID.Define.Interfaces;


namespace Calbevan.Feature.CallerID.Define
{
    /// <summary>
    /// for simulating device fake functions
    /// </summary>
    public interface ICallerIDDeviceSimulatinFunctions
    {
        /// <summary>
        /// fake ring Line
        /// </summary>
        /// <param name="line">0 or 1 ...</param>
        void FakeRing(int line, int ring);
        /// <summary>
        /// fake caller id
        /// </summary>
        /// <param name="line">0 or 1 ...</param>
        void FakeCallerID(int line, string call, string date);
    }
}
