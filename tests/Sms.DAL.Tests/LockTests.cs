using Newtonsoft.Json;
using Sms.Common.Lock;
using Xunit;

namespace Sms.DAL.Tests
{
    public class LockTests
    {
        /// <summary>The licence lock refuses: reading it fails (here already at the application info, which is in the
        /// database), and what the lock library answers grants no feature.</summary>
        [Fact]
        public void TheLockGrantsNothing()
        {
            Assert.NotEqual("", LockOperation.ReadAndCheckLock(true));

            LockOperation.JsonLock = JsonConvert.DeserializeObject(new BasicMethods().ConnectLock(2, 8, 4, true));
            LockOperation.GetFeaturesFromLock();
            Assert.False(Features.CheckAccess(enumFeatures.SendByModem));
            Assert.False(Features.CheckAccess(enumFeatures.Uses_Autoreply_SMS));
        }
    }
}
