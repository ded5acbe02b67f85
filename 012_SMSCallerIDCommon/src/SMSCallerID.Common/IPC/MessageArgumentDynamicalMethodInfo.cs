/*
 * Arguments for dynamically called methods: a base holding a UniqueID Guid, and a generic subclass
 * with a list of T. The list constructor lets the base parse UniqueID first, then goes through the
 * Items array, keeping elements already of type T and building the others through T's one-argument
 * constructor. Both ToString overrides write the runtime type as JSON or return a logged error
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Loger;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentDynamicalMethodInfo : MessageArgument
    {

        public MessageArgumentDynamicalMethodInfo()
        {
        }

        public MessageArgumentDynamicalMethodInfo(Dictionary<string, object> dictionary)
        {
            // Works for a Guid or its text. Null throws NullReferenceException and malformed text
            // throws FormatException.
            this.UniqueID = Guid.Parse(dictionary["UniqueID"].ToString());
        }

        [DataMember]
        public Guid UniqueID { get; set; }
        public override string ToString()
        {
            try
            {
                var serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                string Message = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(Message, ex));
                return Message;
            }
        }
    }

    [DataContract]
    public class MessageArgumentDynamicalMethodInfoItems<T> : MessageArgumentDynamicalMethodInfo
    {
        public MessageArgumentDynamicalMethodInfoItems(Dictionary<string, object> dictionary)
            : base(dictionary)
        {
            Type type = typeof(T);
            Items = new List<T>();
            // Items must be a real object[]. With T = int, an element boxed as int is added as is,
            // but a boxed long reaches Activator.CreateInstance, which finds no Int32 constructor
            // taking a long and throws MissingMethodException.
            foreach (var value in (object[])dictionary["Items"])
                Items.Add(value is T item ? item : (T)Activator.CreateInstance(type, value));
        }

        public MessageArgumentDynamicalMethodInfoItems()
        {
        }

        [DataMember]
        public List<T> Items { get; set; }

        public override string ToString()
        {
            try
            {
                // A derived argument's JSON holds UniqueID and then Items, since base members are
                // written first.
                var serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                string Message = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(Message, ex));
                return Message;
            }
        }
    }
}
