/*
 * Binds the caller-ID engine base to the shared HardwareAdapter instance, so every engine built
 * here drives the same adapter, and logs two information entries during construction.
 */
using Calbevan.Feature.CallerID.Base;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;
using System;

namespace Calbevan.Feature.CallerID.ObveLin
{
    public class DeviceEngine : CallerIDEngine
    {

        readonly string section = "DeviceEngine";
        public DeviceEngine()
            : base(HardwareAdapter.Instance)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Init DeviceEngine", "Create ObveLin callerID Object");
            Log.Instance.WriteNew(LogMesssageType.Information, "Init DeviceEngine", "Done");

        }
    }
}
