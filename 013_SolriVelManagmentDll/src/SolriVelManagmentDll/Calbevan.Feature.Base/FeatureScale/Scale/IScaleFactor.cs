/*
 * Describes a sales factor read from a scale. Header fields such as date, cashier and totals are
 * kept as strings, and Items holds the factor's lines as FactorItemBase.
 */
using System.Collections.Generic;
namespace Calbevan.Feature.Base
{
    public interface IScaleFactor
    {
            string ScaleMac { get; set; }
            string MemoryNumber { get; set; }
            string Date { get; set; }
            string Time { get; set; }
            string ScaleName { get; set; }
            string Cashier { get; set; }
            string Number { get; set; }
            string SumTotal { get; set; }
            string ProductCount { get; set; }
            string Tax { get; set; }
            string Off { get; set; }
            string SumAll { get; set; }
            List<FactorItemBase> Items { get; set; }
    }
}
