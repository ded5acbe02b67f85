/*
 * Indexed, growable list of MethodInfo objects exposed to COM. It wraps the caller's List without
 * copying it, so changes made through either reference are seen by both.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace Calbevan.Feature.Base.ActivX
{
	[ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true), Guid("806C6E8C-A3C3-4369-BC82-455043F18598")]
	public class MethodInfoCollection
	{
		public MethodInfoCollection(List<MethodInfo> items)
		{
			this.Items = items;
		}
		List<MethodInfo> Items;

		public MethodInfo this[int index]
		{
			get { return this.Items[index]; }
		}
		public int Count
		{
			get { return this.Items.Count; }
		}
		public int Add(MethodInfo method)
		{
			this.Items.Add(method);
			// Returns the new item's index, so adding to a two-item list returns 2.
			return this.Items.Count - 1;
		}

		public IEnumerator GetEnumerator()
		{
			return (IEnumerator)this.Items.GetEnumerator();
		}
	}
}
