/*
 * Tests the communication ActiveX object against a simulated GSM modem on a pseudo-terminal.
 * ConnectedModem is one fixture shared by all tests in the class: it subscribes to the object's
 * events, initialises it without a database, connects it through a settings JSON that names the
 * modem's port as DeviceID, and waits until the device reports ready. Each test then calls one
 * method by port name and checks either the return value or the event text recorded in Events. The
 * "Service" collection keeps these tests from running in parallel with the others in that
 * collection.
 */
using System;
using System.Linq;
using Calbevan.Feature.Communication.Gsm.Tests;
using Calbevan.Tests;
using Calbevan.Tray.Interop.Communication.ActiveX;
using Xunit;

namespace Calbevan.Tray.Interop.Tests
{
    /// <summary> A CalbevanCommunicationActiveX with a GSM modem, connected by its settings (RefreshSettings → ConnectToCommunication) </summary>
    public sealed class ConnectedModem : IDisposable
    {
        public readonly CalbevanCommunicationActiveX Communication = new CalbevanCommunicationActiveX();
        public readonly Events Events = new Events();
        public readonly ModemOnPty Modem;

        public ConnectedModem()
        {
            Modem = new ModemOnPty();
            // Handlers are attached before Init and RefreshSettings, so events raised while
            // connecting are recorded too.
            Communication.OnTest += argument => Events.Add("OnTest", argument);
            Communication.OnGetMethods += methods => Events.Add("OnGetMethods", methods.Count);
            // Only deviceID, phone and text are recorded, which gives WaitFor's
            // "OnGetMessage|port|phone|text" form.
            Communication.OnGetMessage += (location, deviceID, phone, reference, sequence, text, time, parts) => Events.Add("OnGetMessage", deviceID, phone, text);
            Communication.OnGetUSSDResponse += (location, deviceID, message, status) => Events.Add("OnGetUSSDResponse", deviceID, message);
            Communication.Init(RunningService.NoDatabase);
            // The modem's port name serves as DeviceID, so later calls name the device by Port.
            Communication.RefreshSettings($"{{\"ServiceLocation\":\"127.0.0.1\",\"DeviceID\":\"{Modem.PortName}\",\"DeviceType\":\"GSM\",\"DeviceModel\":\"Gsm\",\"BaudRate\":\"9600\"}}");
            Events.Retry(() => Assert.True(Communication.IsDeviceReady("127.0.0.1", Modem.PortName)));
        }

        /// <summary>
        /// The object is closed before the modem it talks to.
        /// </summary>
        public void Dispose()
        {
            Communication.Close();
            Modem.Dispose();
        }
    }

    [Collection("Service")]
    public class CommunicationTests : IClassFixture<ConnectedModem>
    {
        private readonly ConnectedModem connected;
        private CalbevanCommunicationActiveX Communication => connected.Communication;
        private string Port => connected.Modem.PortName;

        public CommunicationTests(ConnectedModem connected) { this.connected = connected; }

        [Fact]
        public void SendMessage_GoesOutThroughTheModem_AndGivesItsReference()
        {
            var reference = Communication.SendMessage("127.0.0.1", Port, "09121234567", "salam");
            var sent = connected.Modem.Sent.Last();
            Assert.Equal(("09121234567", "salam"), (sent.Item2, sent.Item3));
            // The returned reference is the number of the last message the modem saw sent, as a
            // string.
            Assert.Equal(sent.Item1.ToString(), reference);
        }

        [Fact]
        public void SendUSSD_ReturnsTheNetworkReply_AndRaisesOnGetUSSDResponse()
        {
            // The modem's reply is set before the request so the USSD code finds it.
            connected.Modem.UssdReplies["*140*11#"] = "credit 12000";
            Assert.Contains("credit 12000", Communication.SendUSSD("127.0.0.1", Port, "*140*11#", 5000));
            Assert.Equal($"OnGetUSSDResponse|{Port}|credit 12000", connected.Events.WaitFor("OnGetUSSDResponse"));
        }

        [Fact]
        public void IncomingMessage_IsReadFromTheSim_AndRaisesOnGetMessage()
        {
            connected.Modem.Receive("+989357654321", "call me");
            // The sender is expected unchanged, in its +98 form.
            Assert.Equal($"OnGetMessage|{Port}|+989357654321|call me", connected.Events.WaitFor("OnGetMessage"));
        }

        [Fact]
        public void DynamicalMethod_GivesThePlainResult_TheSimsSmsCentre()
        {
            Assert.Equal(new object[] { "+989350001500" }, Communication.DynamicalMethod("127.0.0.1", Port, "GetMobileCenter"));
        }

        [Fact]
        public void TestAndGetMethods_AnswerAsEvents()
        {
            Communication.Test("127.0.0.1", Port, "salam");
            Assert.Equal("OnTest|salam", connected.Events.WaitFor("OnTest"));
            Communication.GetMethods("127.0.0.1", Port);
            // OnGetMethods records the method count as its second '|' field.
            Assert.True(int.Parse(connected.Events.WaitFor("OnGetMethods").Split('|')[1]) > 3);
        }
    }
}
