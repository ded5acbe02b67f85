/*
 * A serializable message made of a text tag and an ordered list of arguments, copied from the
 * params array when it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Calbevan.Communication.IPC
{
    [Serializable()]
    public class IPCMessage
    {

        public string Message;
        public List<Object> Arguments;
        public IPCMessage(string messageIn, params Object[] parameterIn)
        {
            
            Message = messageIn;
            Arguments = new List<object>();
            // An explicit null array makes parameterIn null, and foreach over it throws.
            foreach (Object t in parameterIn)
            {
                Arguments.Add(t);
            }
        }

        public override string ToString()
        {
            // With Message "Ping" and arguments 1 and "a" this gives "Ping, 1, a"; with no
            // arguments it gives "Ping, ".
            return string.Format("{0}, {1}", this.Message , string.Join(", ", this.Arguments));
        }
    }
}
