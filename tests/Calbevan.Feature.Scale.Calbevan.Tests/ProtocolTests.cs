/*
 * Exercises the SolriVel driver directly over a loopback TCP pair in which the test plays the
 * scale. The constructor connects a peer socket to a one-shot listener and hands the accepted end
 * to the driver. Each test then reads the driver's request bytes with Request and writes crafted
 * answers with Reply, built by SimulatedScale's packet helpers. Driver calls that block until an
 * answer comes run on a separate task, so the test thread stays free to answer them.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Calbevan.Feature.Scale.Calbevan.Tests
{
    /// <summary> The SolriVel driver's framing rules and its timeout, on a TCP connection whose other end the test plays </summary>
    public sealed class ProtocolTests : IDisposable
    {
        private readonly TcpClient peer;
        private readonly NetworkStream peerStream;
        private readonly SolriVel.SolriVel driver;

        public ProtocolTests()
        {
            // Port 0 lets the system pick a free port. The listener is stopped as soon as its
            // single connection is accepted.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            peer = new TcpClient();
            peer.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var client = listener.AcceptTcpClient();
            listener.Stop();
            peerStream = peer.GetStream();
            // The driver owns the accepted end of the connection, and peerStream is the scale's
            // end.
            driver = new SolriVel.SolriVel(true, "", "127.0.0.1", ref client, 0, false);
        }

        private void Reply(byte[] packet)
        {
            peerStream.Write(packet, 0, packet.Length);
        }

        private byte[] Request(int length)
        {
            var request = new byte[length];
            // Loops because a single Read may return fewer bytes than requested.
            for (int read = 0; read < length;)
                read += peerStream.Read(request, read, length - read);
            return request;
        }

        [Fact]
        public void AnswersWithAWrongChecksum_AreDroppedInBothProtocols()
        {
            // New protocol: [code, BSD of bytes 2…, length, command, data]; the weight answer with a wrong BSD is not taken.
            var weighing = new System.Threading.Tasks.Task<bool>(() => driver._GetWeight());
            // The blocking weight call runs on this task while the test reads its request and
            // replies.
            weighing.Start();
            var request = Request(4);
            Assert.Equal(new byte[] { 4, 7 }, new[] { request[2], request[3] });
            Assert.Equal(SimulatedScale.Bsd(request, 2, 4), request[1]);
            var wrong = SimulatedScale.NewProtocol(request[0], 7, BitConverter.GetBytes(9999));
            // Raising the BSD byte by one makes only the checksum wrong. The valid answer sent
            // next must be the one taken, so Answer holds 2500 rather than 9999.
            wrong[1]++;
            Reply(wrong);
            Reply(SimulatedScale.NewProtocol(request[0], 7, BitConverter.GetBytes(2500)));
            Assert.True(weighing.Result);
            Assert.Equal(new object[] { 2500 }, driver.Answer);

            // First protocol: blocks of four bytes and their CRC; a weight block with a wrong CRC is not taken.
            weighing = new System.Threading.Tasks.Task<bool>(() => driver.ReadWeight());
            weighing.Start();
            Assert.Equal(SimulatedScale.FirstProtocol(35), Request(5));
            wrong = SimulatedScale.FirstProtocol(36, 0, 0x27, 0x0F);
            // Blocks are five bytes with the CRC last, so index 9 is the CRC of the first data
            // block (bytes 5 to 8).
            wrong[9]++;
            Reply(wrong);
            // The data bytes 0x04 and 0xB0 read high byte first make 0x04B0 = 1200, the weight
            // asserted below.
            Reply(SimulatedScale.FirstProtocol(36, 0, 0x04, 0xB0));
            Assert.True(weighing.Result);
            Assert.Equal(new object[] { 1200u }, driver.Answer);
            Assert.Equal(36, driver.receiveCommandNumber);
        }

        [Fact]
        public void ABusyStatusAnsweringANewProtocolWeightRequest_IsTakenAsBusy()
        {
            var weighing = new System.Threading.Tasks.Task<bool>(() => driver._GetWeight());
            weighing.Start();
            var request = Request(4);
            // A lone data byte 0x55 in answer to command 7 is a status, not a weight, so the call
            // returns false.
            Reply(SimulatedScale.NewProtocol(request[0], 7, 0x55));
            Assert.False(weighing.Result);
            Assert.Equal(new object[] { "ترازو مشغول است" }, driver.Answer);
            Assert.True(driver.SAnswered);
        }

        [Fact]
        public void AScaleLastHeardOnAnEarlierDay_IsNoLongerAvailable()
        {
            // With the last check dated yesterday, the driver's own periodic check is expected to
            // clear both flags within the ten-second wait.
            driver.lastOnlineCheck = DateTime.Now.AddDays(-1);
            driver.isActive = true;
            var watch = Stopwatch.StartNew();
            while (driver.isActive && watch.ElapsedMilliseconds < 10000)
                System.Threading.Thread.Sleep(100);
            Assert.False(driver.isActive);
            Assert.False(driver.isAvailable);
        }

        [Fact]
        public void ACommandTheScaleDoesNotAnswer_TimesOut()
        {
            // Nothing is replied, so the firmware request goes unanswered. The 2.5 to 10 s range
            // bounds the driver's timeout.
            var watch = Stopwatch.StartNew();
            Assert.False(driver._GetFirmwareVersion());
            Assert.InRange(watch.ElapsedMilliseconds, 2500, 10000);
            Assert.True(driver.STimedOut);
            Assert.False(driver.SAnswered);
            Assert.Contains("پایان مهلت پاسخ", driver.ErrComment);
        }

        public void Dispose()
        {
            driver.Dispose();
            peer.Close();
        }
    }
}
