/*
 * Empty data-contract root type for the IPC message argument classes.
 */
using System.Runtime.Serialization;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgument
    {
        public MessageArgument()
        {
        }
    }
}
