/*
 * Indexed list of ParameterInfo objects for COM clients that shares the List passed in rather than
 * copying it. MethodInfo fills one while it builds its parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace Calbevan.Feature.Base.ActivX
{
	[ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true), Guid("AAAAAAAA-BBBB-CCCC-DDDD-811100000108")]
	public class ParameterInfoCollection
	{
		public ParameterInfoCollection() : this(new List<ParameterInfo>()) { } // MethodInfo.ToString serialises it (a data contract needs this constructor)
		public ParameterInfoCollection(List<ParameterInfo> items)
		{
			this.Items = items;
		}
		List<ParameterInfo> Items;

		public ParameterInfo this[int index]
		{
			get { return this.Items[index]; }
		}
		public int Count
		{
			get { return this.Items.Count; }
		}
		public int Add(ParameterInfo method)
		{
			this.Items.Add(method);
			return this.Items.Count - 1;
		}

		public IEnumerator GetEnumerator()
		{
			// The list's struct enumerator is boxed to IEnumerator. Adding to the collection
			// during enumeration makes the enumerator throw.
			return (IEnumerator)this.Items.GetEnumerator();
		}
	}
}
