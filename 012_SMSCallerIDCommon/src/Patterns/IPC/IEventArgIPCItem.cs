/*
 * Contract for event data that carries a settable pipeline item.
 */
namespace Calbevan.Communication.IPC
{
    public interface IEventArgIPCItem
    {
        IIPCPipeLineItem Item { get; set; }
    }

}
