/*
 * Defines the WCF duplex contract for scale devices: a client calls IFeatureScaleClient operations
 * inside a required session, and the service answers through IFeatureScaleClientCallback on the
 * same channel. Most operations are one-way, so the caller's call returns without waiting for a
 * result or fault, and any data it asks for can only come back through a callback. The
 * group-level, setup and readiness operations are two-way, so the caller blocks until they finish
 * and receives their return value or fault.
 */
#region

using System;
using System.Collections.Generic;
using System.ServiceModel;

using Calbevan.Tray.Common.Storage;
using Calbevan.Tray.Service.Scale.Data.old;

#endregion

namespace Calbevan.Tray.Service
{
    /// <summary>
    /// Callback contract the service uses to push results and events to the connected client; every
    /// member is one-way, so the service does not wait while the client handles a notification.
    /// </summary>
    public interface IFeatureScaleClientCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnScaleTest(string Argument);

        [OperationContract(IsOneWay = true)]
        void OnScaleGetMethods(List<Feature.Base.MethodInfo> Methods);

        [OperationContract(IsOneWay = true)]
        void OnScaleException(string exception);

        [OperationContract(IsOneWay = true)]
        void OnScaleDisconnect(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void OnScaleConnect(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void OnClearAllMemory(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void OnClearMemoryByNumber(string DeviceID, int MemoryNumber);

        [OperationContract(IsOneWay = true)]
        void OnDeliveredProductToScale(string DeviceID, Feature.Base.ScaleProductBase product);

        [OperationContract(IsOneWay = true)]
        void OnGetBlankMemoryNumber(string DeviceID, int MemoryNumber);

        [OperationContract(IsOneWay = true)]
        void OnGetDateTime(string DeviceID, DateTime datetime);

        [OperationContract(IsOneWay = true)]
        void OnGetFactor(string DeviceID, Feature.Base.ScaleFactorBase factor);

        [OperationContract(IsOneWay = true)]
        void OnGetProduct(string DeviceID, List<Feature.Base.ScaleProductBase> products);

        /// <summary>
        /// Only callback that carries a ServiceLocation alongside DeviceID.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnWeightChange(string ServiceLocation, string DeviceID, double value);
    }

    /// <summary>
    /// SessionMode.Required makes WCF reject bindings without sessions, and the CallbackContract
    /// calls for a duplex-capable binding; callbacks are tied to that session.
    /// </summary>
    [ServiceContract(Namespace = "Calbevan.Tray.Service", CallbackContract = typeof(IFeatureScaleClientCallback), SessionMode = SessionMode.Required)]
    public interface IFeatureScaleClient
    {
        #region Methods
        #region System
        /// <summary>
        /// One-way, so the client is not told whether closing the device succeeded.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ScaleClose(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void ScaleGetMethods(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void ScaleTest(string DeviceID, string parameter);

        /// <summary>
        /// Two-way unlike the device operations around it: the caller waits for the settings
        /// refresh to complete and sees any fault it raises.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void RefreshSettings(string setting);

        /// <summary>
        /// Two-way, so the caller blocks until initialization with the given connection string
        /// finishes.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void InitScale(string connectionString, bool IsNewScale);
        #endregion System

        #region SetProduct
        [OperationContract(IsOneWay = true)]
        void ClearProducts(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void RemoveProductByMemoryNumber(string DeviceID, int number);

        [OperationContract(IsOneWay = true)]
        void SetProducts(string DeviceID, List<Feature.Base.ScaleProductBase> scaleProducts);

        /// <summary>
        /// Returns a bool, which requires a two-way operation because WCF allows only void on
        /// one-way operations; it is addressed by GroupNo instead of DeviceID.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        bool SendProductByScaleGroup(int GroupNo, bool UpdateDatabaseItems);

        /// <summary>
        /// Group-level operation, two-way like the other GroupNo operations, though it returns
        /// nothing.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void UpdateDbProductScaleByScaleGroup(int GroupNo);

       

        [OperationContract(IsOneWay = false)]
        bool ClearProductByScaleGroup(int GroupNo);

        [OperationContract(IsOneWay = true)]
        void SetProduct(string DeviceID, Feature.Base.ScaleProductBase product);


        [OperationContract(IsOneWay = true)]
        void SetDateTime(string DeviceID, string datetime);

        /// <summary>
        /// Offset and limit page through products; since the call is one-way, results can only
        /// reach the client through a callback such as OnGetProduct.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GetProducts(string DeviceID, int offset, int limit);

        [OperationContract(IsOneWay = true)]
        void GetProduct(string DeviceID, int number);
        #endregion SetProduct

        #region GetInfo
        [OperationContract(IsOneWay = true)]
        void GetFactor(string DeviceID, int number);

        /// <summary>
        /// The only factor query without a DeviceID parameter.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GetFactorByBarcode(string barcode);

        /// <summary>
        /// Date travels as a string, as does the value sent by SetDateTime, while OnGetDateTime
        /// returns a DateTime.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GetFactorByDate(string DeviceID, int number, string Date);

        [OperationContract(IsOneWay = true)]
        void GetLastFactor(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void GetUnReadFactors(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void GetFirstBlankMemoryNumber(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void GetDateTime(string DeviceID);
        #endregion GetInfo

        #region Scale
        [OperationContract(IsOneWay = true)]
        void GetScaleWeight(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void SetZero(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void SetTare(string DeviceID);
        #endregion Scale

        #endregion Methods

        #region New Method By ip
        /// <summary>
        /// Two-way connection setup driven by a device settings string and the IsNewScale flag,
        /// like InitScale.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void ConnectToScale(string deviceSetting, bool IsNewScale);

        /// <summary>
        /// Addressed by scaleIp rather than DeviceID; two-way so the bool answer returns directly
        /// to the caller.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        bool IsScaleReady(string scaleIp);

        #region Initialize States



        /// <summary>
        /// Takes no arguments and targets no single device; two-way, so the caller waits for the
        /// check to finish.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void ScaleCheck();
        #endregion
        #endregion
    }

}
