/*
 * Generic argument carrying one Parameter of type T. It is filled from a dictionary by a direct
 * cast and written out as JSON by ToString, with serialization failures logged and replaced by an
 * error sentence.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Loger;

namespace Calbevan.Communication.IPC
{
    [DataContract]
    public class MessageArgumentParameter<T> : MessageArgument
    {
        private readonly string section = "MessageArgumentParameter";
        public MessageArgumentParameter()
        {
        }

        public MessageArgumentParameter(Dictionary<string, object> dictionary)
        {
            try
            {
                // A failed cast or a missing key is only logged, leaving Parameter at default(T);
                // with T = int, a boxed long 5 gives 0.
                Parameter = (T)dictionary["Parameter"];
            }
            catch(Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        [DataMember]
        public T Parameter { get; set; }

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
}
