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
        public void ALineWithoutSecondItem_AndAGarbledRegister()
        {
            // With no second line, its fields stay zeros and the parser yields one item.
            var oneLine = ScaleDevice.RegisterParser(ScaleStore.Ticket(5, 100, DateTime.Now, new[] { 9, 1000, 100, 100, 0 }));
            Assert.Equal(9, oneLine.Items.Single().goodCode);

            // The header is right but every field is unreadable. The parser still returns a number
            // of 0 and no items.
            var garbled = ScaleDevice.RegisterParser("01HV000" + new string('x', 123));
            Assert.Equal(0, garbled.factorNumber);
            Assert.Empty(garbled.Items);
        }
    }
}
