/*
 * Wraps generic lists in COM-visible classes, because COM clients cannot use List<T> directly.
 * Each wrapper keeps a reference to the list passed in and offers indexed read, Count, Add and
 * non-generic enumeration over it. ScaleProductCollection can also be converted back to its list
 * implicitly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    #region Components

    #region  FactorItemCollection

    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000105")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class FactorItemCollection
    {
        List<FactorItem> Items;

        public FactorItemCollection(List<FactorItem> devices)
        {
            // Only the reference is stored, so items added here also appear in the caller's list,
            // and the reverse is also true.
            Items = devices;
        }

        public FactorItem this[int index]
        {
            get
            {
                return Items[index];
            }
        }

        public int Count
        {
            get
            {
                return Items.Count;
            }
        }

        public int Add(FactorItem device)
        {
            Items.Add(device);
            // Returns the position of the new item. For example, adding to an empty list returns
            // 0.
            return Items.Count - 1;
        }

        /// <summary>
        /// Returns the non-generic IEnumerator, so both COM clients and foreach can iterate the
        /// items.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    #endregion

    #region  ScaleProductCollection

    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000104")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[System.Runtime.Serialization.DataContract]
    public class ScaleProductCollection
	{
		List<ScaleProduct> Items;

		public ScaleProductCollection(List<ScaleProduct> items)
		{
			Items = items;
		}

		public ScaleProduct this[int index]
		{
			get
			{
				return Items[index];
			}
		}

		public int Count
		{
			get
			{
				return Items.Count;
			}
		}

        public int Add(ScaleProduct product)
        {
            Items.Add(product);
            return Items.Count - 1;
        }

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		/// <summary>
		/// Gives back the same list instance, not a copy. Converting a null collection throws
		/// NullReferenceException.
		/// </summary>
		public static implicit operator List<ScaleProduct>(ScaleProductCollection v)
		{
			return v.Items;
		}
	}
    #endregion

    #endregion
}
