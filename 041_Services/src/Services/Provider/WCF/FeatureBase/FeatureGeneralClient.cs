/*
 * Request-reply WCF contract that, given a device ID string, returns a Guid or a RecordDeviceID,
 * and reports whether the general service is ready.
 */
using Calbevan.Tray.Common.Storage.Records;
using System;
using System.ServiceModel;

namespace Calbevan.Tray.Service
{
    [ServiceContract(Namespace = "Calbevan.Tray.Service", CallbackContract = typeof(IFeatureGeneralClientCallback), SessionMode = SessionMode.Required)]
    public interface IFeatureGeneralClient
    {
        [OperationContract(IsOneWay = false)]
        Guid GetDeviceUniqueID(string DeviceID, bool CreateOnNew = true);
        [OperationContract(IsOneWay = false)]
        RecordDeviceID CreateDeviceUniqueID(string DeviceID);
        [OperationContract(IsOneWay = false)]
        bool IsGeneralServiceReady();
    }

    /// <summary>
    /// Empty, yet naming it as the CallbackContract still requires a duplex binding.
    /// </summary>
    public interface IFeatureGeneralClientCallback
    {
    }
}
