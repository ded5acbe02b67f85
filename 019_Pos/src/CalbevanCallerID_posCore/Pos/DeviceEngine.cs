/*
 * Exposes the POS caller-ID support as a feature engine by handing the shared CallerIDAdapter
 * instance to the CallerIDEngine base; the constructor adds nothing beyond two log entries.
 */
using System;

using Calbevan.Loger;

using Calbevan.Feature.CallerID.Base;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Exceptions;
using Calbevan.Feature.CallerID.Define.Interfaces;
using System.Runtime.Serialization.Json;
using Calbevan.Feature.Base;
using System.Security.Principal;

namespace Calbevan.Feature.CallerID.Pos
{
    public class DeviceEngine : CallerIDEngine, IFeatureBase, IFeatureCallerID
    {
        private readonly String section = "DeviceEngine";

        /// <summary>
        /// Every engine built here uses the single adapter returned by CallerIDAdapter.Instance.
        /// </summary>
        public DeviceEngine()
            : base(CallerIDAdapter.Instance)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Create calmenia Object");
            Log.Instance.WriteNew(LogMesssageType.Information, "InitScale", "Done");
        }
    }
}
