using System.IO;
using Xunit;

namespace nmLog.Tests
{
    public class nmLogTests
    {
        [Fact]
        public void LoggedLineLandsInItsFile()
        {
            string file = Path.Combine(global::Tests.Run.TempDir(), "IOSO_Log_Test.txt");
            var log = new iosoLog.nmLog(file, false, true);
            log.Add("first line");
            log.Add("not failed", false);
            log.Add("second line", true);
            Assert.Equal("first line\r\nsecond line\r\n", File.ReadAllText(file));
        }

        [Fact]
        public void LockedLogWritesNothingAndFreshLogStartsTheFileAnew()
        {
            string file = Path.Combine(global::Tests.Run.TempDir(), "optim_task.txt");
            File.WriteAllText(file, "old run\r\n");

            var log = new iosoLog.nmLog(file, AddTime: false, LoadAtStart: false) { Locked = true };
            log.Add("hidden");
            Assert.Equal("old run\r\n", File.ReadAllText(file));

            log.Locked = false;
            log.Add("new run");
            log.Add("more");
            Assert.Equal("new run\r\nmore\r\n", File.ReadAllText(file));
        }
    }
}
