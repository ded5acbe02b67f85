/*
 * Defines one COM-visible line item of scale data as five string properties. It is created with an
 * empty constructor and filled by setting properties. Instances are gathered in a
 * FactorItemCollection.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    #region  FactorItem

    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000103")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class FactorItem
    {
        public FactorItem()
        {
        }
        /// <summary>
        /// Fixed DispId values give late-bound COM callers stable dispatch IDs for each property,
        /// whatever the member order.
        /// </summary>
        [DispId(210010)]
        public string MemoryNumber { get; set; }
        [DispId(210020)]
        public string WeightOrCount { get; set; }
        [DispId(210030)]
        public string UnitPrice { get; set; }
        [DispId(210040)]
        public string Price { get; set; }
        [DispId(210050)]
        public string ProductCode { get; set; }
    }

    #endregion
}
