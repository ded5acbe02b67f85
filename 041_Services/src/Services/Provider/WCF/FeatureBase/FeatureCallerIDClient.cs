/*
 * Defines the WCF session contract used by the caller ID clients, together with the callback
 * contract the service uses to answer them. Most operations are one-way, so their results can only
 * come back through callback calls. The request-reply ones block the caller until the service
 * returns.
 */
using Calbevan.Feature.Base;
using System.Collections.Generic;
using System.ServiceModel;

namespace Calbevan.Tray.Service
{
    /// <summary>
    /// SessionMode.Required together with a callback contract needs a binding that supports
    /// sessions and duplex, such as the net.tcp and dual HTTP bindings the host adds for this
    /// contract.
    /// </summary>
    [ServiceContract(Namespace = "Calbevan.Tray.Service", CallbackContract = typeof(IFeatureCallerIDClientCallback), SessionMode = SessionMode.Required)]
    public interface IFeatureCallerIDClient
    {
        [OperationContract(IsOneWay = false)]
        void CallerIDCheck();
        [OperationContract(IsOneWay = true)]
        void CallerIDClose(string DeviceID);
        [OperationContract(IsOneWay = true)]
        void CallerIDGetMethods(string DeviceID);
        [OperationContract(IsOneWay = true)]
        void CallerIDTest(string DeviceID, string parameter);
        [OperationContract(IsOneWay = false)]
        void InitCallerID(string connectionString);

        [OperationContract(IsOneWay = true)]
        void GetCalls(string DeviceID, long time);

        /// <summary>
        /// Request-reply, so the list is returned straight to the caller.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        IEnumerable<string> GetDevicesCallerID();

        [OperationContract(IsOneWay = true)]
        void GetSerialNumberCallerID(string DeviceID);
    }

    /// <summary>
    /// Needs no ServiceContract attribute of its own because CallbackContract names it; every
    /// operation is one-way, so the service does not wait on the client.
    /// </summary>
    public interface IFeatureCallerIDClientCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnCallerIDTest(string Argument);
        [OperationContract(IsOneWay = true)]
        void OnCallerIDGetMethods(List<MethodInfo> Methods);
        [OperationContract(IsOneWay = true)]
        void OnCallerIDException(string exception);
        [OperationContract(IsOneWay = true)]
        void OnCallerIDDisconnect(string DeviceID);
        [OperationContract(IsOneWay = true)]
        void OnCallerIDConnect(string DeviceID);

        [OperationContract(IsOneWay = true)]
        void OnCallResive(string serialNumber, int line, string call);
        [OperationContract(IsOneWay = true)]
        void OnRingResive(string serialNumber, int line, int rings);
        [OperationContract(IsOneWay = true)]
        void OnLineHookOff(string serialNumber, int line);
        [OperationContract(IsOneWay = true)]
        void OnLineHookOn(string serialNumber, int line);
        [OperationContract(IsOneWay = true)]
        void OnGetSerialNumber(string serialNumber);
        [OperationContract(IsOneWay = true)]
        void OnGetDevices(List<string> device);
    }
}
