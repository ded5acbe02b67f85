/*
 * Describes one COM-visible scale product, with its identifying strings, price and type, and an
 * optional ScaleHotKey. Lists of these are wrapped by ScaleProductCollection.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    #region  ScaleProduct

    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000101")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ScaleProduct
    {
        public ScaleProduct()
        {
        }
        public string ScaleName { get; set; }
        public string MemoryNumber { get; set; }
        public string Price { get; set; }
        public string Name { get; set; }
        public EnProductType Type { get; set; }
        public string Code { get; set; }
        public string BarCode { get; set; }
        /// <summary>
        /// No default value is set, so this stays null until a caller assigns it.
        /// </summary>
        public ScaleHotKey Shortcut { get; set; }
    }

    #endregion
}
