/*
 * Empty serializable base for message parameters; its dictionary constructor reads nothing, so
 * subclasses fill their own members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageParameter
    {
        public MessageParameter()
        {
        }

        public MessageParameter(Dictionary<string, Object> dictionary)
        {
        }
    }
}
