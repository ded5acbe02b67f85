/*
 * Serializable name and type string for one method parameter, filled either from reflection or
 * from a dictionary, and printed as DataContract JSON.
 */
namespace Calbevan.Feature.Base
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using Loger;

    [DataContract]
    public class ParameterInfo
    {
        public ParameterInfo()
        {
        }

        public ParameterInfo(System.Reflection.ParameterInfo value)
        {
            this.ParameterType = value.ParameterType.ToString();
            this.Name = value.Name;
        }

        public ParameterInfo(Dictionary<string, object> item)
        {
            // Both values go through ToString, so a missing key throws KeyNotFoundException and a
            // null value throws NullReferenceException.
            this.Name = item["Name"].ToString();
            this.ParameterType = item["ParameterType"].ToString();
        }

        [DataMember]
        public string ParameterType { get; set; }

        [DataMember]
        public string Name { get; set; }

        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(base.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception exception)
            {
                // Same fallback as MethodInfo.ToString: the serialization error is logged and its
                // message text is returned in place of JSON.
                string message = ("Can not serialise object " + base.GetType().Name) + "!";
                Log.Instance.WriteNew(new Exception(message, exception), new object[0]);
                return message;
            }
        }
    }
}
