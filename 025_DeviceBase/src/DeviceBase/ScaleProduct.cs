// Calmenia product (missing from the first commit; the other drivers' ScaleProduct/ScaleProductUtils are the model):
// a ProductModel of the DrabeRix driver as the feature's ScaleProductBase, and back.
using System.Collections.Generic;
using System.Linq;
using Calbevan.Feature.Base;
using DrabeRix;

namespace Calbevan.Feature.Scale.Calmenia
{
    /// <summary>
    /// Copies one ProductModel into the feature's product shape field by field, with no validation,
    /// so null strings or out-of-range numbers pass through unchanged.
    /// </summary>
    public class ScaleProduct : ScaleProductBase, IScaleProduct
    {
        public ScaleProduct(ProductModel product)
        {
            ScaleName = product.ScaleName;
            MemoryNumber = product.MemoryNumber;
            Price = product.Price;
            Name = product.Name;
            // The two product-type enums are matched by numeric value through int, not by name; a
            // driver value with no EnProductType member stays as an undefined numeric value.
            Type = (EnProductType)(int)product.Type;
            Code = product.Code;
            BarCode = product.BarCode;
        }
    }

    public static class ScaleProductUtils
    {
        public static List<ScaleProductBase> GetProducts(List<ProductModel> items, string scaleName, string mac)
        {
            // The object initializer runs after the constructor, so the ScaleName copied from the
            // ProductModel is replaced by scaleName, and ScaleID is set to the mac argument.
            return items.Select(item => (ScaleProductBase)new ScaleProduct(item) { ScaleName = scaleName, ScaleID = mac }).ToList();
        }

        public static List<ProductModel> GetProducts(List<IScaleProduct> scaleProducts, string scaleName)
        {
            // In this direction ScaleName comes from the argument, not the items, and only these
            // seven fields are set, so no ScaleID is carried back.
            return scaleProducts.Select(item => new ProductModel
            {
                ScaleName = scaleName,
                MemoryNumber = item.MemoryNumber,
                Price = item.Price,
                Name = item.Name,
                Type = (ProductType)(int)item.Type,
                Code = item.Code,
                BarCode = item.BarCode
            }).ToList();
        }
    }
}
