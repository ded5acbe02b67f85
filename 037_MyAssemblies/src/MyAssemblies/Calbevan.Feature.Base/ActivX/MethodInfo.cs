/*
 * Carries a method's description as plain strings for COM clients, built either from a reflected
 * method or from a name-to-value dictionary, with its parameters held in a ParameterInfoCollection
 * of ParameterInfo entries. ToString renders the object as JSON, or falls back to a logged error
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Calbevan.Feature.Base.ActivX
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[Guid("AAAAAAAA-BBBB-CCCC-DDDD-811100000107")]
	public class MethodInfo
	{
		/// <summary>
		/// The parameterless constructor leaves every property null, including Parameters, so
		/// callers must assign Parameters before adding to it.
		/// </summary>
		public MethodInfo()
		{
		}

		/// <summary>
		/// Every key read here must be present or the indexer throws KeyNotFoundException. Name
		/// accepts any non-null value through ToString, while the other entries must be strings or
		/// null, or the cast throws.
		/// </summary>
		public MethodInfo(Dictionary<string, object> dictionary)
		{
			this.Name = dictionary["Name"].ToString();
			this.ReflectedType = (string)dictionary["ReflectedType"];
			this.ReturnType = (string)dictionary["ReturnType"];
			this.Attributes = (string)dictionary["Attributes"];
			this.CallingConvention = (string)dictionary["CallingConvention"];
			this.DeclaringType = (string)dictionary["DeclaringType"];
			this.Parameters = new ParameterInfoCollection(new List<ParameterInfo>());
			// Parameters must hold an object array whose elements are each a Dictionary<string,
			// object> in the form the ParameterInfo dictionary constructor reads. A null array
			// throws as the loop starts.
			object[] ps = (object[])dictionary["Parameters"];
			foreach (object val in ps)
			{
				this.Parameters.Add(new ParameterInfo((Dictionary<string, object>)val));
			}
		}

		public MethodInfo(System.Runtime.InteropServices._MethodInfo value)
		{
			this.Name = value.Name;
			this.DeclaringType = value.DeclaringType.ToString();
			this.ReflectedType = value.ReflectedType.ToString();
			this.CallingConvention = value.CallingConvention.ToString();
			this.ReturnType = value.ReturnType.ToString();
			this.Parameters = new ParameterInfoCollection(new List<ParameterInfo>());

			foreach (var item in value.GetParameters())
			{
				this.Parameters.Add(new ParameterInfo(item));
			}
		}

		public string Name { get; set; }
		public string DeclaringType { get; set; }
		public string ReflectedType { get; set; }
		public string Attributes { get; set; }
		public string CallingConvention { get; set; }
		public string ReturnType { get; set; }
		public ParameterInfoCollection Parameters { get; set; }
		public override string ToString()
		{
			try
			{
				System.Runtime.Serialization.Json.DataContractJsonSerializer serialiser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(this.GetType());
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				serialiser.WriteObject(ms, this);
				return System.Text.Encoding.UTF8.GetString(ms.ToArray());
			}
			catch (System.Exception ex)
			{
				string exc = "Can not serialise object " + this.GetType().Name + "!";
				Calbevan.Loger.Log.Instance.WriteNew(new System.Exception(exc, ex));
				return exc;
			}
		}
	}
}
