/*
 * Describes a product stored in a scale memory slot. Price and codes are strings, Type classifies
 * the product, and Shortcut ties it to a hot key.
 */
using System.Runtime.InteropServices;

namespace Calbevan.Feature.Base
{
    [ComVisible(true)]
    public interface IScaleProduct
    {
        string ScaleName { get; set; }
        string MemoryNumber { get; set; }
        string ScaleID { get; set; }
        string Price { get; set; }
        string Name { get; set; }
        EnProductType Type { get; set; }
        string Code { get; set; }
        string BarCode { get; set; }
        ScaleHotKey Shortcut { get; set; }
    }
}
