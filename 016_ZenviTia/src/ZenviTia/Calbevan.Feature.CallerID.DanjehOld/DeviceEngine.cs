/*
 * Binds the caller ID engine base class to the shared CallerIDAdapter singleton, so every
 * DeviceEngine drives the same adapter and its device list. The constructor only passes the
 * adapter on and writes two log entries.
 */
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define;
using Calbevan.Feature.CallerID.Define.Exceptions;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;
using System;

namespace Calbevan.Feature.CallerID.DanjehOld
{
    public class DeviceEngine : Calbevan.Feature.CallerID.Base.CallerIDEngine, IFeatureBase, IFeatureCallerID
    {
        #region FIELDS
        readonly string section = "DeviceEngine";
        #endregion
        #region PROPERTIES 
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// CallerIDAdapter.Instance creates the adapter on first use. Constructing an engine does
        /// not connect it.
        /// </summary>
        public DeviceEngine() : base(CallerIDAdapter.Instance)
        {
            Log.Instance.WriteNew(LogMesssageType.CallerID1, "InitScale", "Create calmenia Object");
            Log.Instance.WriteNew(LogMesssageType.CallerID1, "InitScale", "Done");
        }
        #endregion
        #region METHODS

        #region IMPLEMENTED FROM IFeatureCallerID

        #endregion

        #endregion
    }
}
