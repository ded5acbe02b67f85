using System;
using Calbevan.Tray.Interop.CallerID.ActiveX;
using Xunit;

namespace Calbevan.Tray.Interop.Tests
{
    [Collection("Service")]
    public class CallerIDTests
    {
        /// <summary> Without the accounting database the service has no caller-ID box for this client (InitCallerID reads them
        /// from it): the object lists none, refuses a box given by its settings, and has no service for a call to it </summary>
        [Fact]
        public void WithoutTheDatabase_TheServiceListsNoBox_AndTheObjectRefusesOne()
        {
            var callerID = new CalbevanCallerIDActiveX();
            try
            {
                // NoDatabase's Connect Timeout=2 keeps the failed database read to about two
                // seconds.
                callerID.Init(RunningService.NoDatabase);
                Assert.Empty(callerID.GetDevices("127.0.0.1"));
                var refused = Assert.ThrowsAny<Exception>(() => callerID.RefreshSettings(
                    "{\"ServiceLocation\":\"127.0.0.1\",\"DeviceID\":\"POS816\",\"DeviceType\":\"CallerID\",\"DeviceModel\":\"Pos\",\"ConnectionType\":\"USB\"}"));
                // The refusal and the failed Test both name the DeviceID given.
                Assert.Contains("POS816", refused.Message);
                Assert.Contains("POS816", Assert.ThrowsAny<Exception>(() => callerID.Test("POS816", "salam")).Message);
            }
            finally
            {
                // Close runs even when an assertion fails, so the object does not stay attached to
                // the shared service.
                callerID.Close();
            }
        }
    }
}
