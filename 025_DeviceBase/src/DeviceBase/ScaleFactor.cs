// Calmenia invoice (missing from the first commit; the other drivers' ScaleFactor is the model): a FactorModel of the
// DrabeRix driver as the feature's ScaleFactorBase.
using System.Linq;
using Calbevan.Feature.Base;
using DrabeRix;

namespace Calbevan.Feature.Scale.Calmenia
{
    public class ScaleFactor : ScaleFactorBase, IScaleFactor
    {
        public ScaleFactor(FactorModel factor)
        {
            MemoryNumber = factor.MemoryNumber;
            ScaleName = factor.ScaleName;
            Date = factor.Date;
            Time = factor.Time;
            Cashier = factor.Cashier;
            Number = factor.Number;
            SumTotal = factor.SumTotal;
            ProductCount = factor.ProductCount;
            Tax = factor.Tax;
            Off = factor.Off;
            SumAll = factor.SumAll;
            Items = factor.Items.Select(item => new FactorItemBase
            {
                MemoryNumber = item.MemoryNumber,
                WeightOrCount = item.WeightOrCount,
                UnitPrice = item.UnitPrice,
                Price = item.Price,
                ProductCode = item.ProductCode
            }).ToList();
        }
    }
}
