using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace SrvIdCaller.Tests
{
    /// <summary> The program started as its users start it (mono SrvIdCaller.exe &lt;port&gt;) with a Danjeh, a POS95x and a
    /// Tilda recorder box plugged in; a TCP event client gets each line event as a text line
    /// "1MID;&lt;n&gt;;SendClientLineEvent,&lt;device&gt;,&lt;event&gt;,&lt;line&gt;,&lt;state&gt;[,&lt;city code&gt;,&lt;phone&gt;,&lt;date&gt;]" </summary>
    public class EventClientTests
    {
        [Fact]
        public void Calls_on_each_kind_of_box_reach_a_connected_event_client()
        {
            // A fresh folder for each run, so no box file left by an earlier run is read.
            string boxes = Path.Combine(Path.GetTempPath(), "SrvIdCallerTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(boxes);
            File.WriteAllText(Path.Combine(boxes, "DIS_CallerID.1"), "");
            File.WriteAllText(Path.Combine(boxes, "POS_CIDR.devices"), "ZX [816] [2Line](5~6) Connected\n");
            File.WriteAllText(Path.Combine(boxes, "TildaRecord.COM3"), "");
            int port = ProgramRun.FreePort();
            // The quotes keep a base directory with spaces as one argument; EnvironmentVariables
            // only apply with UseShellExecute false.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SrvIdCaller.exe") + "\" " + port) { UseShellExecute = false };
            // The program reads its simulated boxes from this folder.
            start.EnvironmentVariables["CALBEVAN_CALLERID_DEVICES"] = boxes;
            // Mono's event log goes to a folder inside the boxes folder.
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(boxes, "EventLog");
            // The program never ends on its own, so it is killed in finally even when an assertion
            // fails.
            using (Process program = Process.Start(start))
            try
            {
                using (var client = new EventClient(port))
                {
                    // one message at a time: the devices raise their events on pool threads, so several could come in any order
                    Func<string, string, string[]> send = (box, message) =>
                    {
                        File.AppendAllText(Path.Combine(boxes, box), message + "\n");
                        // Fields: [0] "1MID;8;SendClientLineEvent", [1] device, [2] event, [3]
                        // line, [4] state, then city code, phone and date.
                        return client.ReadLine().Split(',');
                    };

                    string[] danjeh = send("DIS_CallerID.1", "L1CID:09121234567@");
                    Assert.True(Is(danjeh, enDeviceType.Danjeh1, "DIS001"), danjeh[1]);
                    Assert.Equal(enLineEvent.CallRecived, Event(danjeh));
                    // Fields 1 and 2 are checked by name above. "09121234567" gives city code "91"
                    // and phone "21234567"; a Danjeh call has an empty date.
                    Assert.Equal(new[] { "1MID;8;SendClientLineEvent", "1", "HookOn", "91", "21234567", "" }, danjeh.Where((f, i) => i != 1 && i != 2));

                    // the box has lines 5 and 6: line 6 is its second
                    string[] ring = send("POS_CIDR.events", "6,R1");
                    Assert.True(Is(ring, enDeviceType.POS95X, "POS816"), ring[1]);
                    Assert.Equal(enLineEvent.Ring, Event(ring));
                    Assert.Equal(new[] { "1MID;8;SendClientLineEvent", "6", "Ringing", "" }, ring.Where((f, i) => i != 1 && i != 2));
                    // "C02188776655,03151230" gives city code "21", phone "88776655" and date
                    // "03151230".
                    string[] call = send("POS_CIDR.events", "6,C02188776655,03151230");
                    Assert.Equal(enLineEvent.CallRecived, Event(call));
                    Assert.Equal(new[] { "6", "HookOn", "21", "88776655", "03151230" }, call.Skip(3));
                    string[] hookOn = send("POS_CIDR.events", "6,N35D0315");
                    Assert.Equal(enLineEvent.PhoneHookOn, Event(hookOn));
                    Assert.Equal(new[] { "6", "HookOn" }, hookOn.Skip(3));

                    // "09351112233" gives city code "93" and phone "51112233"; the date passes
                    // through as sent.
                    string[] tilda = send("TildaRecord.COM3", "2;NewCall,Number-;09351112233;1402/01/20 10:30;");
                    Assert.True(Is(tilda, enDeviceType.TildaHID, "COM3"), tilda[1]);
                    Assert.Equal(enLineEvent.CallRecived, Event(tilda));
                    Assert.Equal(new[] { "2", "HookOn", "93", "51112233", "1402/01/20 10:30" }, tilda.Skip(3));
                }
            }
            finally
            {
                program.Kill();
            }
        }

        // enum members of the same value print under either name
        private static enLineEvent Event(string[] line) => (enLineEvent)Enum.Parse(typeof(enLineEvent), line[2]);

        /// <summary> Whether the device field "&lt;type&gt; &lt;serial&gt; &lt;mode&gt;" is that device </summary>
        private static bool Is(string[] line, enDeviceType type, string serial)
        {
            // The type is parsed by its enum name, so another name of the same value matches too.
            string[] device = line[1].Split(' ');
            return (enDeviceType)Enum.Parse(typeof(enDeviceType), device[0]) == type && device[1] == serial;
        }
    }
}
