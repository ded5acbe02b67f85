/*
 * Describes one product for a scale memory slot; SendProductListToScale writes these fields into
 * an I7 frame.
 */
using System;

namespace DrabeRix
{
    public class ProductModel
    {
        public string ScaleName { get; set; }
        public string MemoryNumber { get; set; }
        public string Price { get; set; }
        public string Name { get; set; }
        public ProductType Type { get; set; }
        public string Code { get; set; }
        public string BarCode { get; set; }
    }
}
