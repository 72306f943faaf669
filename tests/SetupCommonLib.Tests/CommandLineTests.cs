/*
 * Starts this test assembly as a separate mono process with the switch string and compares what
 * the process prints. Program.Main writes the value that CommandLine.GetCommandLineData gives for
 * args[0], the first switch.
 */
using System.Diagnostics;
using Xunit;

namespace SetupCommonLib.Tests
{
    public class CommandLineTests
    {
        /// <summary>Starts this test exe with the switches; it prints what CommandLine reads for the first.</summary>
        [Theory]
        [InlineData("/IpAddress /NodeName=BRN001122 /IpAddress=10.0.0.1", "10.0.0.1")]
        [InlineData("/UsbPort /NodeName=BRN001122", "")]
        public void ReadsTheTextAfterEqualsOfTheSwitch(string arguments, string expected)
        {
            var start = new ProcessStartInfo("mono", typeof(Program).Assembly.Location + " " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var process = Process.Start(start))
            {
                // ReadToEnd returns only once the child closes its output, so the whole printed
                // value is compared.
                Assert.Equal(expected, process.StandardOutput.ReadToEnd());
            }
        }
    }
}
