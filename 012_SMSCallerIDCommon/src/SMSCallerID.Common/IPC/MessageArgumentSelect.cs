/*
 * Argument holding an untyped list of values. It overrides no ToString, so ToString gives only the
 * type name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentSelect : MessageArgument
    {
        public MessageArgumentSelect()
        {
        }

        public MessageArgumentSelect(Dictionary<string, object> dictionary)
        {
            IEnumerable<object> temp = null;
            // A non-enumerable value leaves Arguments as the empty list. A string or int[] passes
            // this check but then fails the IEnumerable<object> cast.
            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(dictionary["Arguments"].GetType()))
                temp = (IEnumerable<object>)dictionary["Arguments"];
            if (temp != null)
                Arguments = new List<object>(temp);
        }

        [DataMember]
        public List<object> Arguments { get; set; } = new List<object>();
    }
}
