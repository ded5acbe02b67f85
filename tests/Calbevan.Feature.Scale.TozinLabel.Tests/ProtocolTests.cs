/*
 * Checks ScaleConnector against a SimulatedLabelScale on a loopback port, first by parsing an
 * uploaded receipt into invoice header and item fields, then by turning error replies into result
 * codes with their ErrorStrings messages. Each block connects, makes one request and disposes the
 * connector inside the simulator's using scope.
 */
using System;
using CyveVel;
using Xunit;

namespace Calbevan.Feature.Scale.TozinLabel.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void GetScaleInvoice_ParsesHeaderAndItemLines()
        {
            // Port 0 lets the system pick a free port, so the connector is given scale.Port, the
            // port actually bound.
            using (var scale = new SimulatedLabelScale(0))
            {
                // Item 1 is PLU 5, 750 g at 12345: the simulator writes its total as 750 * 12345 /
                // 1000 = 9258 (truncated from 9258.75) and its amount with three decimals, read
                // back as 0.75; item 2's 3000 g reads as 3.
                scale.AddInvoice(88, 4, new DateTime(2024, 12, 1, 9, 5, 7), new[] { 5, 750, 12345 }, new[] { 6, 3000, 200 });
                var connector = new ScaleConnector("127.0.0.1", scale.Port, false);
                Assert.Equal(0, connector.ConnectToScale().Result);

                var invoice = Assert.Single(connector.GetScaleInvoice());
                // Salesman 3 is the fixed field the simulator writes after sid in its REE line;
                // DeviceNo 1 equals the simulator's default DeviceNumber.
                Assert.Equal(new[] { 0, 88, 4, 3, 1 }, new[] { invoice.Result, invoice.FID, invoice.SID, invoice.Salesman, invoice.DeviceNo });
                Assert.Equal(new DateTime(2024, 12, 1, 9, 5, 7), DateTime.Parse(invoice.DateTime));
                Assert.Equal(2, invoice.Details.Count);
                var line = invoice.Details[0];
                Assert.Equal(new[] { 1, 5 }, new[] { line.SubID, line.PLU });
                Assert.Equal(new[] { 0.75m, 12345m, 9258m }, new[] { line.Amount, line.UnitPrice, line.TotalPrice });
                Assert.Equal("PLU5", line.PLUName);
                Assert.Equal(3m, invoice.Details[1].Amount);
                connector.Dispose();
            }
        }

        [Fact]
        public void ErrorReplies_BecomeTheirResultCodes()
        {
            using (var scale = new SimulatedLabelScale(0))
            {
                // PluReply replaces the whole PLU upload, so the connector reads this malformed
                // line verbatim; the test expects result 3.
                scale.PluReply = "\r\nDWL\tPLU\t\r\nPLU\t1\tA1\t\t3\tbad\t\r\nEND\tPLU\t\r\n";
                var connector = new ScaleConnector("127.0.0.1", scale.Port, false);
                connector.ConnectToScale();
                var reply = Assert.Single(connector.GetPLU());
                Assert.Equal(3, reply.Result);
                Assert.Equal("زمان درخواست به پایان رسید", ErrorStrings.GetError(reply.Result));
                connector.Dispose();
            }

            // Only Version differs from the default "LS2V3.05"; with it, GetPLU is expected to
            // give result 11.
            using (var scale = new SimulatedLabelScale(0) { Version = "LS2V2.10" })
            {
                var connector = new ScaleConnector("127.0.0.1", scale.Port, false);
                connector.ConnectToScale();
                var reply = Assert.Single(connector.GetPLU());
                Assert.Equal(11, reply.Result);
                Assert.Equal("این عملیات برای این مدل از ترازو عملکرد ندارد", ErrorStrings.GetError(reply.Result));
                connector.Dispose();
            }
        }
    }
}
