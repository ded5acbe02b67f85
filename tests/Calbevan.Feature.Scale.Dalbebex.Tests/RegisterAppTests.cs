/*
 * Runs DalbebexRegisterApp under mono as a child process, with each argument quoted, and checks
 * the scale folder that it leaves behind. The folder is found by a random last octet. Run first
 * deletes any folder for that octet, so that Scale finds exactly the one this run created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Calbevan.Tests;
using Xunit;

namespace Calbevan.Feature.Scale.Dalbebex.Tests
{
    /// <summary>DalbebexRegisterApp (006) started as its users start it, with the item on its command line.</summary>
    public class RegisterAppTests
    {
        // The program finds the scale at <this machine's first IPv4 /24>.<ScaleIP>.
        private readonly int scaleIp = new Random().Next(200, 255);

        /// <summary>
        /// Single throws unless exactly one folder ends with the octet; the store is named by the
        /// last '/' segment of its path.
        /// </summary>
        private ScaleStore Scale => new ScaleStore(Directory.GetDirectories(ScaleStore.Root, "*." + scaleIp).Single().Split('/').Last());

        private int Run(params string[] args)
        {
            foreach (var old in Directory.Exists(ScaleStore.Root) ? Directory.GetDirectories(ScaleStore.Root, "*." + scaleIp) : new string[0])
                Directory.Delete(old, true);
            var exe = Path.Combine(FeatureHostProcess.BinFolder, "DalbebexRegisterApp.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false };
            using (var program = Process.Start(info))
            {
                // A run that takes longer than 60 seconds fails the test instead of returning an
                // exit code.
                Assert.True(program.WaitForExit(60000), "DalbebexRegisterApp did not end");
                return program.ExitCode;
            }
        }

        [Fact]
        public void NineArguments_SendTheItemRegisterToTheScale()
        {
            // The expected name has different yeh letters from the argument, so the test pins a
            // character conversion made by the program.
            Assert.Equal(0, Run("7", "پنیر تبریزی", "Tabriz", "85420", "1", "6260100200", "4", scaleIp.ToString(), "0"));

            var register = Scale.Registers.Single();
            Assert.Equal("AGM" + "000007" + "004" + "0085420" + "پنير تبريزي".PadRight(20) + "Tabriz".PadRight(20) + "1" + "0000" + "00" + "01"
                + new string('0', 26) + "6260100200000" + "00000" + "1" + new string('0', 15), register);
            Assert.Equal(new[] { "7", "4", "85420", "1", "6260100200000", "پنير تبريزي", "Tabriz" }, Scale.Items["7"]);
        }

        [Fact]
        public void AGoodCodeBelowOne_SendsNothingAndEndsWith1450()
        {
            // Only the low eight bits of the exit code reach the parent, so 1450 is seen as 170.
            Assert.Equal(1450 & 0xFF, Run("0", "Name", "", "1000", "0", "1", "4", scaleIp.ToString(), "0"));
            Assert.Empty(Directory.GetDirectories(ScaleStore.Root, "*." + scaleIp));
        }
    }
}
