/*
 * Defines zero as the product code for a scale with no defined product.
 */
namespace Calbevan.Feature.Scale.Define
{
    public static class DefaultValues
    {
        public const int SCALE_NOT_DEFINED_PRODUCT_CODE = 0;
    }
}
