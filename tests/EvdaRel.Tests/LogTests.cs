/*
 * Checks FileLogger through the static Logger. Lines go into a file named after the logger, inside
 * a folder named for today's date, and the oldest day folders are removed.
 */
using System;
using System.IO;
using System.Linq;
using EvdaRel.Common.Log;
using EvdaRel.Common.Log.Entity;
using Xunit;

namespace EvdaRel.Tests
{
    /// <summary>
    /// Tests in the Logger collection do not run in parallel with each other; they all set the
    /// static Logger.Base.
    /// </summary>
    [Collection("Logger")]
    public class LogTests
    {
        [Fact]
        public void WritesDatedLogFileAndKeepsFiveNewestDayFolders()
        {
            using (var folder = new TestFolder())
            {
                string logFolder = Path.Combine(folder.Path, "log");
                foreach (var day in new[] { "20200101", "20200102", "20200103", "20200104", "20200105", "20200106" })
                {
                    Directory.CreateDirectory(Path.Combine(logFolder, day));
                }

                Logger.Base = new FileLogger("Log_Test", folder.Path);
                Logger.WriteInfo("job {0}", 42);
                Logger.WriteError(new InvalidOperationException("outer", new ArgumentException("inner")), "failed");
                // Reset so that later writes do not target this folder, which is deleted when the
                // test ends.
                Logger.Base = null;

                var days = Directory.GetDirectories(logFolder).Select(Path.GetFileName).OrderBy(x => x).ToList();
                Assert.DoesNotContain("20200101", days);
                // Six old folders plus today's make seven. Dropping the oldest leaves six: the
                // five newest old folders and today's.
                Assert.Equal(6, days.Count);
                string text = File.ReadAllText(Path.Combine(logFolder, DateTime.Now.ToString("yyyyMMdd"), "Log_Test.log"));
                Assert.Contains(" Info: job 42", text);
                Assert.Contains("Error: failed", text);
                Assert.Contains("Message: outer", text);
                Assert.Contains("Message: inner", text);
            }
        }
    }
}
