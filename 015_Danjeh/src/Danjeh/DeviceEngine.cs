/*
 * Builds the Danjeh caller-ID engine by passing the shared CallerIDAdapter singleton to the
 * CallerIDEngine base class, so every engine instance uses the same adapter and device list. The
 * constructor itself only writes two log entries.
 */
using System;
using Calbevan.Feature.CallerID.Base;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Exceptions;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;

namespace Calbevan.Feature.CallerID.Danjeh
{
    public class DeviceEngine : CallerIDEngine
    {
        private readonly string section = "DeviceEngine";

        /// <summary>
        ///     ایجاد ابزار
        /// </summary>
        public DeviceEngine()
            : base(CallerIDAdapter.Instance)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, "InitScale", "Create Danjeh Object");
            Log.Instance.WriteNew(LogMesssageType.INFORMATION, "InitScale", "Done");
        }
    }
}
