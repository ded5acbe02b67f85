/*
 * Lists the operations a communication feature offers for each owner device. Every method takes
 * DeviceBaseInfo, and all except IsDeviceReady also take a MessageParameterItem that wraps their
 * arguments. Sending uses a message argument, stored-message reads and removals use a
 * memory-number argument, and GetMobileCenter and GetCommunicationInfo share one string-typed
 * argument. Results come back as return values.
 */
using System.Collections.Generic;
using Calbevan.Communication;
using Calbevan.Feature.Base.Communication.Hardware;
using Calbevan.Communication.IPC;

namespace Calbevan.Feature.Base
{
    public interface IFeatureCommunicationDevice
    {
        string SendUSSD(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMessage> e);
        string SendMessage(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMessage> e);
        string SendMultimediaMessage(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMessage> e);
        IEnumerable<object> ReadMessageFromMemory(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMemoryNumber> e);
        bool RemoveMessageFromMemory(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentCommunicationMemoryNumber> e);
        string GetMobileCenter(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentDynamicalMethodInfoItems<string>> e);
        bool IsDeviceReady(DeviceBaseInfo owner);
        object GetCommunicationInfo(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentDynamicalMethodInfoItems<string>> e);
    }
}
