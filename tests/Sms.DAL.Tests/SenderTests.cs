/*
 * Drives the two senders through Settings.Default, which each test fills before it constructs the
 * sender: the user and the encrypted password for the gateway client, the port and the baud rate
 * for the modem sender. The gateway tests check a connection test, a send with its returned ids, a
 * delivery report and an error number. The modem test sends, reconnects after Disconnect, waits
 * for a delivery event and reads the inbox of the modem object whose port it uses.
 */
using System;
using System.Linq;
using System.Threading;
using Calbevan.Feature.Communication.Gsm.Tests;
using Sms.Common;
using Sms.Common.Exceptions;
using Sms.DAL.ObveLin.Adapter;
using Xunit;

namespace Sms.DAL.Tests
{
    /// <summary>The two senders the SMS tray (053) drives: the SMS gateway web service and the GSM modem.</summary>
    public class SenderTests
    {
        /// <summary>
        /// The delivery report asks for the sent id and for one 1000 higher, which the send didn't
        /// return; the expected statuses 1 and 0 follow the order of the ids.
        /// </summary>
        [Fact]
        public void TheGatewaySendsAndReportsDelivery()
        {
            Settings.Default.User = "user";
            Settings.Default.Pass = CommonFunc.Encrypt("secret", true);
            var web = new WebServiceCalbevan();

            int flag = 0;
            // Only the returned bool is checked; the flag passed by ref isn't.
            Assert.True(web.WebServiceCheckConnection(ref flag));
            long[] ids;
            web.WebServiceSendSms(out ids, new[] { "سلام" }, new[] { "09121234567" });
            Assert.True(ids[0] > 0);
            int[] status;
            web.WebServiceDeliveryReport(out status, new[] { ids[0], ids[0] + 1000 });
            Assert.Equal(new[] { 1, 0 }, status);
        }

        [Fact]
        public void AGatewayErrorReachesTheCallerWithItsNumber()
        {
            Settings.Default.User = "user";
            Settings.Default.Pass = CommonFunc.Encrypt("", true); // a saved empty password: the gateway refuses it
            long[] ids;
            var error = Assert.Throws<ExceptionWebServiceError>(() => new WebServiceCalbevan().WebServiceSendSms(out ids, new[] { "x" }, new[] { "09121234567" }));
            // The gateway's refusal reaches the caller as this exception, with the gateway's error
            // number 1 in LastErrorID.
            Assert.Equal(1, error.LastErrorID);
        }

        [Fact]
        public void TheModemSendsReadsItsInboxAndReportsDelivery()
        {
            using (var modem = new ModemOnPty())
            {
                Settings.Default.ComPort = modem.PortName;
                Settings.Default.BaudRate = 9600;
                using (var sender = new ModemCalbevan())
                {
                    Assert.True(sender.IsConnected);
                    NorleRiaNewDeliveryReportEventArgs report = null;
                    // The report event may come after Deliver returns, so the handler stores it
                    // and sets this event, and the test waits up to 10 seconds before reading
                    // report.
                    var reported = new ManualResetEventSlim();
                    sender.NewDeliveryReport += (s, e) => { report = e; reported.Set(); };

                    string result;
                    sender.SendMessage(out result, "پیام آزمایشی", "09121234567", true);
                    Assert.Equal("1", result);
                    Assert.Equal(Tuple.Create(1, "09121234567", "پیام آزمایشی"), modem.Sent.Single());
                    sender.Disconnect(); // as the send loop does after each batch: the next one connects again
                    Assert.True(sender.IsConnected);

                    modem.Deliver(1, 0);
                    Assert.True(reported.Wait(10000));
                    Assert.True(report.Status);
                    Assert.Equal("09121234567", report.Phone);

                    modem.Receive("+989351112233", "first");
                    modem.Receive("+989351112244", "second");
                    string[] messages, numbers, dates, times;
                    sender.GetInbox(out messages, out numbers, out dates, out times);
                    Assert.Equal(new[] { "first", "second" }, messages);
                    // Numbers come back without the leading plus: +989351112233 is read as
                    // 989351112233.
                    Assert.Equal(new[] { "989351112233", "989351112244" }, numbers);
                    Assert.Equal(CommonFunc.MiladiToShamsi(new DateTime(2024, 3, 20)), dates[0]);
                    Assert.Empty(modem.Inbox); // read messages are deleted from the SIM
                }
            }
        }
    }
}
