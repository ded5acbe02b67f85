/*
 * Contract for a pipeline item that accepts messages with object arguments.
 */
namespace Calbevan.Communication.IPC
{
    public interface IIPCPipeLineItem
    {
        void WriteMessage(IIPCMessage<object> message);
    }

}
