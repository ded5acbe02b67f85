/*
 * Defines the WCF session contract for communication devices and its callback contract. Devices
 * are addressed here by Guid rather than by the device ID string that the caller ID contract uses.
 * Most sending, reading and status operations are request-reply and return their results directly.
 * OnGetMessage, OnGetDelivery and OnGetUSSDResponse arrive as one-way callbacks that carry a
 * RecordDeviceID.
 */
using Calbevan.Feature.Base;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Storage.Records;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Calbevan.Tray.Service
{
    [ServiceContract(Namespace = "Calbevan.Tray.Service", CallbackContract = typeof(IFeatureCommunicationClientCallback), SessionMode = SessionMode.Required)]
    public interface IFeatureCommunicationClient
    {
        /// <summary>
        /// One-way, so the call returns without waiting and cannot report whether the check
        /// succeeded.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void CommunicationCheck();
        [OperationContract(IsOneWay = false)]
        void CommunicationClose(Guid UniqueID);
        [OperationContract(IsOneWay = true)]
        void CommunicationGetMethods(Guid UniqueID);
        [OperationContract(IsOneWay = true)]
        void CommunicationTest(Guid UniqueID, string parameter);
        [OperationContract(IsOneWay = false)]
        void InitCommunication(string connectionString);

        /// <summary>
        /// An OperationContract without IsOneWay defaults to request-reply.
        /// </summary>
        [OperationContract]
        void SelectCommunication(Guid UniqueID, string parameter1);

        [OperationContract(IsOneWay = false)]
        string SendMessage(Guid UniqueID, string phone, string message);
        [OperationContract(IsOneWay = false)]
        string SendMultiMediaMessage(Guid UniqueID, string phone, string message);
        [OperationContract(IsOneWay = false)]
        string SendUSSD(Guid UniqueID, string message, int timeout);

        [OperationContract(IsOneWay = false)]
        IEnumerable<DataMessageItem> ReadMessageFromMemory(Guid UniqueID, int memoryNumber, int timeout);
        /// <summary>
        /// The default timeout of 10000 applies only to C# callers of this interface that leave it
        /// out; the service always receives a value.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        bool RemoveMessageFromMemory(Guid UniqueID, int memoryNumber, int timeout = 10000);
        [OperationContract(IsOneWay = false)]
        IEnumerable<DataMessageItem> GetMessageInbox(Guid UniqueID, int timeout = 10000);
        [OperationContract(IsOneWay = false)]
        bool IsCommunicationReady(Guid UniqueID);
        [OperationContract(IsOneWay = false)]
        void ConnectToCommunication(CommunicationSettings deviceSetting);
        /// <summary>
        /// params only shortens C# calls; the service receives the arguments as one string array,
        /// which may be empty.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        DataCommunicationInfoItem GetCommunicationInfo(Guid UniqueID, params string[] arquments);

        /// <summary>
        /// The results are typed object, so each returned element must be of a type the service's
        /// serializer can send.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        IEnumerable<object> DynamicalMethod(Guid UniqueID, string Method, params string[] Arguments);
    }

    /// <summary>
    /// Every callback is one-way and identifies the device by RecordDeviceID.
    /// </summary>
    public interface IFeatureCommunicationClientCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnCommunicationTest(string Argument);
        [OperationContract(IsOneWay = true)]
        void OnCommunicationGetMethods(List<MethodInfo> Methods);
        [OperationContract(IsOneWay = true)]
        void OnCommunicationException(string exception);
        [OperationContract(IsOneWay = true)]
        void OnCommunicationDisconnect(RecordDeviceID device);
        [OperationContract(IsOneWay = true)]
        void OnCommunicationConnect(RecordDeviceID device);

        [OperationContract(IsOneWay = true)]
        void OnGetMessage(RecordDeviceID device, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts);
        [OperationContract(IsOneWay = true)]
        void OnGetDelivery(RecordDeviceID device, string Phone, int ReferenceNumber, DateTime TimeStamp, bool Status);
        [OperationContract(IsOneWay = true)]
        void OnGetUSSDResponse(RecordDeviceID device, string Message, string Status);
    }
}
