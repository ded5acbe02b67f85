/*
 * Describes one method parameter by its type name and its name. It is built from a reflected
 * parameter or from a dictionary, and renders itself as JSON through ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Calbevan.Feature.Base.ActivX
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[Guid("AAAAAAAA-BBBB-CCCC-DDDD-811100000109")]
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
			// Both keys must exist and hold non-null values, since each is read through ToString.
			this.Name = item["Name"].ToString();
			this.ParameterType = item["ParameterType"].ToString();
		}

		public string ParameterType { get; set; }
		public string Name { get; set; }

		public override string ToString()
		{
			try
			{
				// On failure the caught exception is logged, wrapped in a message naming the type,
				// and that message is returned instead of JSON.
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
