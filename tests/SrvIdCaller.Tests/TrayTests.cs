/*
 * Each test starts the whole program through ProgramRun on a fresh port and drives it as a user
 * would: it writes lines into the simulated box files and clicks tray menu items, then reads back
 * the log window, the device tree or whether the service's port accepts TCP connections.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using SrvIdCaller.Forms;
using Xunit;

namespace SrvIdCaller.Tests
{
    /// <summary> The program's tray: its log window and each menu item with a handler </summary>
    public class TrayTests
    {
        [Fact]
        public void A_call_on_a_box_appears_in_the_log_window()
        {
            using (var run = new ProgramRun())
            {
                run.ShowLogWindow();
                // The program reads a line appended to the DIS box file as a call, and the log is
                // expected to name device DIS001 and the number.
                ProgramRun.Box("DIS_CallerID.1", "L1CID:09127770001@");
                ProgramRun.Wait(() => run.LogWindowText.Contains("DIS001") && run.LogWindowText.Contains("Phone=09127770001"), "call in the log window");
                Assert.True(run.Ui(() => run.Form.Visible));
            }
        }

        [Fact]
        public void Device_list_shows_each_box_with_its_lines()
        {
            using (var run = new ProgramRun())
            {
                ProgramRun.Box("POS_CIDR.events", "2,C02177770002,03151230");
                // Waits until the service holds a line with this number before opening the window,
                // so the tree is built with it.
                ProgramRun.Wait(() => run.Ui(() => run.Form.IDCallerService.Devices.Any(d => d.Lines.Any(l => l.TelFullPhone == "02177770002"))), "call on the POS box");

                // modal: true posts the click with BeginInvoke, so this thread is not held while
                // the opened window runs on the UI thread.
                run.Click("لیست دستگاه ها", modal: true);
                FrmDeviceLines list = null;
                ProgramRun.Wait(() => (list = run.Ui(() => Application.OpenForms.OfType<FrmDeviceLines>().FirstOrDefault())) != null, "device list");
                // Flattens the tree into each device node's text, followed by its line nodes
                // indented by two spaces.
                string[] nodes = run.Ui(() => list.Controls.OfType<TreeView>().Single().Nodes.Cast<TreeNode>()
                    .SelectMany(n => new[] { n.Text }.Concat(n.Nodes.Cast<TreeNode>().Select(l => "  " + l.Text))).ToArray());
                run.Ui(() => list.Close());

                int pos = Array.FindIndex(nodes, n => n.Contains(" POS816 "));
                Assert.True(pos >= 0, string.Join("\n", nodes));
                // The entry two places after the POS816 node is that device's second line node.
                Assert.Equal("  Line[2],State=HookOn,Phone=02177770002", nodes[pos + 2]);
                Assert.Contains(nodes, n => n.Contains(" DIS001 "));
            }
        }

        [Fact]
        public void Stop_ends_the_service_and_start_and_restart_start_it_again()
        {
            using (var run = new ProgramRun())
            {
                Assert.True(Accepts(run.Port));
                run.Click("IdCallerStop");
                Assert.False(Accepts(run.Port));
                run.Click("IdCallerStart");
                Assert.True(Accepts(run.Port));

                using (var client = new EventClient(run.Port))
                {
                    run.Click("IdCallerRestart");
                    // Restart closes the open event connection, so reading returns null at the end
                    // of the stream.
                    Assert.Null(client.ReadLine());
                }
                Assert.True(Accepts(run.Port));
            }
        }

        [Fact]
        public void Close_service_stops_it_and_ends_the_program()
        {
            var run = new ProgramRun();
            run.Click("بستن سرویس");
            ProgramRun.Wait(() => run.Ended, "end of the program", 30);
            // Once the program's UI thread has ended, the port no longer accepts connections.
            Assert.False(Accepts(run.Port));
        }

        private static bool Accepts(int port)
        {
            try
            {
                // Connecting succeeds only while something listens on the port, and a refused
                // connection throws SocketException.
                using (new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
