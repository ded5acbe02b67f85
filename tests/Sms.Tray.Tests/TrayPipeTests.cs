using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Pipes;
using Calbevan.Communication.IPC;
using Sms.Common;
using Xunit;

namespace Sms.Tray.Tests
{
    /// <summary> The pipe between the Payamak UI (047, through Sms.Common) and the SMS tray: App serves it and compares each
    /// message with the names of its string table (WPF does not run here: the comparison is App.OnIpcMessageReceived's). </summary>
    public class TrayPipeTests
    {
        /// <summary>
        /// The expected names come from the tray's own string table, so a changed entry there fails
        /// this test.
        /// </summary>
        private static string Table(int offset) => ResourceLookup.StringTable.aUO1ZkuFNR(offset);

        [Fact]
        public void CommandsOfThePayamakUI_ArriveUnderTheNamesTheTrayAnswers_WithTheirArguments()
        {
            Assert.Equal(CommonFunc.SmsTrayPipeName, Table(0)); // the pipe CommonFunc.WriteToSystemTray writes to

            // The same pipe classes, under a name of this test's own (the tray's name is one per machine).
            var pipeName = "SmsTrayPipe.Test" + Guid.NewGuid().ToString("N");
            // The handler runs on the pipe's thread. Messages are handed over through a blocking
            // collection, and each take waits up to 20 s.
            var received = new BlockingCollection<IPCMessage>();
            var tray = new IPCPipeLineServer(pipeName, PipeDirection.InOut, 1);
            tray.Connect();
            tray.OnMessageResive += (sender, e) => received.Add(e.Message);
            var ui = new IPCPipeLineClient(pipeName, PipeDirection.InOut);
            try
            {
                ui.Connect();
                ui.WriteMessage(new IPCMessage(IPCMessageCodes.ReloadSettingTransmitterServices));
                ui.WriteMessage(new IPCMessage(IpcCommandAction.SignInSignupSendSMS, new object[] { "09121234567", true }));
                ui.WriteMessage(new IPCMessage("TelegramLogOut"));

                var messages = new List<IPCMessage>();
                // Messages are taken in the order written, so the indexes below match the three
                // writes.
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(received.TryTake(out IPCMessage message, 20000), "message " + i + " did not arrive");
                    messages.Add(message);
                }

                Assert.Equal(Table(394), messages[0].Message); // reload the settings, configure the modem again
                Assert.Equal(Table(216), messages[1].Message); // Telegram: log in with this phone number
                // The arguments arrive as a List<object>, not as the array that was written.
                var arguments = (List<object>)messages[1].Arguments;
                Assert.Equal("09121234567", arguments[0].ToString());
                Assert.True((bool)arguments[1]);
                Assert.Equal(Table(320), messages[2].Message); // Telegram: log out
            }
            finally
            {
                // The client is closed first, then the server, in both the passing and the failing
                // case.
                ui.Close();
                tray.Close();
            }
        }
    }
}
