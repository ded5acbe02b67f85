/*
 * Contract for event data that carries a settable message as a plain object.
 */
namespace Calbevan.Communication.IPC
{
    public interface IEventArgIPCMessage
    {
        object Message { get; set; }
    }

}
