/*
 * Ties the caller-ID engine to the single shared CallerIDAdapter instance, so every DeviceEngine
 * works through the same adapter, and logs two information entries when created.
 */
using Calbevan.Feature.CallerID.Base;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Loger;

namespace Calbevan.Feature.CallerID.TLine
{
    public class DeviceEngine : CallerIDEngine
    {
        private readonly string section = "DeviceEngine";
        public DeviceEngine() : base(CallerIDAdapter.Instance)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Create Danjeh Object");
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Done");
        }
    }
}
