using System;
using System.Linq;
using Calbevan.Feature.Scale.Dalbebex.Requires;
using Xunit;

namespace Calbevan.Feature.Scale.Dalbebex.Tests
{
    /// <summary>The ticket register the scale hands to ReadRegister, as ScaleDevice.RegisterParser turns it into an invoice.</summary>
    public class RegisterLayoutTests
    {
        [Fact]
        public void ATicketRegister_GivesTheInvoiceNumberTotalDateAndTwoLines()
        {
            var register = ScaleStore.Ticket(4711, 98500, new DateTime(2025, 1, 9, 8, 5, 0), new[] { 120, 2350, 94000, 40000, 0 }, new[] { 7, 3, 4500, 1500, 1 });

            var factor = new ScaleFactor(ScaleDevice.RegisterParser(register));

            Assert.Equal(new[] { "4711", "98500", "25/01/09", "08:05", "2" }, new[] { factor.Number, factor.SumTotal, factor.Date, factor.Time, factor.ProductCount });
            Assert.Equal(new[] { "120", "2.35", "94000", "40000" }, new[] { factor.Items[0].ProductCode, factor.Items[0].WeightOrCount, factor.Items[0].Price, factor.Items[0].UnitPrice });
            Assert.Equal(new[] { "7", "3", "4500", "1500" }, new[] { factor.Items[1].ProductCode, factor.Items[1].WeightOrCount, factor.Items[1].Price, factor.Items[1].UnitPrice });
        }

        [Fact]
        public void ALineWithoutSecondItem_AndAGarbledRegister()
        {
            var oneLine = ScaleDevice.RegisterParser(ScaleStore.Ticket(5, 100, DateTime.Now, new[] { 9, 1000, 100, 100, 0 }));
            Assert.Equal(9, oneLine.Items.Single().goodCode);

            var garbled = ScaleDevice.RegisterParser("01HV000" + new string('x', 123));
            Assert.Equal(0, garbled.factorNumber);
            Assert.Empty(garbled.Items);
        }
    }
}
