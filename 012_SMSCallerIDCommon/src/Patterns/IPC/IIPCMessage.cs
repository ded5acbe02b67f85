/*
 * Read-only message shape: two long identifiers, message text, and a typed argument.
 */
namespace Calbevan.Communication.IPC
{
    public interface IIPCMessage<T>
    {
        long ID { get; }
        long RefID { get; }
        string Message { get; }
        T Argument { get; }
    }
}
