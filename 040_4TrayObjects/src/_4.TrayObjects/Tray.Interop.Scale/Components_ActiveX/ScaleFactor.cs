/*
 * Holds one scale record as COM-visible string fields, such as totals, tax, date and cashier,
 * along with its line items. All values stay text, so no parsing or validation happens here.
 * Callers fill it by setting properties and adding FactorItem entries to Items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    #region  ScaleFactor

    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000102")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ScaleFactor
    {
        public ScaleFactor()
        {
        }
        /// <summary>
        /// Starts as an empty collection, so callers can Add items without creating one first.
        /// </summary>
        public FactorItemCollection Items { get; set; } = new FactorItemCollection(new List<FactorItem>());
        public string ScaleName { get; set; }
        public string ScaleMac { get; set; }
        public string MemoryNumber { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string Cashier { get; set; }
        public string Number { get; set; }
        public string SumTotal { get; set; }
        public string ProductCount { get; set; }
        public string Tax { get; set; }
        public string Off { get; set; }
        public string SumAll { get; set; }
    }

    #endregion
}
