/*
 * Each test gets a terminal from Create, pays a valid amount and then zero, and checks the getters
 * after each payment. The getters report the latest payment, so after the declined zero payment
 * the trace or card number is expected to be empty. Two tests create a LAN terminal with a
 * non-numeric port and check that the error appears without, or instead of, a started payment.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Xunit;

namespace Pos.Tests
{
    // Pays through each supported terminal type as a host program does: MainClass.GetPosInstance, Pay, wait while
    // IsBusy, then read the getters (no owner window: PostMessage does not exist under Mono).
    public class PayTests
    {
        static IPos Create(PosType type, string connection)
        {
            IPos pos;
            // The instance comes back through the out parameter, and the return value of
            // GetPosInstance is not checked.
            MainClass.GetPosInstance(type, connection, IntPtr.Zero, out pos);
            Assert.NotNull(pos);
            return pos;
        }

        static void Pay(IPos pos, int amount)
        {
            // Pay must return 1 to have started. If it does not, the assertion shows the
            // terminal's system error.
            Assert.True(1 == pos.Pay(amount, ""), pos.GetSystemErrorMessage());
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms for up to 20 seconds.
            while (pos.IsBusy() != 0 && watch.Elapsed < TimeSpan.FromSeconds(20))
                Thread.Sleep(20);
            // Fails if the terminal is still busy at the deadline, so the getters are never read
            // mid-payment.
            Assert.Equal(0, pos.IsBusy());
        }

        [Theory]
        [InlineData(PosType.Irankish_AMP, "/dev/ttyS0;SN100;61000321;A200")]
        [InlineData(PosType.Irankish_PAX_S800, "127.0.0.1;8888;SN100;61000321;A200")]
        public void IranKishPaysAndReadsApprovedAndDeclinedResponses(PosType type, string connection)
        {
            var pos = Create(type, connection);
            Assert.Equal((int)type, pos.GetPosType());
            Pay(pos, 150000);
            Assert.Equal(0, pos.HaveError());
            Assert.Equal("0", pos.GetDeviceResposeCode());
            Assert.Equal("تراکنش موفق", pos.GetDeviceResposeMessage());
            // The terminal number is the 61000321 field of the connection string.
            Assert.Equal("61000321", pos.GetTerminalNumber());
            Assert.Equal("603799******1234", pos.GetPAN());
            Assert.Matches("^[0-9]{6}$", pos.GetTraceNumber());
            // The reference number is expected to end with the six-digit trace number.
            Assert.EndsWith(pos.GetTraceNumber(), pos.GetReferenceNumber());

            Pay(pos, 0);
            // Amount 0 is declined, and HaveError reports -100.
            Assert.Equal(-100, pos.HaveError());
            Assert.Equal("داده نامعتبر", pos.GetDeviceResposeMessage());
            Assert.Equal("", pos.GetTraceNumber());
            pos.Dispose();
        }

        /// <summary>
        /// The third value is what GetAssignedPort should report: a LAN address without a port gets
        /// :1362, while a serial path stays as given.
        /// </summary>
        [Theory]
        [InlineData(PosType.Parsian_Lan, "127.0.0.1", "127.0.0.1:1362")]
        [InlineData(PosType.Parsian_Serial, "/dev/ttyS0", "/dev/ttyS0")]
        public void ParsianV1PaysAndReadsApprovedAndDeclinedResponses(PosType type, string connection, string port)
        {
            var pos = Create(type, connection);
            Assert.Equal(port, pos.GetAssignedPort());
            Pay(pos, 150000);
            Assert.Equal(0, pos.HaveError());
            Assert.Equal("00", pos.GetDeviceResposeCode());
            Assert.Equal("603799", pos.GetBIN());
            Assert.Equal("1234", pos.GetPAN());
            Assert.Equal("61000123", pos.GetTerminalNumber());
            Assert.Equal("000000610001234", pos.GetMerchantID());
            Assert.Matches("^[0-9]{6}$", pos.GetTraceNumber());

            Pay(pos, 0);
            // A zero amount makes HaveError report 64 for this terminal.
            Assert.Equal(64, pos.HaveError());
            Assert.Equal("مبلغ تراکنش مجاز نمی باشد", pos.GetDeviceResposeMessage());
            Assert.Equal("", pos.GetTraceNumber());
        }

        [Fact]
        public void ParsianV1ReportsABadLanPortAsASystemError()
        {
            var pos = Create(PosType.Parsian_Lan, "127.0.0.1:port");
            // The error is there right after creation, with no Pay. The expected text ends in a
            // space, which is matched exactly.
            Assert.Equal("پورت وارد شده در فرمت صحیح نمی باشد ", pos.GetSystemErrorMessage());
        }

        [Fact]
        public void ParsianV1PayThatCannotBeSentIsNotStartedAndIsAnError()
        {
            var pos = Create(PosType.Parsian_Lan, "127.0.0.1:port");
            // The payment is not started, so Pay returns 0 rather than 1 and the error is already
            // set.
            Assert.Equal(0, pos.Pay(150000, ""));
            Assert.NotEqual(0, pos.HaveError());
        }

        [Fact]
        public void AsanPardakhtPaysAndReadsApprovedAndDeclinedResponses()
        {
            var pos = Create(PosType.AsanPardakht_VX520, "127.0.0.1:17000");
            // One second of slack on each side covers the timestamp having whole-second
            // resolution.
            var before = DateTime.Now.AddSeconds(-1);
            Pay(pos, 150000);
            Assert.Equal(0, pos.HaveError());
            Assert.Equal("PAY_SUCCESS", pos.GetPosErrorMessage());
            Assert.Equal("0", pos.GetDeviceResposeCode());
            Assert.Equal("603799******1234", pos.GetCardNumber());
            Assert.Equal("61000123", pos.GetTerminalNumber());
            Assert.Matches("^[0-9]{6}$", pos.GetTraceNumber());
            Assert.Matches("^[0-9]{12}$", pos.GetReferenceNumber());
            // The terminal records the date and time the payment was sent with (24-hour clock).
            var date = DateTime.ParseExact(pos.GetTransactionDate(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            Assert.InRange(date, before, DateTime.Now.AddSeconds(1));

            Pay(pos, 0);
            // A declined payment here gives HaveError -1 and device code "12".
            Assert.Equal(-1, pos.HaveError());
            Assert.Equal("12", pos.GetDeviceResposeCode());
            Assert.Equal("تراکنش نامعتبر", pos.GetDeviceResposeMessage());
            Assert.Equal("", pos.GetCardNumber());
        }
    }
}
