using System.Linq;
using SrvIdCaller.Classes;
using Xunit;

namespace SrvIdCaller.Tests
{
    /// <summary> The line state the Tilda devices keep as their box reports hook off and hook on </summary>
    public class TildaLineTests
    {
        [Fact]
        public void Hook_on_puts_the_recorder_line_back_on_hook()
        {
            using (new ProgramRun())
            {
                var device = new ClsTHidRecDevice(enDeviceMode.CIDMd, "COM7");
                device.OnHookOffRise(1);
                device.OnHookOnRise(1);
                // Single also fails the test if the device holds anything other than exactly one
                // line.
                Assert.Equal(enLineState.HookOn, device.Lines.Single().TelState);
            }
        }

        [Fact]
        public void Hook_on_puts_the_caller_id_line_back_on_hook()
        {
            using (new ProgramRun())
            {
                var device = new ClsTHidDevice(enDeviceMode.CIDMd, "THID1");
                device.OnHookOffRise(1);
                device.OnHookOnRise(1);
                Assert.Equal(enLineState.HookOn, device.Lines.Single().TelState);
            }
        }
    }
}
