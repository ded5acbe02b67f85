/*
 * Flat, serializable description of a reflected method: its name, declaring and reflected types,
 * calling convention, return type and parameters, all as strings. It can be built from a live
 * reflection method or from a dictionary with the same keys, and ToString renders it as JSON
 * through the DataContract serializer. If serialization fails, ToString logs the error and returns
 * an error text instead. Each parameter is converted one at a time into ParameterInfo.
 */
namespace Calbevan.Feature.Base
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using Loger;

    [DataContract]
    public class MethodInfo
    {
        public MethodInfo()
        {
        }

        public MethodInfo(Dictionary<string, object> dictionary)
        {
            // Name goes through ToString, so it accepts a non-string value; the other keys are
            // cast and must hold strings or null.
            this.Name = dictionary["Name"].ToString();
            this.ReflectedType = (string) dictionary["ReflectedType"];
            this.ReturnType = (string) dictionary["ReturnType"];
            this.Attributes = (string) dictionary["Attributes"];
            this.CallingConvention = (string) dictionary["CallingConvention"];
            this.DeclaringType = (string) dictionary["DeclaringType"];
            this.Parameters = new List<ParameterInfo>();
            foreach (object obj2 in (object[]) dictionary["Parameters"])
            {
                this.Parameters.Add(new ParameterInfo((Dictionary<string, object>) obj2));
            }
        }

        /// <summary>
        /// Built from the COM-visible _MethodInfo view of a method; Attributes is not copied on
        /// this path and stays null.
        /// </summary>
        public MethodInfo(global::System.Runtime.InteropServices._MethodInfo value)
        {
            this.Name = value.Name;
            this.DeclaringType = value.DeclaringType.ToString();
            this.ReflectedType = value.ReflectedType.ToString();
            this.CallingConvention = value.CallingConvention.ToString();
            this.ReturnType = value.ReturnType.ToString();
            this.Parameters = new List<ParameterInfo>();
            foreach (global::System.Reflection.ParameterInfo info in value.GetParameters())
            {
                this.Parameters.Add(new ParameterInfo(info));
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DeclaringType { get; set; }

        [DataMember]
        public string ReflectedType { get; set; }

        [DataMember]
        public string Attributes { get; set; }

        [DataMember]
        public string CallingConvention { get; set; }

        [DataMember]
        public string ReturnType { get; set; }

        [DataMember]
        public List<ParameterInfo> Parameters { get; set; }

        public override string ToString()
        {
            try
            {
                // GetType() gives the runtime type, so a derived class's own data members are
                // serialized too.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(base.GetType());
                MemoryStream stream = new MemoryStream();
                serializer.WriteObject(stream, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception exception)
            {
                string message = ("Can not serialise object " + base.GetType().Name) + "!";
                // The error text replaces the JSON as the return value, so callers always get a
                // string rather than an exception.
                Log.Instance.WriteNew(new Exception(message, exception), new object[0]);
                return message;
            }
        }
    }
}
