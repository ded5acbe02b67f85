using System;
using System.IO;
using Calbevan.Loger;
using Xunit;

namespace Calbevan.Common.Tests
{
    public class LogerTests
    {
        [Fact]
        public void WriteNew_AppendsOneLineWithTypeAndArguments()
        {
            var mark = Guid.NewGuid().ToString();
            Log.Instance.WriteNew(LogMesssageType.Information, "section", mark);
            Log.Instance.WriteNew(new InvalidOperationException(mark));

            var lines = File.ReadAllLines(Log.Instance.LogFile);
            Assert.Contains(lines, l => l.Contains("[Information] section | " + mark));
            Assert.Contains(lines, l => l.Contains("[Exception] System.InvalidOperationException: " + mark));
        }
    }
}
